/*
 * Lists the tasks in table crontache and opens EditionTache to create or change them. The
 * constructor indexes every PluginCronTache by the full name of its task type. It also builds the
 * Create menu, grouped by category, from only the entries the current user has rights to.
 * _Rafraichit reloads the rows and tags each one with a (plugin entry, arguments, planification)
 * tuple, which the Modify path and the selection handler cast back. Every editor window reloads
 * the list when it closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LoadResources;
using Npgsql;
using PlugIns;
using Polaris;
using RepGestionBase;

namespace CronDesigner.CronDesign
{
	// Les tâches que le démon exécute (table crontache) : liste, création d'après les types que déclarent les plugins, modification.
	public partial class TachesAutomatisees : Form
	{
		/// <summary>
		/// Keyed by the same full type name EditionTache stores in the classe column. Entries
		/// without rights are included, so their tasks still show a title.
		/// </summary>
		private Dictionary<string, PluginCronTache> _Types = new Dictionary<string, PluginCronTache>();

		public TachesAutomatisees()
		{
			InitializeComponent();
			foreach (PluginCronTache entree in Plugin.GetAllEntries().OfType<PluginCronTache>())
			{
				_Types[entree.Tache.FullName] = entree;
				if (Utilisateur.Courant.ADroits(entree.Droits))
				{
					ToolStripMenuItem categorie = vMenuCreer.Items.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text == entree.Categorie);
					if (categorie == null)
					{
						categorie = new ToolStripMenuItem(entree.Categorie);
						vMenuCreer.Items.Add(categorie);
					}
					// A new task starts with the arguments from a fresh instance of its type and a
					// planification of 1440 minutes (24 × 60).
					categorie.DropDownItems.Add(entree.Titre, null, (sender, e) => _Edite(entree, null, ((CronTache)Activator.CreateInstance(entree.Tache)).ArgumentsParDefaut(), 1440));
				}
			}
			// With no permitted entry the menu is empty and Create stays disabled.
			vButtonCreer.Enabled = vMenuCreer.Items.Count > 0;
			_Rafraichit();
		}

		private void _Rafraichit()
		{
			vListeTaches.Items.Clear();
			using (NpgsqlConnection connexion = Utilisateur.Courant.Connexion())
			{
				new ContexteMetier(connexion).SQLReader("SELECT no_crontache, classe, arguments, planification, derniere_execution, erreur, message FROM crontache ORDER BY no_crontache", data =>
				{
					PluginCronTache entree;
					// A classe with no matching plugin leaves entree null. The row then shows the
					// raw class name and no category, and it cannot be modified.
					_Types.TryGetValue(data.DataReader.GetString(1), out entree);
					ListViewItem item = new ListViewItem(new string[]
					{
						data.DataReader.GetString(0),
						entree != null ? entree.Titre : data.DataReader.GetString(1),
						entree != null ? entree.Categorie : "",
						data.DataReader.GetString(3),
						data.DataReader.GetDateTime(4) == DateTime.MinValue ? "" : data.DataReader.GetDateTime(4).ToString("g"),
						(data.DataReader.GetBoolean(5) ? LoadPack.Translate("Erreur : ") : "") + data.DataReader.GetString(6)
					});
					// This tuple shape must match the casts in vButtonModifier_Click and
					// vListeTaches_SelectedIndexChanged.
					item.Tag = (Entree: entree, Arguments: data.DataReader.GetString(2), Planification: data.DataReader.GetInt32(3));
					vListeTaches.Items.Add(item);
				});
			}
			// Clear emptied the selection, so this disables Modify until a row is picked again.
			vListeTaches_SelectedIndexChanged(null, EventArgs.Empty);
		}

		private void _Edite(PluginCronTache Entree, string NoCronTache, string Arguments, int Planification)
		{
			EditionTache edition = new EditionTache(Entree, NoCronTache, Arguments, Planification);
			// Reloads whether the editor saved or was cancelled.
			edition.FormClosed += (sender, e) => _Rafraichit();
			edition.Show(this);
		}

		private void vButtonCreer_Click(object sender, EventArgs e)
		{
			vMenuCreer.Show(vButtonCreer, 0, vButtonCreer.Height);
		}

		private void vButtonModifier_Click(object sender, EventArgs e)
		{
			// Modify is enabled only with exactly one row selected; its Text is column 0, the
			// no_crontache.
			ListViewItem item = vListeTaches.SelectedItems[0];
			var tache = ((PluginCronTache Entree, string Arguments, int Planification))item.Tag;
			_Edite(tache.Entree, item.Text, tache.Arguments, tache.Planification);
		}

		// Une tâche ne se modifie qu'avec les droits de son type.
		private void vListeTaches_SelectedIndexChanged(object sender, EventArgs e)
		{
			PluginCronTache entree = vListeTaches.SelectedItems.Count == 1 ? (((PluginCronTache Entree, string, int))vListeTaches.SelectedItems[0].Tag).Entree : null;
			vButtonModifier.Enabled = entree != null && Utilisateur.Courant.ADroits(entree.Droits);
		}
	}
}
