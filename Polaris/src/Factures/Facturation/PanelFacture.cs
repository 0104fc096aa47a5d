/*
 * Lets the user pick who issues an invoice, a company or a store, and edit the invoice's due date
 * and note, writing each choice into a MetierFacture. SetMetier must run first: it stores the
 * business object and calls _InitMetier. In creation mode _InitMetier fills the controls from a
 * preset issuer, or else from the current user's store and that store's company. Otherwise it
 * shows the stored values read-only. Until _Inited is set at the end of that step, the radio and
 * lookup handlers do nothing and FactureEmetChanged is not raised.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using norteRo.Metier.Mouvement;
using Parametre;
using VegaControl;

namespace Factures.Facturation
{
	public class PanelFacture : VUserControl
	{
		/// <summary>
		/// Raised with null EventArgs after an issuer change, and only once _Inited is true.
		/// </summary>
		public event EventHandler FactureEmetChanged;
		private MetierFacture _MetierFacture;
		/// <summary>
		/// Stays false while _InitMetier sets the radio buttons itself, so the CheckedChanged
		/// handlers this triggers return early.
		/// </summary>
		private bool _Inited;
		private System.ComponentModel.IContainer components;
		private VegaControl.Block.VChoixBouton vChoixBoutonFact;
		private VegaControl.VLabel vLabelDateExi;
		private AvForm.AvDate vDateTimePickerDateExi;
		private VegaControl.VLabel vLabel1;
		private VegaControl.VTextBox vTextBoxNote;
		private VegaControl.VRadioButton vRadioButtonFactSoc;
		private VegaControl.VRadioButton vRadioButtonFactMag;
		private AvTextBox.AvRechFile avRechFileSoc;
		private AvTextBox.AvRechFile avRechFileMag;

		public PanelFacture()
		{
			InitializeComponent();
		}

		/// <summary>
		/// _MetierFacture is null until this runs, so SetDateExigibilite and the note and date
		/// handlers need it first. Each call subscribes the two DataValidated handlers again.
		/// </summary>
		public void SetMetier(MetierFacture MetierFacture, MetierFacture.TypeFacture WantedType)
		{
			_MetierFacture = MetierFacture;
			_InitMetier(WantedType);
		}

		/// <summary>
		/// The business object is updated first, then the picker. In creation mode the picker's
		/// DataChanged handler writes the same date again.
		/// </summary>
		public void SetDateExigibilite(DateTime Date)
		{
			_MetierFacture.SetFactureDateExigibilite(Date);
			vDateTimePickerDateExi.Date = Date;
		}

		private void _InitMetier(MetierFacture.TypeFacture WantedType)
		{
			//
			// Mode creation ?
			//
			if (_MetierFacture.IsCreation())
			{
				//
				// Any preset (from user interface)
				//
				var ChoixMag = _MetierFacture.GetFactureNoMagasinE();
				var ChoixSoc = _MetierFacture.GetFactureNoSocieteE();
				// When nothing is preset, the defaults are the user's store number (No_Magasin)
				// and the number of the company that owns that store.
				if ((ChoixMag == null) && (ChoixSoc == null))
				{
					//
					// Find default values
					//
					long CurrentMag = long.Parse(Parametre.CurrentUser.Params.No_Magasin);
					avRechFileMag.ChoixNo = (CurrentMag);
					// long.Parse throws FormatException if the parameter or the company number is
					// not numeric.
					long CurrentSoc = long.Parse(LienSGBDM.SGBDM.Magasins.GetByNo(CurrentMag.ToString()).Societe.NoSociete);
					avRechFileSoc.ChoixNo = (CurrentSoc);
					// Each invoice type reads its own mode parameter. GereParMagasin issues as the
					// store; any other value issues as the company. For example, a Tra invoice
					// with FactTraMode set to store management stores CurrentMag and checks the
					// store radio.
					switch (WantedType)
					{
						// Client
						case MetierFacture.TypeFacture.Client:
							//
							// By dynamic default, find au moins the current...
							//
							if ((MetierFacture.ModeFacturationTra)Parametre.CurrentUser.Params.GetValue("FactCliMode") ==
								 MetierFacture.ModeFacturationTra.GereParMagasin)
							{
								_MetierFacture.SetFactureNoMagasinE(CurrentMag);
								vRadioButtonFactMag.Checked = true;
								avRechFileMag.Enabled = true;
								avRechFileSoc.Enabled = false;
							}
							else
							{
								// The designer already checks the company radio and disables the
								// store lookup, so only the number needs setting.
								_MetierFacture.SetFactureNoSocieteE(CurrentSoc);
							}
							break;
						// Tra
						case MetierFacture.TypeFacture.Tra:
							//
							// By dynamic default, find au moins the current...
							//
							if (((MetierFacture.ModeFacturationTra)Parametre.CurrentUser.Params.GetValue("FactTraMode")) ==
								 MetierFacture.ModeFacturationTra.GereParMagasin)
							{
								_MetierFacture.SetFactureNoMagasinE(CurrentMag);
								vRadioButtonFactMag.Checked = true;
								avRechFileMag.Enabled = true;
								avRechFileSoc.Enabled = false;
							}
							else
							{
								_MetierFacture.SetFactureNoSocieteE(CurrentSoc);
							}
							break;
						// Mem
						case MetierFacture.TypeFacture.Membre:
							//
							// By dynamic default, find au moins the current...
							//
							if ((MetierFacture.ModeFacturationMembre)Parametre.CurrentUser.Params.GetValue("FactTraMembreMode") ==
								 MetierFacture.ModeFacturationMembre.GereParMagasin)
							{
								_MetierFacture.SetFactureNoMagasinE(CurrentMag);
								vRadioButtonFactMag.Checked = true;
								avRechFileMag.Enabled = true;
								avRechFileSoc.Enabled = false;
							}
							else
							{
								_MetierFacture.SetFactureNoSocieteE(CurrentSoc);
							}
							break;
						// Throws before _Inited is set and before the handlers are subscribed.
						default:
							throw new ArgumentOutOfRangeException("WantedType");
					}
				}
				else
				{
					//
					// From user-interface selection
					//
					if (ChoixMag != null)
					{
						_MetierFacture.SetFactureNoMagasinE(ChoixMag);
						avRechFileMag.ChoixNo = (long)ChoixMag;
						avRechFileMag.Enabled = true;
						avRechFileSoc.Enabled = false;
						vRadioButtonFactMag.Checked = true;
					}
					else
					{
						_MetierFacture.SetFactureNoSocieteE(ChoixSoc);
						avRechFileSoc.ChoixNo = (long)ChoixSoc;
						avRechFileMag.Enabled = false;
						avRechFileSoc.Enabled = true;
						vRadioButtonFactSoc.Checked = true;
					}
				}
			}
			else
			{
				// For an existing invoice, the date and radio buttons are disabled and both
				// lookups are locked. The company number is tested first. If neither number is
				// set, the radios keep their designer state.
				vDateTimePickerDateExi.Enabled = false;
				var ChoixSoc = _MetierFacture.GetFactureNoSocieteE();
				var ChoixMag = _MetierFacture.GetFactureNoMagasinE();
				vRadioButtonFactMag.Enabled = false;
				vRadioButtonFactSoc.Enabled = false;
				if (ChoixSoc != null)
				{
					vRadioButtonFactSoc.Checked = true;
					vRadioButtonFactMag.Checked = false;
					avRechFileSoc.ChoixNo = (long)ChoixSoc;
					avRechFileMag.Enabled = false;
					avRechFileSoc.Enabled = true;
				}
				else if (ChoixMag != null)
				{
					vRadioButtonFactSoc.Checked = false;
					vRadioButtonFactMag.Checked = true;
					avRechFileMag.ChoixNo = (long)ChoixMag;
					avRechFileMag.Enabled = true;
					avRechFileSoc.Enabled = false;
				}

				avRechFileMag.Locked = true;
				avRechFileSoc.Locked = true;

				// The note is loaded only here; in creation mode the box starts empty.
				vTextBoxNote.Lines = _MetierFacture.GetFactureNote();
			}

			// This flag is set only after every programmatic Checked change, so none of those
			// changes reach the handlers.
			_Inited = true;

			avRechFileSoc.DataValidated += avRechFileSoc_DataValidated;
			avRechFileMag.DataValidated += avRechFileMag_DataValidated;

			// The date handler does not check _Inited, but it stores the date only in creation
			// mode.
			vDateTimePickerDateExi.Date = _MetierFacture.GetFactureDateExigibilite();
		}

		private void _SendEvent()
		{
			if ((FactureEmetChanged != null) && _Inited)
				FactureEmetChanged(this, null);
		}

		/// <summary>
		/// Errs holds FAC_EToCheckData codes cast to int. An invalid due date shows DonneeInvalide,
		/// and any of the four line-related codes shows InformationManquante, both anchored on the
		/// date picker.
		/// </summary>
		public void ShowErrors(List<int> Errs)
		{
            if (Errs.Contains((int)MetierFacture.FAC_EToCheckData.DateExigibiliteInvalide))
                new AvForm.VCtrlHotSpot(vDateTimePickerDateExi, (long)LoadResources.EnumMessages.DonneeInvalide);

            if (Errs.Contains((int)MetierFacture.FAC_EToCheckData.LigneDejaFacturee) || Errs.Contains((int)MetierFacture.FAC_EToCheckData.MonnaiesDifferentes) || Errs.Contains((int)MetierFacture.FAC_EToCheckData.LigneAnnulee) || Errs.Contains((int)MetierFacture.FAC_EToCheckData.LigneAutreEmetteur))
                new AvForm.VCtrlHotSpot(vDateTimePickerDateExi, (long)LoadResources.EnumMessages.InformationManquante);
		}

		private void vTextBoxNote_Validated(object sender, EventArgs e)
		{
			// The note is saved as the full Text, including line breaks, when the box is
			// validated.
			_MetierFacture.SetFactureNote(vTextBoxNote.Text);
		}

		/// <summary>
		/// Both radio handlers have the same body and read only vRadioButtonFactMag.Checked, so
		/// whichever one fires gives the same result. The selected side's number is set from its
		/// lookup, the other side's number is cleared, and only the matching lookup is enabled.
		/// </summary>
		private void vRadioButtonFactSoc_CheckedChanged(object sender, EventArgs e)
		{
			if (!_Inited)
				return;
			if (vRadioButtonFactMag.Checked)
			{
				avRechFileMag.Enabled = true;
				avRechFileSoc.Enabled = false;
				_MetierFacture.SetFactureNoSocieteE(null);
				_MetierFacture.SetFactureNoMagasinE(avRechFileMag.ChoixNo);
			}
			else
			{
				avRechFileMag.Enabled = false;
				avRechFileSoc.Enabled = true;
				_MetierFacture.SetFactureNoSocieteE(avRechFileSoc.ChoixNo);
				_MetierFacture.SetFactureNoMagasinE(null);
			}

			_SendEvent();
		}

		private void vRadioButtonFactMag_CheckedChanged(object sender, EventArgs e)
		{
			if (!_Inited)
				return;
			if (vRadioButtonFactMag.Checked)
			{
				avRechFileMag.Enabled = true;
				avRechFileSoc.Enabled = false;
				_MetierFacture.SetFactureNoSocieteE(null);
				_MetierFacture.SetFactureNoMagasinE(avRechFileMag.ChoixNo);
			}
			else
			{
				avRechFileMag.Enabled = false;
				avRechFileSoc.Enabled = true;
				_MetierFacture.SetFactureNoSocieteE(avRechFileSoc.ChoixNo);
				_MetierFacture.SetFactureNoMagasinE(null);
			}

			_SendEvent();
		}

		/// <summary>
		/// The company number is stored only when the company side is selected, but the event is
		/// raised either way.
		/// </summary>
		private void avRechFileSoc_DataValidated(object sender, EventArgs e)
		{
			if (!_Inited)
				return;
			if (!vRadioButtonFactMag.Checked)
				_MetierFacture.SetFactureNoSocieteE(avRechFileSoc.ChoixNo);
			_SendEvent();
		}

		/// <summary>
		/// This mirrors the company handler: the store number is stored only when the store radio
		/// is checked.
		/// </summary>
		private void avRechFileMag_DataValidated(object sender, EventArgs e)
		{
			if (!_Inited)
				return;
			if (vRadioButtonFactMag.Checked)
				_MetierFacture.SetFactureNoMagasinE(avRechFileMag.ChoixNo);
			_SendEvent();
		}

		private void vDateTimePickerDateExi_DataChanged(object sender, System.EventArgs e)
		{
			// For an existing invoice, picker changes are never written back.
			if (_MetierFacture.IsCreation())
				_MetierFacture.SetFactureDateExigibilite(vDateTimePickerDateExi.Date);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			vChoixBoutonFact = new VegaControl.Block.VChoixBouton();
			vLabelDateExi = new VegaControl.VLabel();
			vDateTimePickerDateExi = new AvForm.AvDate();
			vLabel1 = new VegaControl.VLabel();
			vTextBoxNote = new VegaControl.VTextBox();
			vRadioButtonFactSoc = new VegaControl.VRadioButton();
			vRadioButtonFactMag = new VegaControl.VRadioButton();
			avRechFileSoc = new AvTextBox.AvRechFile();
			avRechFileMag = new AvTextBox.AvRechFile();
			SuspendLayout();
			//
			// vChoixBoutonFact
			//
			vChoixBoutonFact.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			vChoixBoutonFact.Font = new Font("Arial Black", 8.25F);
			vChoixBoutonFact.IconSize = 32;
			vChoixBoutonFact.ImageFromIconPack = null;
			vChoixBoutonFact.Location = new Point(5, 4);
			vChoixBoutonFact.MultiLineLabel = true;
			vChoixBoutonFact.Name = "vChoixBoutonFact";
			vChoixBoutonFact.Size = new Size(381, 38);
			vChoixBoutonFact.TabIndex = 13;
			vChoixBoutonFact.Text = "Émetteur";
			vChoixBoutonFact.TitreInfo = "Émetteur";
			vChoixBoutonFact.UseVisualStyleBackColor = true;
			//
			// vLabelDateExi
			//
			vLabelDateExi.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			vLabelDateExi.Location = new Point(10, 110);
			vLabelDateExi.Name = "vLabelDateExi";
			vLabelDateExi.Size = new Size(153, 21);
			vLabelDateExi.TabIndex = 16;
			vLabelDateExi.Text = "Date d'exigibilité";
			vLabelDateExi.TextAlign = ContentAlignment.MiddleLeft;
			//
			// vDateTimePickerDateExi
			//
			vDateTimePickerDateExi.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			vDateTimePickerDateExi.BackColor = SystemColors.Control;
			vDateTimePickerDateExi.DateMin = null;
			vDateTimePickerDateExi.Location = new Point(169, 110);
			vDateTimePickerDateExi.Name = "vDateTimePickerDateExi";
			vDateTimePickerDateExi.Size = new Size(200, 21);
			vDateTimePickerDateExi.TabIndex = 15;
			vDateTimePickerDateExi.DataChanged += vDateTimePickerDateExi_DataChanged;
			//
			// vLabel1
			//
			vLabel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			vLabel1.AutoSize = true;
			vLabel1.Location = new Point(11, 136);
			vLabel1.Name = "vLabel1";
			vLabel1.RightToLeft = RightToLeft.Yes;
			vLabel1.Size = new Size(30, 13);
			vLabel1.TabIndex = 17;
			vLabel1.Text = "Note";
			//
			// vTextBoxNote
			//
			vTextBoxNote.AcceptsReturn = true;
			vTextBoxNote.AcceptsTab = true;
			vTextBoxNote.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			vTextBoxNote.ForceColor = false;
			vTextBoxNote.Location = new Point(169, 136);
			vTextBoxNote.Multiline = true;
			vTextBoxNote.Name = "vTextBoxNote";
			vTextBoxNote.Size = new Size(200, 42);
			vTextBoxNote.SupportTransparency = false;
			vTextBoxNote.TabIndex = 18;
			vTextBoxNote.TextInterieur = "";
			vTextBoxNote.Validated += vTextBoxNote_Validated;
			//
			// vRadioButtonFactSoc
			//
			vRadioButtonFactSoc.Checked = true;
			vRadioButtonFactSoc.Location = new Point(13, 47);
			vRadioButtonFactSoc.Name = "vRadioButtonFactSoc";
			vRadioButtonFactSoc.Size = new Size(174, 21);
			vRadioButtonFactSoc.TabIndex = 19;
			vRadioButtonFactSoc.TabStop = true;
			vRadioButtonFactSoc.Text = "Facturer en tant que société :";
			vRadioButtonFactSoc.UseVisualStyleBackColor = true;
			vRadioButtonFactSoc.CheckedChanged += vRadioButtonFactSoc_CheckedChanged;
			//
			// vRadioButtonFactMag
			//
			vRadioButtonFactMag.Location = new Point(13, 73);
			vRadioButtonFactMag.Name = "vRadioButtonFactMag";
			vRadioButtonFactMag.Size = new Size(180, 21);
			vRadioButtonFactMag.TabIndex = 20;
			vRadioButtonFactMag.TabStop = true;
			vRadioButtonFactMag.Text = "Facturer en tant que magasin :";
			vRadioButtonFactMag.UseVisualStyleBackColor = true;
			vRadioButtonFactMag.CheckedChanged += vRadioButtonFactMag_CheckedChanged;
			//
			// avRechFileSoc
			//
			avRechFileSoc.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			avRechFileSoc.BackColor = SystemColors.Control;
			avRechFileSoc.FormSize = new Size(0, 0);
			avRechFileSoc.IgnoreRef = "";
			avRechFileSoc.Location = new Point(193, 47);
			avRechFileSoc.MaxLength = 32767;
			avRechFileSoc.Name = "avRechFileSoc";
			avRechFileSoc.Size = new Size(176, 23);
			avRechFileSoc.TabIndex = 21;
			avRechFileSoc.TableToUse = AvTextBox.AvRechFile.table.Societe;
			//
			// avRechFileMag
			//
			avRechFileMag.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			avRechFileMag.BackColor = SystemColors.Control;
			avRechFileMag.Enabled = false;
			avRechFileMag.FormSize = new Size(0, 0);
			avRechFileMag.IgnoreRef = "";
			avRechFileMag.Location = new Point(193, 73);
			avRechFileMag.MaxLength = 32767;
			avRechFileMag.Name = "avRechFileMag";
			avRechFileMag.Size = new Size(176, 23);
			avRechFileMag.TabIndex = 0;
			avRechFileMag.TableToUse = AvTextBox.AvRechFile.table.Magasin;
			//
			// PanelFacture
			//
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(avRechFileMag);
			Controls.Add(avRechFileSoc);
			Controls.Add(vRadioButtonFactMag);
			Controls.Add(vRadioButtonFactSoc);
			Controls.Add(vTextBoxNote);
			Controls.Add(vLabel1);
			Controls.Add(vLabelDateExi);
			Controls.Add(vDateTimePickerDateExi);
			Controls.Add(vChoixBoutonFact);
			Name = "PanelFacture";
			Padding = new Padding(5, 0, 2, 0);
			Size = new Size(388, 189);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
