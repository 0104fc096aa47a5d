/*
 * Numbers the messages shown to the user, each text held in a Description attribute from
 * System.ComponentModel. The values are long and increase in declaration order, so no two members
 * share a number.
 */
using System.ComponentModel;

namespace LoadResources
{
	// Les messages que les bulles d'erreur (AvForm.VCtrlHotSpot) montrent, par numéro.
	public enum EnumMessages : long
	{
		[Description("Donnée invalide ou manquante.")]
		DonneeInvalide = 0x09000001,
		[Description("Aucune ligne à facturer.")]
		AucuneLigneAFacturer = 0x09000029,
		[Description("Article inexistant.")]
		ArticleInexistant = 0x0900002A,
		[Description("Cette vente demande un client : sa carte ou un règlement sur son compte.")]
		VenteSansClient = 0x09000071,
		[Description("La carte de ce client ne permet pas de facturer.")]
		CarteNonFacturable = 0x0900008B,
		[Description("Émetteur de la facture invalide.")]
		EmetteurFactureInvalide = 0x0900008F,
		[Description("Information manquante ou incohérente.")]
		InformationManquante = 0x0900009A,
		/// <summary>
		/// With no explicit value, this member takes the previous member's value plus one, and the
		/// next member takes the value after that; the run from QuantiteNulle to ValiderConnection
		/// likewise counts up one by one from DebitVide. Inserting a member inside such a run
		/// renumbers every member after it.
		/// </summary>
		[Description("Le libellé est vide.")]
		CHabillementLibelleVide,
		[Description("Ce nom existe déjà.")]
		CMagasinModifNomExist,
		[Description("Le débit n'a aucune ligne.")]
		DebitVide = 0x090000A0,
		[Description("Une ligne du débit a une quantité nulle.")]
		QuantiteNulle,
		[Description("Le débit n'est pas entièrement réglé.")]
		ReglementInsuffisant,
		[Description("Aucun règlement de ce débit ne rend la monnaie.")]
		RenduImpossible,
		[Description("En attente de la nouvelle carte.")]
		AttendreNouvelleCarte,
		[Description("En attente de la carte de fidélité.")]
		AttendreCarteFidelite,
		[Description("En attente de l'autorisation de la carte bancaire.")]
		AttendreCBAutorisation,
		[Description("En attente de la recharge des points.")]
		AttendreRechargePoints,
		[Description("Le vendeur doit être connecté.")]
		ValiderConnection
	}
}
