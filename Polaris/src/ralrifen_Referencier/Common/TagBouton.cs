using System;

namespace ralrifen_Referencier.Common
{
	public static class TagBouton
	{
		// Le bouton d'une option : celui de même nom
		public static TBouton Return(OptionImportion Option)
		{
			// Enum.Parse throws ArgumentException for an option with no same-named TBouton:
			// LigneDebut, ChampNiveau1, Separateur.
			return (TBouton)Enum.Parse(typeof(TBouton), Option.ToString());
		}
	}
}
