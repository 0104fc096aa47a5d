/*
 * Column separators, each with a Description label: semicolon, comma or tab.
 */
using System.ComponentModel;

namespace ralrifen_Referencier.Common
{
	public enum TSeparateur
	{
		[Description("Point-virgule")]
		PointVirgule,
		[Description("Virgule")]
		Virgule,
		[Description("Tabulation")]
		Tabulation
	}
}
