using System;
using LoadResources;
using RepGestionBase;

namespace ImpressionDirect
{
	// Le bon d'un règlement différé, imprimé sur l'imprimante de tickets
	public static class ImpressionReglementDiffere
	{
		/// <summary>
		/// The port comes from ParamIDirect; until Charge runs it is the default, unset port.
		/// </summary>
		public static void ImprimerRglDiff(ContexteMetier Contexte, string VoucherCode)
		{
			// The date and time are taken at print time, in the short "g" pattern of the current
			// culture.
			ImprimanteFichier.Imprime(ParamIDirect.OptionIDirect.PortTicket, new[]
			{
				LoadPack.Translate("Bon de règlement différé"),
				LoadPack.StringFormat("Code : {0}", VoucherCode),
				DateTime.Now.ToString("g", LoadPack.CurrentCulture)
			});
		}
	}
}
