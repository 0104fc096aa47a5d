using norteRo.Metier.Mouvement;
using TemplateObjet;

namespace RepGestionBase.Utilitaire
{
	// Les arguments des tâches planifiées d'édition.
	public static class TacheCron
	{
		// Impression des factures pas encore imprimées des destinataires voulus (d'un émetteur, magasin ou société, si donné),
		// envoyées à EmailAddress, et à chaque client dont le mail est connu si SendToCustomers.
		public class EditFactureArgs : SerializableXml<EditFactureArgs>
		{
			public MetierFacture.TypeRecepteurFacture[] WantedTypes = new MetierFacture.TypeRecepteurFacture[0];
			public bool SendToCustomers;
			public string MessageToCustomers = "";
			/// <summary>
			/// An empty value leaves the invoices unrestricted to any magasin or société, which the
			/// class comment calls "if given".
			/// </summary>
			public string NoMagasinE = "";
			public string NoSocieteE = "";
			// Le message du résultat (CronDesigner.LocalControls.UMessageModeleConf)
			public string EmailAddress = "";
			public string EmailSubject = "";
		}
	}
}
