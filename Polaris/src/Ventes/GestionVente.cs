namespace Ventes
{
    /// <summary>
    /// AfficheDebit derives the phase: any payment gives Reglement even with lines, else lines give
    /// Vente.
    /// </summary>
    public static class GestionVente
    {
        // Attente : débit vide ; Vente : des lignes ; Reglement : des règlements
        public enum PhaseDeVente { Attente, Vente, Reglement }
    }
}
