using System;

namespace LoadResources
{
	// Erreur dont le message est un texte de LoadPack, formaté avec ses arguments
	public class LException : Exception
	{
		/// <summary>
		/// The format text is translated first, then filled with Args by string.Format.
		/// </summary>
		public LException(string Format, params object[] Args) : base(LoadPack.StringFormat(Format, Args))
		{
		}
	}
}
