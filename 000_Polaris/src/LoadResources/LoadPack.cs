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
			get { return CultureInfo.GetCultureInfo("fr-FR"); }
		}

		public static string Translate(string Texte)
		{
			return Texte;
		}

		public static string StringFormat(string Format, params object[] Args)
		{
			return string.Format(Translate(Format), Args);
		}
	}
}
