/*
 * An editor for an enum value in a cell. A drop-down shows each value's description, and Donnee
 * exchanges the chosen value, wrapped in a one-element array, through its position in _Valeurs.
 */
using System;
using System.Windows.Forms;
using Listes;
using TemplateObjet;

namespace AvTextBox
{
	// Éditeur d'une valeur d'énumération dans une cellule, choisie par sa description ; Donnee : { la valeur }
	public class AvRControlComboBoxEnum : ControlSaisie
	{
		private ComboBox _ComboBox = new ComboBox();
		/// <summary>
		/// Holds the values in the same order as the combo items, so one SelectedIndex indexes
		/// both.
		/// </summary>
		private Array _Valeurs = new object[0];

		public AvRControlComboBoxEnum()
		{
			_ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_ComboBox.Dock = DockStyle.Fill;
			_ComboBox.SelectedIndexChanged += (sender, e) => OnDataChanged(e);
			Controls.Add(_ComboBox);
			TailleMin = 40;
		}

		public AvRControlComboBoxEnum(Type Enum) : this()
		{
			_Valeurs = System.Enum.GetValues(Enum);
			foreach (Enum valeur in _Valeurs)
			{
				_ComboBox.Items.Add(EnumDescription.ReturnDescription(valeur));
			}
		}

		public override object Donnee
		{
			get { return new object[] { _ComboBox.SelectedIndex < 0 ? null : _Valeurs.GetValue(_ComboBox.SelectedIndex) }; }
			set
			{
				object valeur = ((object[])value)[0];
				// A value missing from _Valeurs gives IndexOf -1, which clears the selection.
				_ComboBox.SelectedIndex = valeur == null ? -1 : Array.IndexOf(_Valeurs, valeur);
			}
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			_ComboBox.Focus();
		}
	}
}
