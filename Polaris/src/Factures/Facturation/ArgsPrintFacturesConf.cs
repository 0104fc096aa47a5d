/*
 * Edits the arguments of the invoice-printing cron task, which PluginFactures registers by this
 * class's full name. LoadFromString turns stored XML into an EditFactureArgs and copies its fields
 * onto the controls. SaveToString builds a fresh EditFactureArgs from the controls and returns its
 * XML, so the two methods must read and write the same fields. The CheckedChanged handlers keep
 * enable states in step: the issuer-filter box gates both radio buttons, and each radio button
 * gates its own search box.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using CronDesigner.CronDesign;
using TemplateObjet;

using VegaControl;
using RepMetier;
using RepGestionBase;
using RepCommon.Utilitaires;
using RepCommon.Metier.Client;
using LienSGBDM;
using EditionsSpec.Cron;
using RepGestionBase.Templates;
using AvControl;

using static RepGestionBase.Utilitaire.TacheCron;
using RepGestionBase.Utilitaire;

namespace Factures.Facturation
{
	public partial class ArgsPrintFacturesConf : VUserControl, ICronConfControl
	{
		private EditFactureArgs _Args = null;

		public ArgsPrintFacturesConf()
		{
			InitializeComponent();
			// Fills the list with every value of TypeRecepteurFacture, so the checked entries are
			// enum values that SaveToString can cast back.
			controlListTypesFact.SetDatas(System.Enum.GetValues(typeof(norteRo.Metier.Mouvement.MetierFacture.TypeRecepteurFacture)));
			controlListTypesFact.Title = LoadResources.LoadPack.Translate("Types de factures");
		}

		public void LoadFromString(string XML)
		{
			// Null or empty XML means a new task, which starts from a default EditFactureArgs.
			if (XML != "" && XML != null)
			{
				_Args = SerializableXml<EditFactureArgs>.LoadFromXMLWithError(XML) as EditFactureArgs;
			}
			else
			{
				_Args = new EditFactureArgs();
			}

			// A null WantedTypes leaves the list at its designer value, an empty array.
			if (_Args.WantedTypes != null)
				controlListTypesFact.RawValue = _Args.WantedTypes;

			vCheckBoxSendByMail.Checked = _Args.SendToCustomers;
			vTextBoxMail.Text = _Args.MessageToCustomers;
			// Only one issuer filter is restored, and a shop number wins over a company number; if
			// both are empty the filter stays unchecked. Checking the box and then a radio button
			// fires their CheckedChanged handlers, which enable the matching controls.
			if (_Args.NoMagasinE != "")
			{
				vCheckBoxFilterEmet.Checked = true;
				vRadioButtonFactMag.Checked = true;
				avRechFileMag.ChoixNo = long.Parse(_Args.NoMagasinE);
			}
			else if (_Args.NoSocieteE != "")
			{
				vCheckBoxFilterEmet.Checked = true;
				vRadioButtonFactSoc.Checked = true;
				avRechFileSoc.ChoixNo = long.Parse(_Args.NoSocieteE);
			}

			workResultMessageEdit1.SetValue(_Args);
		}

		public void PostData(string NoProfil)
		{
			return;
		}

		public string SaveToString()
		{
			_Args = new EditFactureArgs();
			List<norteRo.Metier.Mouvement.MetierFacture.TypeRecepteurFacture> types_fact = new List<norteRo.Metier.Mouvement.MetierFacture.TypeRecepteurFacture>();
			// Each checked entry is cast back to TypeRecepteurFacture, the enum that fed the list
			// in the constructor.
			foreach (object entry in controlListTypesFact.RawValue)
			{
				types_fact.Add((norteRo.Metier.Mouvement.MetierFacture.TypeRecepteurFacture)entry);
			}
			_Args.WantedTypes = types_fact.ToArray();
			_Args.SendToCustomers = vCheckBoxSendByMail.Checked;
			_Args.MessageToCustomers = vTextBoxMail.Text;

			// A number is written only when the filter is on, and only for the selected radio
			// button; otherwise both fields keep the values of a new EditFactureArgs.
			if (vCheckBoxFilterEmet.Checked)
			{
				if (vRadioButtonFactMag.Checked)
				{
					_Args.NoMagasinE = avRechFileMag.Choix;
				}
				else if (vRadioButtonFactSoc.Checked)
				{
					_Args.NoSocieteE = avRechFileSoc.Choix;
				}
			}

			workResultMessageEdit1.GetValue(_Args);

			// These hot spots only mark the empty controls; the XML is returned in every case.
			if (_Args.WantedTypes.Length == 0)
				new AvForm.VCtrlHotSpot(controlListTypesFact, AvForm.VHotSpot.ControlError.DataVide);
			if(!workResultMessageEdit1.CheckData())
				new AvForm.VCtrlHotSpot(workResultMessageEdit1, AvForm.VHotSpot.ControlError.DataVide);

			return _Args.ToXml();
		}

		private void vRadioButtonFactSoc_CheckedChanged(object sender, System.EventArgs e)
		{
			if (vRadioButtonFactSoc.Checked)
			{
				avRechFileSoc.Enabled = true;
			}
			else
			{
				avRechFileSoc.Enabled = false;
			}
		}

		private void vRadioButtonFactMag_CheckedChanged(object sender, System.EventArgs e)
		{
			if (vRadioButtonFactMag.Checked)
			{
				avRechFileMag.Enabled = true;
			}
			else
			{
				avRechFileMag.Enabled = false;
			}
		}

		private void vCheckBoxSendByMail_CheckedChanged(object sender, System.EventArgs e)
		{
			if (vCheckBoxSendByMail.Checked)
			{
				vTextBoxMail.Enabled = true;
			}
			else
			{
				vTextBoxMail.Enabled = false;
			}
		}

		/// <summary>
		/// Turning the filter on re-enables only the search box whose radio button is checked.
		/// Turning it off disables all four controls but keeps the radio selection, so the choice
		/// comes back when the filter is turned on again.
		/// </summary>
		private void vCheckBoxFilterEmet_CheckedChanged(object sender, System.EventArgs e)
		{
			if (vCheckBoxFilterEmet.Checked)
			{
				vRadioButtonFactMag.Enabled = true;
				vRadioButtonFactSoc.Enabled = true;

				if (vRadioButtonFactMag.Checked)
				{
					avRechFileMag.Enabled = true;
				}
				if (vRadioButtonFactSoc.Checked)
				{
					avRechFileSoc.Enabled = true;
				}
			}
			else
			{
				vRadioButtonFactMag.Enabled = false;
				vRadioButtonFactSoc.Enabled = false;
				avRechFileMag.Enabled = false;
				avRechFileSoc.Enabled = false;
			}

		}

		/// <summary>
		/// Clears the placeholder text on focus, so it is not saved as the customer message; any
		/// other text is kept.
		/// </summary>
		private void vTextBoxMail_Enter(object sender, System.EventArgs e)
		{
			if (vTextBoxMail.Text == LoadResources.LoadPack.Translate("Message"))
			{
				vTextBoxMail.Text = "";
			}

		}
	}
}
