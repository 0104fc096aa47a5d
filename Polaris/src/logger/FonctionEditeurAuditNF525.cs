/*
 * Audit event kinds, written to auditnf525 by name.
 */
namespace logger
{
	public enum FonctionEditeurAuditNF525
	{
		Maintenance,
		Vente,
		Ticket,
		Duplicata,
		ImprimanteIndisponible
	}
}
