/*
 * One formatted report line, ready to draw: its kind, its indent depth, its label, one string per
 * visible column, and whether it starts a new page.
 */
using VReport.Constantes;

namespace VReport.Formaters
{
	public class PrintableLine
	{
		private LineType _Type;
		private int _Depth;
		private string _Text;
		private string[] _Cells;
		private bool _BreakPage;

		public PrintableLine(LineType Type, int Depth, string Text, string[] Cells, bool BreakPage)
		{
			_Type = Type;
			_Depth = Depth;
			_Text = Text;
			_Cells = Cells;
			_BreakPage = BreakPage;
		}

		public LineType Type { get { return _Type; } }
		/// <summary>
		/// Never negative; PDF indents the label by it.
		/// </summary>
		public int Depth { get { return _Depth; } }
		public string Text { get { return _Text; } }
		// Une cellule par colonne visible, vide pour un en-tête de niveau
		public string[] Cells { get { return _Cells; } }
		public bool BreakPage { get { return _BreakPage; } }
	}
}
