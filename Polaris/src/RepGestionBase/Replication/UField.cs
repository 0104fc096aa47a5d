namespace RepGestionBase.Replication
{
	// Champ qui, en mise à jour, combine sa valeur à celle de la colonne par Operateur ("+" : l'ajoute) ; en insertion, sa valeur.
	public class UField : Field
	{
		public string Operateur { get; }

		public UField(string Nom, object Valeur, string Operateur, string Format = null) : base(Nom, Valeur)
		{
			this.Operateur = Operateur;
		}

		internal override string Affectation(string SQL)
		{
			// Example: stock with "+" and 3 gives stock = COALESCE(stock, 0) + 3, so a NULL column
			// counts as 0.
			return string.Format("{0} = COALESCE({0}, 0) {1} {2}", Nom, Operateur, SQL);
		}
	}
}
