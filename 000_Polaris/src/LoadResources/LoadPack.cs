namespace LoadResources
{
	public static class LoadPack
	{
		public static string ProductName
		{
			get { return "Polaris"; }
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
