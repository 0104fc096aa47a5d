/*
 * Holds the settings of one column that a ParameBrowseSequence adds to a list through
 * AddBrowseColonne. It covers the SQL field, captions, colours, alignments, margin, width and
 * display flags, and has no behaviour of its own.
 */
using System.Drawing;
using RepCommon;

namespace norteRo.Metier.BaseSetup
{
	// Une colonne ajoutée à une liste par son GUID
	public class ParameBrowseColonne
	{
		public string ChampSQL = "";
		public string ProcedureFormatagePTransformProcStyle = "";
		public string ColForeColor = "";
		public string InfoToolTip = "";
		public string Text = "";
		public string ForeColor = "";
		public bool AutoTotal;
		public bool AutoTrie;
		public ColumnCasing FormatChamp;
		public ContentAlignment ColAlign;
		public bool ReturnLigneCol;
		public bool VideSiDouble;
		public string TitreSuperieur = "";
		public bool Lieur;
		public ContentAlignment TextAlign;
		public Rectangle MargeColumn;
		public int Width;
	}
}
