/*
 * Describes one report column: its code, a per-culture title, the value type that chooses its
 * formatting, and how totals combine it. A new column starts visible.
 */
using System.Globalization;
using VReport.Constantes;

namespace VReport.Configuration
{
	public class ColumnParameter
	{
		private string _Code;
		private LocalizableString _Title = new LocalizableString();
		private ElementFieldType _FieldType;
		private VReportAgregatMode _AgregatMode;

		public ColumnParameter(CultureInfo Culture, int Ordre, string Code, string Title, string Description, string Format, ElementFieldType FieldType, VReportAgregatMode AgregatMode)
		{
			_Code = Code;
			_Title[Culture] = Title;
			_FieldType = FieldType;
			_AgregatMode = AgregatMode;
			Visible = true;
		}

		public string Code { get { return _Code; } }
		public LocalizableString Title { get { return _Title; } }
		public ElementFieldType FieldType { get { return _FieldType; } }
		public VReportAgregatMode AgregatMode { get { return _AgregatMode; } }
		/// <summary>
		/// Only visible columns are printed, but hidden ones still count in totals and conditions.
		/// </summary>
		public bool Visible { get; set; }
	}
}
