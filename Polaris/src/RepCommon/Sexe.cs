/*
 * Gender category values 0 to 3, each with a display label.
 */
using System.ComponentModel;

namespace RepCommon
{
	// modele.sexe
	public enum Sexe
	{
		[Description("Mixte")] Mixte = 0,
		[Description("Homme")] Homme = 1,
		[Description("Femme")] Femme = 2,
		[Description("Enfant")] Enfant = 3
	}
}
