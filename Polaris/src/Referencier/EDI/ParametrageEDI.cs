using System;
using AvForm;

namespace Referencier.EDI
{
	// Paramètres EDI (XML) d'une norme ; SaveParamXml les rend quand la fenêtre se ferme par OK.
	public partial class ParametrageEDI : VForm
	{
		private string _ParamXml;

		/// <summary>
		/// Norme is appended to the title. SaveParamXml returns ParamXml as passed in.
		/// </summary>
		public ParametrageEDI(string Norme, string ParamXml)
		{
			InitializeComponent();
			_ParamXml = ParamXml;
			Text += " " + Norme;
		}

		public string SaveParamXml()
		{
			return _ParamXml;
		}

		private void vButtonOK_Click(object sender, EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private void vButtonAnnuler_Click(object sender, EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}
	}
}
