using System;
using System.Windows.Forms;
using LoadResources;

namespace AvForm
{
	// Saisie d'une date, au format FormatDate.
	public class AvDate : DateTimePicker
	{
		public event EventHandler DataChanged;

		public AvDate()
		{
			Format = DateTimePickerFormat.Custom;
			// The displayed format follows the current culture's short date pattern until
			// FormatDate replaces it.
			CustomFormat = LoadPack.CurrentCulture.DateTimeFormat.ShortDatePattern;
		}

		public DateTime Date
		{
			get { return Value; }
			set { Value = value; }
		}

		public DateTime? DateMin
		{
			// MinimumDateTime stands for no minimum, so null set here reads back as null.
			get { return MinDate == MinimumDateTime ? (DateTime?)null : MinDate; }
			set { MinDate = value ?? MinimumDateTime; }
		}

		public string FormatDate
		{
			get { return CustomFormat; }
			set { CustomFormat = value; }
		}

		// La date telle que le métier la tient : sans date, celle affichée reste
		public DateTime? NextGenDate
		{
			// Never null when read: the displayed date is always returned.
			get { return Date; }
			set
			{
				if (value != null)
				{
					Date = value.Value;
				}
			}
		}

		protected override void OnValueChanged(EventArgs e)
		{
			base.OnValueChanged(e);
			// DataChanged follows the base ValueChanged handlers.
			DataChanged?.Invoke(this, e);
		}
	}
}
