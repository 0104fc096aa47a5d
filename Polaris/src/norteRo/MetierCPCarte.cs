/*
 * Loads a prepaid card (cp_carte) together with the two options of its parameter set (cpparam),
 * and prints a ticket listing the code and balance of several cards. Charge returns null when the
 * card number matches no row, and ImpressionTicketChargements skips such cards.
 */
using System;
using System.Collections.Generic;
using ImpressionDirect;
using LoadResources;
using RepGestionBase;

namespace norteRo
{
    // Une carte prépayée (cp_carte) et ses paramètres (cpparam)
    public class MetierCPCarte
    {
        public class OptionsCP
        {
            public bool ForceBarre { get; set; }
            public bool CodePre { get; set; }
        }

        public class CPParam
        {
            public OptionsCP OptionCP { get; } = new OptionsCP();
        }

        /// <summary>
        /// Set only by Charge; null on an instance built any other way.
        /// </summary>
        long? _NoCPCarte;

        public CPParam MetierCPParam { get; } = new CPParam();
        public string Code { get; private set; }
        public decimal Solde { get; private set; }

        /// <summary>
        /// Builds the card from the single matching row; with no row it returns null.
        /// </summary>
        public static MetierCPCarte Charge(ContexteMetier c, long No_CPCarte)
        {
            MetierCPCarte carte = null;
            c.SQLReader("SELECT c.code, c.solde, p.forcebarre, p.codepre FROM cp_carte c LEFT JOIN cpparam p USING(no_cpparam) WHERE c.no_cp_carte = " + No_CPCarte, data =>
            {
                carte = new MetierCPCarte { _NoCPCarte = No_CPCarte, Code = data.DataReader.GetString(0), Solde = (decimal)data.DataReader.GetValue(1) };
                // A card with no cpparam row gets nulls through the left join, which are read as
                // false.
                carte.MetierCPParam.OptionCP.ForceBarre = data.DataReader.GetValue(2) as bool? ?? false;
                carte.MetierCPParam.OptionCP.CodePre = data.DataReader.GetValue(3) as bool? ?? false;
            });
            return carte;
        }

        public long? GetCPCarteNoCPCarte() { return _NoCPCarte; }

        // Le ticket des chargements des cartes : leur code et leur solde
        public static void ImpressionTicketChargements(ContexteMetier c, long[] Cartes)
        {
            // The title line is always printed, even when no card loads.
            List<string> lignes = new List<string> { LoadPack.Translate("Cartes prépayées") };
            foreach (long no in Cartes)
            {
                MetierCPCarte carte = Charge(c, no);
                // Balances use two decimals with group separators in the current culture.
                if (carte != null)
                    lignes.Add(LoadPack.StringFormat("Carte {0} : solde {1}", carte.Code, carte.Solde.ToString("N2", LoadPack.CurrentCulture)));
            }
            ImprimanteFichier.Imprime(ParamIDirect.OptionIDirect.PortTicket, lignes);
        }
    }
}
