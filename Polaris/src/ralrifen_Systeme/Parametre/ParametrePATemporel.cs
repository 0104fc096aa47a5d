namespace ralrifen_Systeme.Parametre
{
	// Options du recalcul du prix d'achat temporel (MetierPATemporel)
	public class ParametrePATemporel
	{
		// Modifier aussi les lignes antérieures à la fin d'exercice
		public bool modifFinExercice;
		// Reboucler tant que les transferts reçus changent
		public bool reclaculTransfertFull;
		// Casse et bris sortis au prix moyen (sinon valorisés comme des réceptions)
		public bool recalculRF;
	}
}
