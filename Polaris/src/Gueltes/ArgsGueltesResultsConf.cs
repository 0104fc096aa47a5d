/*
 * Edits the scheduled-task arguments for incentive-plan results. LoadFromString turns the stored
 * XML into a CronArgsGueltes and fills the controls. SaveToString writes the controls back into
 * that same object and returns its XML. Because the loaded object is reused, settings that have no
 * control here survive a load followed by a save.
 */
using CronDesigner.CronDesign;
using TemplateObjet;
using VegaControl;
using cyvaVia;

namespace Gueltes
{
	public partial class ArgsGueltesResultsConf : VUserControl, ICronConfControl
	{
		private CronArgsGueltes _Args = null;

		public ArgsGueltesResultsConf()
		{
			InitializeComponent();
			radioButtonVendeur.Text = EnumDescription.ReturnDescription(BeneficiaireGueltes.Vendeur);
			radioButtonMagasin.Text = EnumDescription.ReturnDescription(BeneficiaireGueltes.Magasin);
		}

		public void LoadFromString(string XML)
		{
			// Null or empty XML starts from a default CronArgsGueltes.
			if (XML != "" && XML != null)
			{
				_Args = SerializableXml<CronArgsGueltes>.LoadFromXMLWithError(XML) as CronArgsGueltes;
			}
			else
			{
				_Args = new CronArgsGueltes();
			}

			textBoxEmail.Text = _Args.ReportOptions.EmailAddress;
			textBoxSujet.Text = _Args.ReportOptions.EmailSubject;
			textBoxURL.Text = _Args.ReportOptions.FTP_URL.Url;
			textBoxCulture.Text = _Args.ReportOptions.RenderCultureCode;
			textBoxFiltre.Text = _Args.ReportOptions.Filters;
			checkBoxDetailed.Checked = _Args.GueltesOptions.Detailed;
			checkBoxUnePage.Checked = _Args.GueltesOptions.UnePageParEntite;
			radioButtonVendeur.Checked = _Args.GueltesOptions.Beneficiaire == BeneficiaireGueltes.Vendeur;
			radioButtonMagasin.Checked = _Args.GueltesOptions.Beneficiaire == BeneficiaireGueltes.Magasin;
		}

		public void PostData(string NoProfil)
		{
			return;
		}

		public string SaveToString()
		{
			// Lets SaveToString work even if LoadFromString was never called.
			if (_Args == null)
				_Args = new CronArgsGueltes();

			// Email, URL and culture are trimmed, while subject and filter text are kept as typed.
			_Args.ReportOptions.EmailAddress = textBoxEmail.Text.Trim();
			_Args.ReportOptions.EmailSubject = textBoxSujet.Text;
			_Args.ReportOptions.FTP_URL.Url = textBoxURL.Text.Trim();
			_Args.ReportOptions.RenderCultureCode = textBoxCulture.Text.Trim();
			_Args.ReportOptions.Filters = textBoxFiltre.Text;
			_Args.GueltesOptions.Detailed = checkBoxDetailed.Checked;
			_Args.GueltesOptions.UnePageParEntite = checkBoxUnePage.Checked;
			// With neither radio button checked, the beneficiary saved is Vendeur.
			_Args.GueltesOptions.Beneficiaire = radioButtonMagasin.Checked ? BeneficiaireGueltes.Magasin : BeneficiaireGueltes.Vendeur;

			return _Args.ToXml();
		}
	}
}
