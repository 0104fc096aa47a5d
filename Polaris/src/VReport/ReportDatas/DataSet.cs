/*
 * Collects raw report rows, optionally looks up labels for level values, then flattens them into
 * DataLines for PrintableFormater. Each row holds one value per level, then one per column.
 * ConsolidateData must run before Linearize for labels to apply. Linearize groups rows level by
 * level, writing headers, details, totals when useful and a final grand total.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using VReport.Configuration;
using VReport.Constantes;

namespace VReport.ReportDatas
{
	public class DataSet
	{
		private VReport _Report;
		private CultureInfo _Culture;
		private List<object[]> _Datas = new List<object[]>();
		private Dictionary<string, string>[] _Libelles;
		private List<DataLine> _Lines = new List<DataLine>();

		public DataSet(ContexteMetier ctx, VReport Report, CultureInfo Culture)
		{
			_Report = Report;
			_Culture = Culture;
		}

		public VReport Report { get { return _Report; } }
		public CultureInfo Culture { get { return _Culture; } }
		public List<DataLine> Lines { get { return _Lines; } }

		// Une ligne : les valeurs des niveaux (LevelsDesc) puis celles des colonnes (ColumnsDesc)
		public void AddData(object[] Row)
		{
			_Datas.Add(Row);
		}

		public void ConsolidateData(ContexteMetier ctx)
		{
			// The array is created even when lookup is off, so Libelle can index it by level.
			_Libelles = new Dictionary<string, string>[_Report.LevelsDesc.Count];
			if((_Report.Options & ReportOptions.AutomatedDatasRequest) == 0)
				return;

			for(int level = 0; level < _Report.LevelsDesc.Count; level++)
			{
				string libRequest = _Report.LevelsDesc[level].LibRequest;
				if(string.IsNullOrEmpty(libRequest))
					continue;

				HashSet<string> keys = new HashSet<string>();
				foreach(object[] row in _Datas)
					if(row[level] != null)
						keys.Add(Convert.ToString(row[level], CultureInfo.InvariantCulture));
				_Libelles[level] = new Dictionary<string, string>();
				if(keys.Count == 0)
					continue;

				StringBuilder inList = new StringBuilder();
				// Quotes are doubled inside each literal: keys a and o'b give 'a', 'o''b'.
				foreach(string key in keys)
					inList.Append((inList.Length == 0 ? "'" : ", '") + key.Replace("'", "''") + "'");
				// Wrapping the label query names its first column cle for the filter. The handler
				// then reads the key from the first column and the label from the third.
				string query = "SELECT * FROM (" + libRequest + ") AS lib(cle) WHERE lib.cle IN (" + inList + ")";

				SQLDirectReader reader = new SQLDirectReader(ctx.Pool, query);
				reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readLibelles_DatasTraitment);
				// The handler finds its target dictionary here, so one handler serves every level.
				reader.ContextReturnData = _Libelles[level];
				reader.Execute(ctx.ProgressTraitment);
			}
		}

		private void readLibelles_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			Dictionary<string, string> libelles = (Dictionary<string, string>)Reader.ContextReturnData;
			while(SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();
				libelles[SqlDataResult.DataReader.GetString(0)] = SqlDataResult.DataReader.GetString(2);
			}
		}

		// Regroupe les lignes par niveau ; un niveau dont ShowCondition est fausse n'est pas affiché mais compte dans les totaux
		public void Linearize(ProgressTraitment Source)
		{
			_Lines = new List<DataLine>();
			Linearize(_Datas, 0);
			_Lines.Add(new DataLine(LineType.GrandTotal, -1, null, Agregate(_Datas), false));
		}

		private int Linearize(List<object[]> Rows, int Level)
		{
			int nbLevels = _Report.LevelsDesc.Count;
			// Reached only when the report has no levels, since the last level writes its own
			// details.
			if(Level == nbLevels)
			{
				foreach(object[] row in Rows)
					_Lines.Add(new DataLine(LineType.Detail, Level, null, ColumnValues(row), false));
				return Rows.Count;
			}

			LevelParameter level = _Report.LevelsDesc[Level];
			int shown = 0;
			foreach(List<object[]> group in GroupBy(Rows, Level))
			{
				object[] totals = Agregate(group);
				// A hidden group adds no lines and counts zero shown rows, which forces a total
				// line on its parent.
				if(level.ShowCondition != null && !level.ShowCondition.Evaluate(delegate(string Operand) { return Resolve(Operand, group[0], Level, totals); }))
					continue;

				object key = Libelle(Level, group[0][Level]);
				int groupShown;
				// At the last level, the key rides on each detail line and only the group's first
				// line carries the page break.
				if(Level == nbLevels - 1)
				{
					for(int i = 0; i < group.Count; i++)
						_Lines.Add(new DataLine(LineType.Detail, Level, key, ColumnValues(group[i]), level.BreakPage && i == 0));
					groupShown = group.Count;
				}
				else
				{
					_Lines.Add(new DataLine(LineType.Header, Level, key, null, level.BreakPage));
					groupShown = Linearize(group, Level + 1);
				}
				// A total is skipped only for a single row that is fully shown, where it would
				// repeat the detail. A 3-row group gets one, and so does a 1-row group whose row
				// is hidden below.
				if(group.Count > 1 || groupShown != group.Count)
					_Lines.Add(new DataLine(LineType.Total, Level, key, totals, false));
				shown += groupShown;
			}
			return shown;
		}

		private List<List<object[]>> GroupBy(List<object[]> Rows, int Level)
		{
			List<List<object[]>> groups = new List<List<object[]>>();
			// Without EnhancedGroupBy only adjacent equal values merge, so rows A, B, A give three
			// groups. With it they give two, in first-seen order.
			bool enhanced = (_Report.Options & ReportOptions.EnhancedGroupBy) != 0;
			foreach(object[] row in Rows)
			{
				List<object[]> group = null;
				if(enhanced)
					group = groups.Find(delegate(List<object[]> g) { return Equals(g[0][Level], row[Level]); });
				else if(groups.Count > 0 && Equals(groups[groups.Count - 1][0][Level], row[Level]))
					group = groups[groups.Count - 1];
				if(group == null)
				{
					group = new List<object[]>();
					groups.Add(group);
				}
				group.Add(row);
			}
			return groups;
		}

		private object[] Agregate(List<object[]> Rows)
		{
			int nbLevels = _Report.LevelsDesc.Count;
			object[] totals = new object[_Report.ColumnsDesc.Count];
			for(int col = 0; col < totals.Length; col++)
			{
				decimal sum = 0;
				int count = 0;
				// common survives only if every row holds an equal value, so a None column shows
				// the shared value in totals and is null otherwise.
				object common = Rows.Count > 0 ? Rows[0][nbLevels + col] : null;
				foreach(object[] row in Rows)
				{
					object value = row[nbLevels + col];
					if(!Equals(value, common))
						common = null;
					// Nulls are left out of both sum and count: 10, null and 20 average to 15. An
					// average over no values is null.
					if(value != null && _Report.ColumnsDesc[col].AgregatMode != VReportAgregatMode.None)
					{
						sum += Convert.ToDecimal(value);
						count++;
					}
				}
				switch(_Report.ColumnsDesc[col].AgregatMode)
				{
					case VReportAgregatMode.Total:
						totals[col] = sum;
						break;
					case VReportAgregatMode.Average:
						totals[col] = count == 0 ? null : (object)(sum / count);
						break;
					default:
						totals[col] = common;
						break;
				}
			}
			return totals;
		}

		private object Resolve(string Operand, object[] Row, int Level, object[] Totals)
		{
			// Column codes match first and return the group's aggregates. Level codes, up to the
			// current level, return the row's value. Anything else is used literally.
			for(int col = 0; col < _Report.ColumnsDesc.Count; col++)
				if(_Report.ColumnsDesc[col].Code == Operand)
					return Totals[col];
			for(int level = 0; level <= Level; level++)
				if(_Report.LevelsDesc[level].Code == Operand)
					return Row[level];
			return Operand;
		}

		private object Libelle(int Level, object Key)
		{
			string libelle;
			// Falls back to the raw key when no label was found or no lookup ran.
			if(Key != null && _Libelles != null && _Libelles[Level] != null
				&& _Libelles[Level].TryGetValue(Convert.ToString(Key, CultureInfo.InvariantCulture), out libelle))
				return libelle;
			return Key;
		}

		private object[] ColumnValues(object[] Row)
		{
			object[] values = new object[_Report.ColumnsDesc.Count];
			// Skips the level values at the front of the row: with 2 levels, row[2] becomes column
			// 0.
			Array.Copy(Row, _Report.LevelsDesc.Count, values, 0, values.Length);
			return values;
		}
	}
}
