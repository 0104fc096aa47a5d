/*
 * Gives the product name, a fixed French culture and the resource lookups. Translate hands its
 * text back unchanged, so both StringFormat overloads are plain string.Format calls, and each
 * image request builds a new Bitmap that the caller owns.
 */
using System.Globalization;

namespace LoadResources
{
	public static class LoadPack
	{
		public static string ProductName
		{
			get { return "Polaris"; }
		}

		public static CultureInfo CurrentCulture
		{
			// GetCultureInfo returns a cached, read-only culture.
			get { return CultureInfo.GetCultureInfo("fr-FR"); }
		}

		public static CultureInfo CurrentLangage
		{
			get { return CurrentCulture; }
		}

		// Les images du pack d'icônes : ici des images vides de 16 points
		public static System.Drawing.Image GetImage(string Nom)
		{
			return new System.Drawing.Bitmap(16, 16);
		}

		public static System.Drawing.Image Images(string Nom)
		{
			return GetImage(Nom);
		}

		public static string Translate(this string Texte)
		{
			return Texte;
		}

		public static string StringFormat(string Format, params object[] Args)
		{
			return string.Format(Translate(Format), Args);
		}

		public static string StringFormat(System.IFormatProvider Format, string Texte, params object[] Args)
		{
			return string.Format(Format, Translate(Texte), Args);
		}
	}
}
