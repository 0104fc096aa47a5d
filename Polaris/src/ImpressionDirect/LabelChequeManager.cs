/*
 * Prints a cheque on the cheque port as three lines: the amount with two decimals in the current
 * culture, the payee, and the town with the short date.
 */
using LoadResources;
using RepGestionBase;

namespace ImpressionDirect
{
	// Le remplissage d'un chèque par l'imprimante de chèques
	public static class LabelChequeManager
	{
		public static void ImprimerCheque(ContexteMetier Contexte, OptionCheque Option)
		{
			ImprimanteFichier.Imprime(ParamIDirect.OptionIDirect.PortCheque, new[]
			{
				LoadPack.StringFormat("Montant : {0}", Option.Montant.ToString("N2", LoadPack.CurrentCulture)),
				LoadPack.StringFormat("À l'ordre de : {0}", Option.OrdreCheque),
				LoadPack.StringFormat("À {0}, le {1}", Option.Ville, Option.Date.ToString("d", LoadPack.CurrentCulture))
			});
		}
	}
}
