using System;
using ralrifen_Referencier.Common;

namespace Referencier.EDI
{
	public static class TagEdi
	{
		// L'identifiant EDI d'une norme ; "" pour une norme non supportée
		public static string Return(NormeEDI Norme)
		{
			// Aucune and values outside the enum both give the empty string.
			return Norme != NormeEDI.Aucune && Enum.IsDefined(typeof(NormeEDI), Norme) ? Norme.ToString() : "";
		}
	}
}
