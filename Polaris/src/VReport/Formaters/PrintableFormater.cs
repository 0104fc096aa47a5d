/*
 * Turns a consolidated DataSet into printable text. Render keeps only the visible columns, takes
 * titles in the dataset's culture, and formats each line's key and cells with the report's render
 * culture, falling back to the dataset culture. Header, total and grand total lines get their
 * labels, and PDF then draws the resulting lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LoadResources;
using VReport.Configuration;
using VReport.Constantes;
using VReport.ReportDatas;

namespace VReport.Formaters
{
	public class PrintableFormater
	{
		private string _Title = "";
		private string _RefTitle = "";
		private string[] _ColumnTitles = new string[0];
		private bool _MultiList;
		private List<PrintableLine> _Lines = new List<PrintableLine>();

		public string Title { get { return _Title; } }
		public string RefTitle { get { return _RefTitle; } }
		public string[] ColumnTitles { get { return _ColumnTitles; } }
		public bool MultiList { get { return _MultiList; } }
		public List<PrintableLine> Lines { get { return _Lines; } }

		public void Render(DataSet Datas)
		{
			VReport report = Datas.Report;
			CultureInfo culture = Datas.Culture;

			_Title = (report.Options & ReportOptions.Title) != 0 ? report.GetName(culture) : "";
			_RefTitle = report.RefTitle == null ? "" : report.RefTitle[culture];
			_MultiList = (report.Options & ReportOptions.MultiList) != 0;

			// visibles maps each printed cell to its index in ColumnsDesc, so cells and titles
			// stay aligned.
			List<int> visibles = new List<int>();
			List<string> titles = new List<string>();
			for(int col = 0; col < report.ColumnsDesc.Count; col++)
			{
				if(report.ColumnsDesc[col].Visible)
				{
					visibles.Add(col);
					titles.Add(report.ColumnsDesc[col].Title[culture]);
				}
			}
			_ColumnTitles = titles.ToArray();

			_Lines = new List<PrintableLine>();
			foreach(DataLine line in Datas.Lines)
			{
				string key = "";
				// The grand total has Level -1, so it gets no key.
				if(line.Level >= 0 && line.Level < report.LevelsDesc.Count)
					key = Format(line.Key, report.LevelsDesc[line.Level].FieldType, report.RenderCulture ?? culture);

				string text;
				switch(line.Type)
				{
					case LineType.Header:
						// For example, a level titled Client with key 12 prints "Client : 12".
						text = report.LevelsDesc[line.Level].Title[culture] + " : " + key;
						break;
					case LineType.Total:
						text = LoadPack.Translate("Total") + " " + key;
						break;
					case LineType.GrandTotal:
						text = LoadPack.Translate("Total général");
						break;
					default:
						text = key;
						break;
				}

				// Headers have null Values, so all their cells are "".
				string[] cells = new string[visibles.Count];
				for(int i = 0; i < visibles.Count; i++)
					cells[i] = line.Values == null ? "" : Format(line.Values[visibles[i]], report.ColumnsDesc[visibles[i]].FieldType, report.RenderCulture ?? culture);

				// The grand total's -1 level becomes depth 0, so it is not indented.
				_Lines.Add(new PrintableLine(line.Type, Math.Max(line.Level, 0), text, cells, line.BreakPage));
			}
		}

		/// <summary>
		/// Strings pass through unchanged, so labels found by LibRequest are not reformatted.
		/// </summary>
		private static string Format(object Value, ElementFieldType FieldType, CultureInfo Culture)
		{
			if(Value == null)
				return "";
			if(Value is string)
				return (string)Value;

			switch(FieldType)
			{
				case ElementFieldType.eMonetary:
					return Convert.ToDecimal(Value).ToString("N2", Culture);
				case ElementFieldType.eQuantity:
					// Shows up to three decimals with no trailing zeros: 1234.5 gives 1,234.5 in
					// English.
					return Convert.ToDecimal(Value).ToString("#,##0.###", Culture);
				case ElementFieldType.eValue:
					// eValue holds a ratio: 0.125 prints as 12.50 % in English.
					return (Convert.ToDecimal(Value) * 100).ToString("N2", Culture) + " %";
				case ElementFieldType.eDate:
					return Convert.ToDateTime(Value).ToString("d", Culture);
				default:
					return Convert.ToString(Value, Culture);
			}
		}
	}
}
