/*
 * Stored values of entcde.flag_type: 0 for supplier orders, 1 for customer orders.
 */
using System.ComponentModel;

namespace RepCommon
{
	// entcde.flag_type
	public enum TypeCde
	{
		[Description("Commande fournisseur")] Fournisseur = 0,
		[Description("Commande client")] Client = 1
	}
}
