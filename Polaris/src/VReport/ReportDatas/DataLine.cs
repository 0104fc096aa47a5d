using VReport.Constantes;

namespace VReport.ReportDatas
{
	/// <summary>
	/// A grouped line before formatting: a level header, a detail row, a level total, or the report
	/// total.
	/// </summary>
	public class DataLine
	{
		private LineType _Type;
		private int _Level;
		private object _Key;
		private object[] _Values;
		private bool _BreakPage;

		public DataLine(LineType Type, int Level, object Key, object[] Values, bool BreakPage)
		{
			_Type = Type;
			_Level = Level;
			_Key = Key;
			_Values = Values;
			_BreakPage = BreakPage;
		}

		public LineType Type { get { return _Type; } }
		// Indice du niveau dans LevelsDesc, -1 pour le total du rapport
		public int Level { get { return _Level; } }
		// Valeur du niveau, ou son libellé lu par LibRequest
		public object Key { get { return _Key; } }
		// Valeurs des colonnes (détail) ou leurs agrégats (totaux)
		public object[] Values { get { return _Values; } }
		public bool BreakPage { get { return _BreakPage; } }
	}
}
