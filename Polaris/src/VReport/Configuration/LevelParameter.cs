/*
 * Describes one grouping level of a report: its code, per-culture title and value type, an
 * optional condition that decides whether a group is shown, whether each group starts a new page,
 * and the query that names its values.
 */
using System.Globalization;
using VReport.Constantes;

namespace VReport.Configuration
{
	public class LevelParameter
	{
		private string _Code;
		private LocalizableString _Title = new LocalizableString();
		private ElementFieldType _FieldType;

		public LevelParameter(CultureInfo Culture, int Ordre, string Code, string Title, string Description, string Format, ElementFieldType FieldType)
		{
			_Code = Code;
			_Title[Culture] = Title;
			_FieldType = FieldType;
		}

		public string Code { get { return _Code; } }
		public LocalizableString Title { get { return _Title; } }
		public ElementFieldType FieldType { get { return _FieldType; } }
		public ElementCondition ShowCondition { get; set; }
		public bool BreakPage { get; set; }
		// Requête SQL (clé, '', libellé) donnant le libellé des valeurs du niveau
		public string LibRequest { get; set; }
	}
}
