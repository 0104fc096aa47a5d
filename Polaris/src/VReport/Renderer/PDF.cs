/*
 * Draws a PrintableFormater's lines onto PDF pages with PDFsharp. RenderInto starts a page and
 * measures column widths, then writes the free header lines, the title, the column headings and
 * each line, and ends with the footer lines. A new page starts when a line asks for one or the
 * bottom margin is near. Cells are right-aligned in columns packed against the right margin, and
 * labels fill the space left, cut with an ellipsis. _Y is the vertical cursor that every drawing
 * step advances.
 */
using System;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using VReport.Constantes;
using VReport.Formaters;

namespace VReport.Renderer
{
	public class PDF
	{
		/// <summary>
		/// Sizes in points: Espace pads each column, Interligne is one line's height, and Retrait
		/// is the indent per depth.
		/// </summary>
		private const double Marge = 40;
		private const double Espace = 12;
		private const double Interligne = 13;
		private const double Retrait = 12;

		private PrintableFormater _Formater;
		private PdfDocument _Document;
		private XGraphics _Graphics;
		private XFont _Police;
		private XFont _PoliceGras;
		private double[] _Largeurs;
		private double _Y;
		private bool _PageVide;

		public PDF(PrintableFormater Formater)
		{
			_Formater = Formater;
		}

		// Lignes libres avant le titre et après les lignes du rapport (une facture : émetteur, destinataire ; échéance, note)
		public string[] EnTete { get; set; } = new string[0];
		public string[] PiedDePage { get; set; } = new string[0];
		// Texte écrit en travers de chaque page (spécimen), aucun si null
		public string Filigrane { get; set; }

		/// <summary>
		/// Builds a new document titled after the report and saves it to OutputFile, adding a user
		/// password only when one is given.
		/// </summary>
		public void Render(ProgressTraitment Source, IParamsValues UserParams, string OutputFile, string MotDePasse, bool Ouvrir)
		{
			PdfDocument document = new PdfDocument();
			document.Info.Title = _Formater.Title;
			RenderInto(document);
			if(!string.IsNullOrEmpty(MotDePasse))
				document.SecuritySettings.UserPassword = MotDePasse;
			document.Save(OutputFile);
		}

		// Ajoute au document les pages du rapport
		public void RenderInto(PdfDocument Document)
		{
			DejaVuFontResolver.Install();
			_Police = new XFont("DejaVu Sans", 9);
			_PoliceGras = new XFont("DejaVu Sans", 9, XFontStyleEx.Bold);
			_Document = Document;

			try
			{
				NouvellePage();
				// Measuring needs a graphics object, so the first page must exist before widths
				// are computed.
				Largeurs();
				foreach(string ligne in EnTete)
					Texte(ligne, _Police);
				if(EnTete.Length > 0)
					_Y += Interligne;
				if(_Formater.Title != "")
				{
					_Graphics.DrawString(_Formater.Title, new XFont("DejaVu Sans", 14, XFontStyleEx.Bold), XBrushes.Black, Marge, _Y, XStringFormats.TopLeft);
					_Y += 2 * Interligne;
				}
				EnTetes();

				foreach(PrintableLine line in _Formater.Lines)
				{
					// A line that asks for a break only gets one when something has been drawn
					// since the headings. A page also breaks when less than two lines' height
					// remains above the bottom margin: on an 842-point page, that is once _Y
					// exceeds 776.
					if((line.BreakPage && !_PageVide) || _Y + 2 * Interligne > _Document.Pages[_Document.PageCount - 1].Height.Point - Marge)
					{
						NouvellePage();
						EnTetes();
					}
					else if(_Formater.MultiList && line.Type == LineType.Header && line.Depth == 0 && !_PageVide)
					{
						// Under MultiList, a top-level group that starts mid-page gets a blank
						// line and its own column headings.
						_Y += Interligne;
						EnTetes();
					}
					Ligne(line);
				}
				if(PiedDePage.Length > 0)
					_Y += Interligne;
				foreach(string ligne in PiedDePage)
					Texte(ligne, _Police);
			}
			finally
			{
				if(_Graphics != null)
					_Graphics.Dispose();
				_Graphics = null;
			}
		}

		private void Texte(string Texte, XFont Font)
		{
			if(_Y + 2 * Interligne > _Document.Pages[_Document.PageCount - 1].Height.Point - Marge)
				NouvellePage();
			_Graphics.DrawString(Tronque(Texte, Font, Droite - Marge), Font, XBrushes.Black, Marge, _Y, XStringFormats.TopLeft);
			_Y += Interligne;
		}

		private double Droite
		{
			get { return _Document.Pages[_Document.PageCount - 1].Width.Point - Marge; }
		}

		private void NouvellePage()
		{
			if(_Graphics != null)
				_Graphics.Dispose();
			PdfPage page = _Document.AddPage();
			_Graphics = XGraphics.FromPdfPage(page);
			_Y = Marge;
			// The watermark is drawn before any content, so the text lies over it; alpha 60 keeps
			// it faint.
			if(Filigrane != null)
				_Graphics.DrawString(Filigrane, new XFont("DejaVu Sans", 80, XFontStyleEx.Bold), new XSolidBrush(XColor.FromArgb(60, 200, 0, 0)),
					new XRect(0, 0, page.Width.Point, page.Height.Point), XStringFormats.Center);
		}

		/// <summary>
		/// Prints RefTitle on the left and the bold column titles on the right, then underlines
		/// them. It marks the page as empty so that a page-breaking line right after does not open
		/// another page.
		/// </summary>
		private void EnTetes()
		{
			string[] titles = _Formater.ColumnTitles;
			_Graphics.DrawString(_Formater.RefTitle, _PoliceGras, XBrushes.Black, Marge, _Y, XStringFormats.TopLeft);
			Cellules(titles, _PoliceGras);
			_Y += Interligne;
			_Graphics.DrawLine(XPens.Black, Marge, _Y, Droite, _Y);
			_Y += 4;
			_PageVide = true;
		}

		private void Ligne(PrintableLine Line)
		{
			double x = Marge + Line.Depth * Retrait;
			XFont font = Line.Type == LineType.Detail ? _Police : _PoliceGras;
			// Non-header lines leave room for every column; headers draw no cells and may use the
			// full width.
			double largeur = Droite - x;
			if(Line.Type != LineType.Header)
				foreach(double colonne in _Largeurs)
					largeur -= colonne;

			if(Line.Type == LineType.Header && Line.Depth == 0 && !_PageVide)
				_Y += Interligne / 2;
			if(Line.Type == LineType.GrandTotal)
			{
				_Y += Interligne / 2;
				_Graphics.DrawLine(XPens.Black, Marge, _Y, Droite, _Y);
				_Y += 2;
			}

			_Graphics.DrawString(Tronque(Line.Text, font, largeur - 4), font, XBrushes.Black, x, _Y, XStringFormats.TopLeft);
			if(Line.Type != LineType.Header)
				Cellules(Line.Cells, font);
			_Y += Interligne;
			_PageVide = false;
		}

		// Chaque colonne est aussi large que son titre ou sa plus longue valeur
		private void Largeurs()
		{
			// Titles and values are both measured in bold, so bold total lines fit too.
			_Largeurs = new double[_Formater.ColumnTitles.Length];
			for(int i = 0; i < _Largeurs.Length; i++)
				_Largeurs[i] = _Graphics.MeasureString(_Formater.ColumnTitles[i], _PoliceGras).Width + Espace;
			foreach(PrintableLine line in _Formater.Lines)
				for(int i = 0; i < _Largeurs.Length; i++)
					_Largeurs[i] = Math.Max(_Largeurs[i], _Graphics.MeasureString(line.Cells[i], _PoliceGras).Width + Espace);
		}

		private void Cellules(string[] Cells, XFont Font)
		{
			double droite = Droite;
			// Works from the last column leftward so the rightmost column ends at the margin. With
			// widths 50 and 80, column 1 starts at Droite-80 and column 0 at Droite-130.
			for(int i = Cells.Length - 1; i >= 0; i--)
			{
				_Graphics.DrawString(Cells[i], Font, XBrushes.Black, new XRect(droite - _Largeurs[i], _Y, _Largeurs[i], Interligne), XStringFormats.TopRight);
				droite -= _Largeurs[i];
			}
		}

		private string Tronque(string Text, XFont Font, double Largeur)
		{
			if(_Graphics.MeasureString(Text, Font).Width <= Largeur)
				return Text;
			// Removes one character at a time until the text plus the ellipsis fits. It keeps at
			// least one character even if that still overflows.
			while(Text.Length > 1 && _Graphics.MeasureString(Text + "…", Font).Width > Largeur)
				Text = Text.Substring(0, Text.Length - 1);
			return Text + "…";
		}
	}
}
