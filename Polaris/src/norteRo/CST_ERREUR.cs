namespace norteRo
{
    // Les erreurs du contrôle d'un débit (MetierDebit.CheckData), numéros des messages de LoadResources.EnumMessages
    public static class CST_ERREUR
    {
        /// <summary>
        /// Consecutive codes from 0x090000A0. Each one must stay unique and keep the number of its
        /// message.
        /// </summary>
        public const int DEBIT_VIDE = 0x090000A0;
        public const int QUANTITE_NULLE = 0x090000A1;
        public const int REGLEMENT_INSUFFISANT = 0x090000A2;
        public const int RENDU_IMPOSSIBLE = 0x090000A3;
        // Attentes des périphériques de paiement et de fidélité (terminal de carte, carte de fidélité), qui ne sont pas branchés ici
        public const int ATTENDRE_NOUVELLE_CARTE = 0x090000A4;
        public const int ATTENDRE_CARTE_EL_FID = 0x090000A5;
        public const int ATTENDRE_CB_AUTHO = 0x090000A6;
        public const int ATTENDRE_CB_FIDELITE_PLUS_RECHARGE = 0x090000A7;
        public const int VALIDER_CONNECTION = 0x090000A8;
    }
}
