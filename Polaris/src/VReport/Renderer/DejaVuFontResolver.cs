using System.IO;
using PdfSharp.Fonts;

namespace VReport.Renderer
{
	// PDFsharp ne trouve pas seul les polices hors de Windows : DejaVu Sans, du paquet fonts-dejavu-core
	public class DejaVuFontResolver : IFontResolver
	{
		private const string Dossier = "/usr/share/fonts/truetype/dejavu";
		private static readonly object _Mutex = new object();

		/// <summary>
		/// Installs only when no resolver is set yet. The lock keeps concurrent renders from racing
		/// on the global setting.
		/// </summary>
		public static void Install()
		{
			lock(_Mutex)
			{
				if(GlobalFontSettings.FontResolver == null)
					GlobalFontSettings.FontResolver = new DejaVuFontResolver();
			}
		}

		public FontResolverInfo ResolveTypeface(string FamilyName, bool Bold, bool Italic)
		{
			// Any family resolves to DejaVu, and italic is ignored.
			return new FontResolverInfo(Bold ? "DejaVuSans-Bold" : "DejaVuSans");
		}

		public byte[] GetFont(string FaceName)
		{
			return File.ReadAllBytes(Path.Combine(Dossier, FaceName + ".ttf"));
		}
	}
}
