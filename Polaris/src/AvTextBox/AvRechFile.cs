using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AvForm;
using LoadResources;
using LienSGBDM;
using TemplateObjet;

namespace AvTextBox
{
	// Recherche d'une ligne d'une table (TableToUse) par sa clé ou le début de son libellé ; Choix est la clé choisie.
	public class AvRechFile : UserControl
	{
		/// <summary>
		/// magasin is an alias of Magasin, so both find the same entry in _Tables.
		/// </summary>
		public enum table
		{
			pays,
			Magasin,
			Societe,
			familleclient,
			membre,
			magasin = Magasin
		}

		// Table, clé et libellé de chaque table cherchée
		private static readonly Dictionary<table, string[]> _Tables = new Dictionary<table, string[]>
		{
			{ table.pays, new[] { "pays", "no_pays", "pays" } },
			{ table.Magasin, new[] { "magasin", "no_magasin", "nom" } },
			{ table.Societe, new[] { "societe", "no_societe", "nom" } },
			// Une famille : le membre qui en est le chef (no_familleclient est son numéro de membre)
			{ table.familleclient, new[] { "membre", "no_membre", "nom || ' ' || COALESCE(prenom, '')", "no_membre IN (SELECT no_familleclient FROM membre)" } },
			{ table.membre, new[] { "membre", "no_membre", "nom || ' ' || COALESCE(prenom, '')" } }
		};

		public TextBox vSaisieText = new TextBox();
		private Button _Bouton = new Button();
		/// <summary>
		/// Empty means no choice.
		/// </summary>
		private string _Choix = "";
		/// <summary>
		/// The label shown for the choice; text differing from it means the user typed something.
		/// </summary>
		private string _Libelle = "";

		public table TableToUse { get; set; }
		// Taille de la fenêtre de choix (vide : celle par défaut)
		public Size FormSize { get; set; }
		// Clé que la recherche ne propose pas
		public string IgnoreRef { get; set; } = "";

		public event EventHandler DataChanged;
		public event EventHandler DataValidated;
		public event Templates.ManagingParent.SelectEventHandler ApresSelectionParBouton;

		public AvRechFile()
		{
			vSaisieText.Dock = DockStyle.Fill;
			vSaisieText.Validated += (sender, e) =>
			{
				// Leaving the box without editing it does not search again or raise DataValidated.
				if (vSaisieText.Text != _Libelle)
				{
					RechercheInformation(vSaisieText.Text);
					DataValidated?.Invoke(this, EventArgs.Empty);
				}
			};
			_Bouton.Dock = DockStyle.Right;
			_Bouton.Width = 24;
			_Bouton.Text = "...";
			_Bouton.Click += (sender, e) =>
			{
				// Text still equal to the chosen label is not used as a filter, so the whole table
				// is listed.
				if (_Liste(vSaisieText.Text == _Libelle ? "" : vSaisieText.Text))
				{
					DataValidated?.Invoke(this, EventArgs.Empty);
					// Raised only after a line has been picked in the list.
					ApresSelectionParBouton?.Invoke(this, new Listes.BrowseEventDataArgs(false, new object[] { _Choix }, new object[] { "0" }));
				}
			};
			Controls.Add(vSaisieText);
			// The button is added last so it is docked right first; the Fill box takes what
			// remains.
			Controls.Add(_Bouton);
			Height = vSaisieText.Height;
		}

		public int MaxLength
		{
			get { return vSaisieText.MaxLength; }
			// 0 restores the TextBox default of 32767.
			set { vSaisieText.MaxLength = value == 0 ? 32767 : value; }
		}

		public string Choix
		{
			get { return _Choix; }
			set
			{
				// Key compared as text with quotes doubled; null, empty, or anything but exactly
				// one line clears the choice.
				List<string[]> lignes = value == null || value == "" ? new List<string[]>() : _Lit(_Table[1] + "::text = '" + value.Replace("'", "''") + "'");
				_Choisit(lignes.Count == 1 ? lignes[0] : new[] { "", "" });
				// Raised even when the choice did not change.
				DataValidated?.Invoke(this, EventArgs.Empty);
			}
		}

		// Le texte de la boîte : le libellé choisi
		public override string Text
		{
			get { return vSaisieText.Text; }
			set { vSaisieText.Text = value; }
		}

		public long ChoixNo
		{
			// long.Parse throws when the key is not an integer, for example one given to
			// FixeValeur.
			get { return _Choix == "" ? 0 : long.Parse(_Choix); }
			set { Choix = value == 0 ? "" : value.ToString(); }
		}

		public long? NextGenChoix
		{
			// Null instead of 0 when nothing is chosen.
			get { return _Choix == "" ? (long?)null : ChoixNo; }
		}

		// Verrouillé : le choix ne change plus
		public bool Locked
		{
			get { return vSaisieText.ReadOnly; }
			set
			{
				vSaisieText.ReadOnly = value;
				_Bouton.Enabled = !value;
			}
		}

		// Le choix et son libellé donnés tels quels, sans les chercher
		public void FixeValeur(string Choix, string Libelle)
		{
			// Null becomes empty; DataChanged is raised if the key changes.
			_Choisit(new[] { Choix ?? "", Libelle ?? "" });
		}

		public bool IsSelect()
		{
			return _Choix != "";
		}

		// La ligne dont la clé ou le début du libellé est Texte ; plusieurs : la liste pour choisir ; aucune : pas de choix
		public void RechercheInformation(string Texte)
		{
			string texte = Texte.Trim().Replace("'", "''");
			// Exact key as text, or a label starting with the text, case-insensitive: "dup" finds
			// both "Dupont" and "Dupuis".
			List<string[]> lignes = texte == "" ? new List<string[]>() : _Lit("(" + _Table[1] + "::text = '" + texte + "' OR " + _Table[2] + " ILIKE '" + texte + "%')");
			if (lignes.Count == 1)
			{
				_Choisit(lignes[0]);
			}
			else if (lignes.Count == 0 || !_Liste(Texte.Trim()))
			{
				_Choisit(new[] { "", "" });
				// _Choisit wrote an empty label; the typed text is put back.
				vSaisieText.Text = Texte;
			}
		}

		// Le texte saisi doit désigner une ligne de la table : sinon une bulle le dit
		public bool CheckMustExist(bool MustExist)
		{
			// Searched again only if the text was edited since the last choice.
			if (vSaisieText.Text != _Libelle)
			{
				RechercheInformation(vSaisieText.Text);
			}
			if (MustExist && _Choix == "")
			{
				// The bubble is shown on the text box and the check fails.
				new VCtrlHotSpot(vSaisieText, (long)EnumMessages.DonneeInvalide);
				return false;
			}
			return true;
		}

		private void _Choisit(string[] Ligne)
		{
			// DataChanged follows a change of key only, never a change of label alone.
			bool change = Ligne[0] != _Choix;
			_Choix = Ligne[0];
			// A null label falls back to the key.
			_Libelle = Ligne[1] ?? Ligne[0];
			vSaisieText.Text = _Libelle;
			if (change)
			{
				DataChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		private string[] _Table
		{
			get { return _Tables[TableToUse]; }
		}

		// Les lignes (clé, libellé) de la table sous la condition, sans IgnoreRef
		private List<string[]> _Lit(string Condition)
		{
			string[] t = _Table;
			// The entry's fourth condition narrows every search.
			string condition = Condition + (t.Length > 3 ? " AND " + t[3] : "");
			if (IgnoreRef != null && IgnoreRef != "")
			{
				// The ignored key is compared as text, like the search.
				condition += string.Format(" AND {0}::text <> '{1}'", t[1], IgnoreRef.Replace("'", "''"));
			}
			List<string[]> lignes = new List<string[]>();
			// Lines come ordered by label, so list indexes follow that order.
			new ContexteFrontEnd(new ProgressTraitment(null)).SQLReader(string.Format("SELECT {1}, {2} FROM {0} WHERE {3} ORDER BY {2}", t[0], t[1], t[2], condition),
				data => lignes.Add(new[] { data.DataReader.GetString(0), data.DataReader.GetString(1) }));
			return lignes;
		}

		// Fenêtre de choix parmi les lignes dont le libellé commence par Filtre ; vrai si une ligne a été choisie
		private bool _Liste(string Filtre)
		{
			// An empty filter lists every line.
			List<string[]> lignes = _Lit(Filtre == "" ? "true" : _Table[2] + " ILIKE '" + Filtre.Replace("'", "''") + "%'");
			using (Form fenetre = new Form())
			{
				ListBox liste = new ListBox { Dock = DockStyle.Fill };
				foreach (string[] ligne in lignes)
				{
					liste.Items.Add(ligne[1] ?? ligne[0]);
				}
				liste.DoubleClick += (sender, e) => fenetre.DialogResult = DialogResult.OK;
				liste.KeyDown += (sender, e) =>
				{
					if (e.KeyCode == Keys.Enter)
					{
						fenetre.DialogResult = DialogResult.OK;
					}
				};
				fenetre.Text = LoadPack.Translate("Choix");
				// 300×400 when FormSize is empty.
				fenetre.Size = FormSize.IsEmpty ? new Size(300, 400) : FormSize;
				fenetre.StartPosition = FormStartPosition.CenterParent;
				fenetre.ShowInTaskbar = false;
				fenetre.Controls.Add(liste);
				// Closed without a selected line: false, and the choice stays as it was.
				if (fenetre.ShowDialog(FindForm()) != DialogResult.OK || liste.SelectedIndex < 0)
				{
					return false;
				}
				// List items were added in lignes' order, so the index picks the matching line.
				_Choisit(lignes[liste.SelectedIndex]);
				return true;
			}
		}
	}
}
