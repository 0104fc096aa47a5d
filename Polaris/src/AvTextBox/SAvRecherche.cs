/*
 * A drop-down choice of a row read from SqlAddTable, or from Table, under SqlAddWhere. ResetObject
 * loads each row's reference and label into parallel lists, and Choix maps the selected index to
 * its reference. DataValidated fires when the selection changes, but not while loading.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LienSGBDM;
using Listes;
using TemplateObjet;

namespace AvTextBox
{
	// Choix d'une ligne de SqlAddTable sous SqlAddWhere : sa référence (SqlChampDeReference) et son libellé (Champ) ; Choix est la référence choisie.
	public class SAvRecherche : UserControl
	{
		private ComboBox _Liste = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
		/// <summary>
		/// Holds the reference of each combo item, at the same index as _Liste.Items.
		/// </summary>
		private List<string> _References = new List<string>();
		/// <summary>
		/// Set during ResetObject so that clearing and refilling the list does not raise
		/// DataValidated.
		/// </summary>
		private bool _Charge;

		public event EventHandler DataValidated;

		public string BaseModifier { get; set; } = "";
		public string Champ { get; set; } = "";
		public string Champs { get; set; } = "";
		public ListColumnHeader Columns { get; } = new ListColumnHeader(null);
		public bool Distinct { get; set; }
		public Size FormSize { get; set; }
		public string GuidBrowse { get; set; } = "";
		public string IgnoreRef { get; set; } = "";
		public int MaxLength { get; set; }
		public bool PreActiveRechereche { get; set; }
		public string RefInterne { get; set; } = "";
		public string SqlChampDeReference { get; set; } = "";
		public string Table { get; set; } = "";
		public string Titre { get; set; } = "";
		public string SqlAddTable { get; set; } = "";
		public string SqlAddWhere { get; set; } = "";
		public string SQLAddCondition { get; set; } = "";
		public long Filtre { get; set; }

		public SAvRecherche()
		{
			_Liste.SelectedIndexChanged += (sender, e) =>
			{
				if (!_Charge)
					DataValidated?.Invoke(this, EventArgs.Empty);
			};
			Controls.Add(_Liste);
			Height = _Liste.Height;
		}

		// Relit les lignes, sans choix
		public void ResetObject()
		{
			_Charge = true;
			_Liste.Items.Clear();
			_References.Clear();
			// SqlAddTable wins over Table; when both are empty, the list stays empty.
			string from = SqlAddTable != "" ? SqlAddTable : Table;
			if (from != "")
			{
				// With Distinct set, reference s.no_societe, Champ s.nom and SqlAddTable "societe
				// AS s", this gives SELECT DISTINCT s.no_societe, s.nom FROM societe AS s ORDER BY
				// s.nom.
				new ContexteFrontEnd(new ProgressTraitment(null)).SQLReader(string.Format("SELECT {0}{1}, {2} FROM {3}{4} ORDER BY {2}", Distinct ? "DISTINCT " : "",
					SqlChampDeReference, Champ, from, SqlAddWhere != "" ? " WHERE " + SqlAddWhere : ""), data =>
				{
					_References.Add(data.DataReader.GetString(0));
					_Liste.Items.Add(data.DataReader.GetString(1) ?? "");
				});
			}
			_Charge = false;
		}

		public string Choix
		{
			get { return _Liste.SelectedIndex < 0 ? "" : _References[_Liste.SelectedIndex]; }
			set
			{
				// Loads on the first set. An empty result stays empty, so every later set queries
				// again.
				if (_References.Count == 0)
					ResetObject();
				// An unknown or null reference gives -1 and clears the selection. A changed index
				// raises DataValidated here too.
				_Liste.SelectedIndex = _References.IndexOf(value ?? "");
			}
		}

		public long ChoixNo
		{
			// An empty choice reads as 0, and a non-numeric reference makes long.Parse throw.
			get { return Choix == "" ? 0 : long.Parse(Choix); }
			set { Choix = value == 0 ? "" : value.ToString(); }
		}
	}
}
