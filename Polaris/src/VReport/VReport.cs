/*
 * Describes a report: column and level parameter lists, a title, options, a render culture and a
 * name per culture. Both lists are created once and returned by reference, so callers fill them in
 * place.
 */
using System.Collections.Generic;
using System.Globalization;
using RepGestionBase;
using VReport.Configuration;
using VReport.Constantes;

namespace VReport
{
	public class VReport
	{
		private List<ColumnParameter> _ColumnsDesc = new List<ColumnParameter>();
		private List<LevelParameter> _LevelsDesc = new List<LevelParameter>();
		private LocalizableString _Name = new LocalizableString();

		public VReport(ContexteMetier ctx)
		{
		}

		public List<ColumnParameter> ColumnsDesc { get { return _ColumnsDesc; } }
		public List<LevelParameter> LevelsDesc { get { return _LevelsDesc; } }
		public LocalizableString RefTitle { get; set; }
		public ReportOptions Options { get; set; }
		// Culture des valeurs rendues, celle du jeu de données si null
		public CultureInfo RenderCulture { get; set; }

		public void SetName(CultureInfo Culture, string Name)
		{
			// The name is stored per culture, and GetName reads it back through the same indexer.
			_Name[Culture] = Name;
		}

		public string GetName(CultureInfo Culture)
		{
			return _Name[Culture];
		}
	}
}
