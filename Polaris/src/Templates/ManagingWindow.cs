using System;
using System.ComponentModel;
using System.Windows.Forms;
using AvForm;
using IOLicence;

namespace Templates
{
	// La fenêtre autour d'une liste (browse) : son texte d'introduction, son image, ses boutons Créer, Modifier, Supprimer, Sélectionner et Fermer.
	// Créer, Modifier et Supprimer demandent le droit Rights au profil.
	public partial class ManagingWindow : VForm
	{
		private string _Picture = "";

		public ManagingWindow()
		{
			InitializeComponent();
			// The list enables and drives these buttons itself; the window only hands them over.
			browse.BCreer = vButtonCreate;
			browse.BModifier = vButtonModify;
			browse.BSupprimer = vButtonDelete;
			browse.BSelect = vButtonSelect;
			// A selection closes the window with OK, so a ShowDialog caller can read the result.
			browse.EventSelection += (sender, e) =>
			{
				DialogResult = DialogResult.OK;
				Close();
			};
		}

		[DefaultValue("")]
		public string Intro
		{
			get { return vLabelTxt.Text; }
			set { vLabelTxt.Text = value; }
		}

		[DefaultValue("")]
		public string Picture
		{
			get { return _Picture; }
			set
			{
				_Picture = value;
				vPictureBox.ImageFromIconPack = value;
			}
		}

		[DefaultValue(CSTRights.CST_UNDETERMINED)]
		public CSTRights Rights { get; set; } = CSTRights.CST_UNDETERMINED;

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Design mode skips the rights check and the list generation.
			if (Parametre.Params.DesignMode)
				return;
			// CST_UNDETERMINED requires no right; otherwise the current user, who must be set
			// here, needs Rights.
			browse.AutorisationDeModification = Rights == CSTRights.CST_UNDETERMINED || Polaris.Utilisateur.Courant.ADroits(new CSTRights[] { Rights });
			browse.GeneListe();
		}

		private void vButtonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		// L'image de la fenêtre, prise du pack d'icônes
		public class VPictureBox : PictureBox
		{
			private string _ImageFromIconPack = "";

			public string ImageFromIconPack
			{
				get { return _ImageFromIconPack; }
				set
				{
					_ImageFromIconPack = value;
					Image = LoadResources.LoadPack.GetImage(value);
				}
			}
		}
	}
}
