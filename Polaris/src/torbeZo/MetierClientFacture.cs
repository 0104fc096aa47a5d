namespace torbeZo
{
    /// <summary>
    /// Les mentions du client que reprend sa facture (003)
    /// </summary>
    public partial class MetierClient
    {
        /// <summary>
        /// Missing values give empty strings on the invoice. The raison sociale comes from the
        /// address, not the member.
        /// </summary>
        public string GetMembreNAF() { return (string)_Membre["code_naf"] ?? ""; }
        public string GetMembreSIRET() { return (string)_Membre["siret"] ?? ""; }
        public string GetMembreTVAIntra() { return (string)_Membre["tva_intra"] ?? ""; }
        public string GetMembreRaisonSocial() { return (string)_Adresses["raisonsociale"] ?? ""; }
    }
}
