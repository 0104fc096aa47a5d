/*
 * Edits one collection record through a shared business object. ModificationMetier or
 * CreationMetier creates that object, DataLoaded fills the controls from it, and typing in the
 * label box writes into it at once. Before CheckData validates the object, PrepareData copies the
 * date into it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using LienSGBDM;

using RepMetier;
using RepGestionSQL;
using TemplateRecord;
using VegaControl;
using RepCommon;
using AvForm;
using AvSaisie;
using TemplateObjet;
using LoadResources;
using BaseSetup;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
	public class ParamCollectionsModif : RecordMetier
	{
		private VegaControl.VGroupBox vGroupMain;
		private LienSGBDM.UIs.SchemaTextBox vTextBoxLibelle;
		private VegaControl.VLabel vLabelLibelle;
		private VegaControl.VLabel vLabelDateDeb;
		private AvForm.AvDate avDate1;
		/// <summary>
		/// Set by CreationMetier or ModificationMetier; every other member reads it, so it must
		/// exist before any label edit.
		/// </summary>
		private norteRo.Metier.BaseSetup.MetierCollection _MetierCollection;
		private Browse.BrowseColumnHeader browseColumnHeader1;
		private Browse.BrowseColumnHeader browseColumnHeader2;
		private Browse.BrowseColumnHeader browseColumnHeader3;
		private Browse.BrowseColumnHeader browseColumnHeader4;
		private Browse.BrowseColumnHeader browseColumnHeader5;
		private Browse.BrowseColumnHeader browseColumnHeader6;

		public ParamCollectionsModif()
		{
			InitializeComponent();
		}
		#region Obligatoires
		protected override string GetSQLTableName()
		{
			return "collection";
		}

		protected override void DataLoaded(object LoadedData)
		{
			// Appends on each call, e.g. "Collection" becomes "Collection Hiver".
			vGroupMain.Text += " " + _MetierCollection.GetCollectionLibelle();
			vTextBoxLibelle.Text = _MetierCollection.GetCollectionLibelle();
			// A missing start date shows as today. Because PrepareData saves whatever the control
			// holds, a record stored without a date is saved with today's date.
			if (_MetierCollection.GetCollectionDateDebut() != null)
			{
				avDate1.Date = (DateTime)_MetierCollection.GetCollectionDateDebut();
			}
			else
			{
				avDate1.Date = DateTime.Today.Date;
			}
		}

		protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
		{
			// The record key _Reference is passed as a string.
			_MetierCollection = MetierCollection.LoadFromCollection(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference), null);
			return _MetierCollection;
		}

		protected override CMetier CreationMetier()
		{
			_MetierCollection = new MetierCollection(null);
			return _MetierCollection;
		}

		protected override void PrepareData()
		{
			base.PrepareData();
			// Drops the time of day, so only the calendar date is stored.
			_MetierCollection.SetCollectionDateDebut(avDate1.Date.Date);
		}

		protected override bool CheckData()
		{
			// The callback runs once per reported error. Each recognised code puts a message
			// hotspot on a control; any other code adds none, but CheckData's own result is still
			// returned.
			return _MetierCollection.CheckData(new ContexteFrontEnd(new ProgressTraitment(null)), delegate (object sender, CMetier.CheckDataEventArgs e)
			{
				switch (e.Erreur)
				{
					case (CMetier.CheckError)EnumCheckError.CHECK_ERROR_CODE:
						new VCtrlHotSpot(vTextBoxLibelle, (long)EnumMessages.CHabillementLibelleVide);
						break;
					case (CMetier.CheckError)EnumCheckError.CHECK_ERROR_LIBELLE:
						new VCtrlHotSpot(avDate1, (long)EnumMessages.CHabillementLibelleVide);
						break;
					case (CMetier.CheckError)EnumCheckError.CHECK_ERROR_CODE_ALREADYEXIST:
						new VCtrlHotSpot(vTextBoxLibelle, (long)EnumMessages.CMagasinModifNomExist);
						break;
				}
			});
		}

		#endregion

		#region Libellé des fenêtres

		protected override string GetTitleOnCreate()
		{
			return LoadPack.Translate("Création d'une collection");
		}

		protected override string GetTitleOnUpdate()
		{
			return LoadPack.Translate("Mise à jour d'une collection");
		}

		#endregion

		private void InitializeComponent()
		{
			this.vGroupMain = new VegaControl.VGroupBox();
			this.avDate1 = new AvForm.AvDate();
			this.vTextBoxLibelle = new LienSGBDM.UIs.SchemaTextBox();
			this.vLabelLibelle = new VegaControl.VLabel();
			this.vLabelDateDeb = new VegaControl.VLabel();
			this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader4 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader5 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader6 = new Browse.BrowseColumnHeader();
			this.vGroupMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// vGroupMain
			// 
			this.vGroupMain.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupMain.Controls.Add(this.avDate1);
			this.vGroupMain.Controls.Add(this.vTextBoxLibelle);
			this.vGroupMain.Controls.Add(this.vLabelLibelle);
			this.vGroupMain.Controls.Add(this.vLabelDateDeb);
			this.vGroupMain.Location = new System.Drawing.Point(0, 0);
			this.vGroupMain.Name = "vGroupMain";
			this.vGroupMain.Size = new System.Drawing.Size(295, 76);
			this.vGroupMain.TabIndex = 0;
			this.vGroupMain.TabStop = false;
			this.vGroupMain.Text = "Collection";
			// 
			// avDate1
			// 
			this.avDate1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.avDate1.BackColor = System.Drawing.SystemColors.Control;
			this.avDate1.DateMin = null;
			this.avDate1.Location = new System.Drawing.Point(97, 45);
			this.avDate1.Name = "avDate1";
			this.avDate1.Size = new System.Drawing.Size(192, 21);
			this.avDate1.TabIndex = 3;
			// 
			// vTextBoxLibelle
			// 
			this.vTextBoxLibelle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.vTextBoxLibelle.Champs = "libelle";
			this.vTextBoxLibelle.FileSchema = this.TableSchema;
			this.vTextBoxLibelle.ForceColor = false;
			this.vTextBoxLibelle.Location = new System.Drawing.Point(97, 19);
			this.vTextBoxLibelle.Name = "vTextBoxLibelle";
			this.vTextBoxLibelle.Size = new System.Drawing.Size(192, 20);
			this.vTextBoxLibelle.SupportTransparency = false;
			this.vTextBoxLibelle.TabIndex = 1;
			this.vTextBoxLibelle.TextInterieur = "";
			this.vTextBoxLibelle.TextChanged += new System.EventHandler(this.vTextBoxLibelle_TextChanged);
			// 
			// vLabelLibelle
			// 
			this.vLabelLibelle.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelLibelle.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelLibelle.Location = new System.Drawing.Point(6, 20);
			this.vLabelLibelle.Name = "vLabelLibelle";
			this.vLabelLibelle.Size = new System.Drawing.Size(69, 16);
			this.vLabelLibelle.TabIndex = 0;
			this.vLabelLibelle.Text = "&Libellé";
			this.vLabelLibelle.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// vLabelDateDeb
			// 
			this.vLabelDateDeb.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelDateDeb.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelDateDeb.Location = new System.Drawing.Point(6, 46);
			this.vLabelDateDeb.Name = "vLabelDateDeb";
			this.vLabelDateDeb.Size = new System.Drawing.Size(91, 16);
			this.vLabelDateDeb.TabIndex = 2;
			this.vLabelDateDeb.Text = "&Date de début";
			this.vLabelDateDeb.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// browseColumnHeader1
			// 
			this.browseColumnHeader1.ChampSQL = "pays";
			this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader1.IconPackImg = null;
			this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader1.Text = "pays";
			this.browseColumnHeader1.Width = 75;
			// 
			// browseColumnHeader2
			// 
			this.browseColumnHeader2.ChampSQL = "pays";
			this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader2.IconPackImg = null;
			this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader2.Text = "pays";
			this.browseColumnHeader2.Width = 75;
			// 
			// browseColumnHeader3
			// 
			this.browseColumnHeader3.ChampSQL = "pays";
			this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader3.IconPackImg = null;
			this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader3.Text = "pays";
			this.browseColumnHeader3.Width = 75;
			// 
			// browseColumnHeader4
			// 
			this.browseColumnHeader4.ChampSQL = "pays";
			this.browseColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader4.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader4.IconPackImg = null;
			this.browseColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader4.Text = "pays";
			this.browseColumnHeader4.Width = 75;
			// 
			// browseColumnHeader5
			// 
			this.browseColumnHeader5.ChampSQL = "pays";
			this.browseColumnHeader5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader5.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader5.IconPackImg = null;
			this.browseColumnHeader5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader5.Text = "pays";
			this.browseColumnHeader5.Width = 75;
			// 
			// browseColumnHeader6
			// 
			this.browseColumnHeader6.ChampSQL = "pays";
			this.browseColumnHeader6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader6.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader6.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader6.IconPackImg = null;
			this.browseColumnHeader6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader6.Text = "pays";
			this.browseColumnHeader6.Width = 75;
			// 
			// ParamCollectionsModif
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.vGroupMain);
			this.Name = "ParamCollectionsModif";
			this.Size = new System.Drawing.Size(295, 76);
			this.vGroupMain.ResumeLayout(false);
			this.vGroupMain.PerformLayout();
			this.ResumeLayout(false);

		}

		private void vTextBoxLibelle_TextChanged(object sender, EventArgs e)
		{
			// Each keystroke updates the object, so PrepareData never needs to copy the label.
			_MetierCollection.SetCollectionLibelle(vTextBoxLibelle.Text);
		}
	}
}
