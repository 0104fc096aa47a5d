/*
 * A titled checked list. SetDatas fills it with distinct values, and Order saves or restores the
 * items with their check state. RawValue and Value read or set which items are checked, as objects
 * or as one text joined by ;.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TemplateObjet;

namespace AvControl
{
	// Liste à cocher sous un titre : les valeurs données (SetDatas, une fois chacune), RawValue celles cochées.
	public class ControlList : UserControl
	{
		private Label _Titre = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 16 };
		private CheckedListBox _Liste = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false, FormattingEnabled = true };

		public ControlList()
		{
			// Enum items show their description and other items their string form. Only the
			// display changes, so RawValue still returns the enum values themselves.
			_Liste.Format += (sender, e) => e.Value = e.ListItem is Enum ? EnumDescription.ReturnDescription((Enum)e.ListItem) : Convert.ToString(e.ListItem);
			Controls.Add(_Liste);
			Controls.Add(_Titre);
		}

		public string Title
		{
			get { return _Titre.Text; }
			set { _Titre.Text = value; }
		}

		public void SetDatas(Array Datas)
		{
			_Liste.Items.Clear();
			foreach (object data in Datas)
			{
				// Duplicates are skipped by Equals, so an array {A, B, A} gives two items, A then
				// B.
				if (!_Liste.Items.Cast<object>().Contains(data))
					_Liste.Items.Add(data);
			}
		}

		// Ordre des valeurs et leur état coché initial (aucun si null)
		public IEnumerable<KeyValuePair<object, bool>> Order
		{
			// ToList takes a snapshot of each item and its check state at the moment it is read.
			get { return _Liste.Items.Cast<object>().Select((o, i) => new KeyValuePair<object, bool>(o, _Liste.GetItemChecked(i))).ToList(); }
			set
			{
				if (value == null)
					return;
				_Liste.Items.Clear();
				foreach (KeyValuePair<object, bool> item in value)
					_Liste.Items.Add(item.Key, item.Value);
			}
		}

		public IEnumerable RawValue
		{
			get { return _Liste.CheckedItems.Cast<object>().ToArray(); }
			set
			{
				List<object> coches = value == null ? new List<object>() : value.Cast<object>().ToList();
				for (int i = 0; i < _Liste.Items.Count; i++)
					_Liste.SetItemChecked(i, coches.Contains(_Liste.Items[i]));
			}
		}

		// Les valeurs cochées, séparées par ;
		public string Value
		{
			get { return string.Join(";", _Liste.CheckedItems.Cast<object>()); }
			set
			{
				// Matching uses each item's string form, not the enum description shown. A null
				// value acts as an empty text.
				string[] noms = (value ?? "").Split(';');
				for (int i = 0; i < _Liste.Items.Count; i++)
					_Liste.SetItemChecked(i, noms.Contains(Convert.ToString(_Liste.Items[i])));
			}
		}
	}
}
