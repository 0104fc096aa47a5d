/*
 * Form that creates or updates one crontache row. If the plugin entry names a ConfControl type
 * that Type.GetType can resolve, an instance of it replaces the text box and reads and writes the
 * arguments. Otherwise the arguments are edited as raw text. Saving inserts a row when no task
 * number was given and updates it otherwise, then calls PostData and closes the form. Closing
 * makes TachesAutomatisees reload its list.
 */
using System;
using System.Windows.Forms;
using LoadResources;
using Npgsql;
using PlugIns;
using Polaris;
using TemplateObjet;

namespace CronDesigner.CronDesign
{
	// Les arguments d'une tâche, dans le contrôle que nomme son PluginCronTache ou en XML, et sa planification (minutes).
	public partial class EditionTache : Form
	{
		/// <summary>
		/// Null NoCronTache means a new task: it picks both the title and INSERT over UPDATE.
		/// </summary>
		private PluginCronTache _Entree;
		private string _NoCronTache;
		private ICronConfControl _ConfControl;

		public EditionTache(PluginCronTache Entree, string NoCronTache, string Arguments, int Planification)
		{
			InitializeComponent();
			_Entree = Entree;
			_NoCronTache = NoCronTache;
			Text = LoadPack.Translate(NoCronTache == null ? "Création d'une tâche automatisée" : "Modification d'une tâche automatisée");
			vLabelTache.Text = Entree.Categorie + " : " + Entree.Titre;
			vNumericPlanification.PrendValeur(Planification);
			// An empty name or a type that cannot be resolved leaves _ConfControl null and the raw
			// text box in use.
			Type type = string.IsNullOrEmpty(Entree.ConfControl) ? null : Type.GetType(Entree.ConfControl);
			if (type != null)
			{
				_ConfControl = (ICronConfControl)Activator.CreateInstance(type);
				((Control)_ConfControl).Dock = DockStyle.Fill;
				vPanelArguments.Controls.Remove(vTextBoxArguments);
				vPanelArguments.Controls.Add((Control)_ConfControl);
				// Called after the control is added to the panel, so it loads into a live control.
				_ConfControl.LoadFromString(Arguments);
			}
			else
			{
				vTextBoxArguments.Text = Arguments;
			}
		}

		private void vButtonEnregistrer_Click(object sender, EventArgs e)
		{
			// Compares the Montrees count before and after SaveToString; if it changed, nothing is
			// written and the form stays open.
			int bulles = AvForm.VCtrlHotSpot.Montrees;
			string arguments = _ConfControl != null ? _ConfControl.SaveToString() : vTextBoxArguments.Text;
			if (AvForm.VCtrlHotSpot.Montrees != bulles)
			{
				return;
			}
			using (NpgsqlConnection connexion = Utilisateur.Courant.Connexion())
			using (NpgsqlCommand command = new NpgsqlCommand(_NoCronTache == null
				? "INSERT INTO crontache (classe, arguments, planification, no_profil) VALUES (@classe, @arguments, @planification, @profil)"
				: "UPDATE crontache SET arguments = @arguments, planification = @planification, no_profil = @profil WHERE no_crontache = @no", connexion))
			{
				// Both statements share one parameter set. INSERT ignores "no" (0 for a new task),
				// and UPDATE ignores "classe".
				command.Parameters.AddWithValue("classe", _Entree.Tache.FullName);
				command.Parameters.AddWithValue("arguments", arguments);
				command.Parameters.AddWithValue("planification", (int)vNumericPlanification.Value);
				// NoProfil is a string here and must parse as a long, or the save throws before
				// the row is written.
				command.Parameters.AddWithValue("profil", long.Parse(Utilisateur.Courant.NoProfil));
				command.Parameters.AddWithValue("no", _NoCronTache == null ? 0 : long.Parse(_NoCronTache));
				command.ExecuteNonQuery();
			}
			if (_ConfControl != null)
			{
				// Runs only after the row has been written.
				_ConfControl.PostData(Utilisateur.Courant.NoProfil);
			}
			Close();
		}

		private void vButtonAnnuler_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
