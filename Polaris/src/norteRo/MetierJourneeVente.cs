/*
 * Opens the current day's sale session for the logged-in user's store. Ouvre finds the store from
 * the user table and loads its display details. It then finds or creates that store's entvte row
 * for today, and only after that loads the print and sale settings. The getters only return the
 * values stored at that point. The date is taken once when the object is built, so an object kept
 * past midnight still points at the day it was opened.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ImpressionDirect;
using logger;
using RepGestionBase;
using RepGestionBase.Replication;

namespace norteRo
{
    // La journée de vente du magasin de l'utilisateur (entvte du jour, créée à la première ouverture) et ce que la caisse en lit
    public class MetierJourneeVente
    {
        /// <summary>
        /// Null only until Ouvre fills it, because Ouvre throws rather than return an object whose
        /// store is unknown.
        /// </summary>
        long? _NoMagasin;
        long _NoEntVte;
        DateTime _DateVte = DateTime.Today;
        string _Ville = "", _NomMagasin = "", _OrdreCheque = "", _Symbole = "€";

        public static MetierJourneeVente Ouvre(ContexteMetier c)
        {
            MetierJourneeVente journee = new MetierJourneeVente();
            journee._NoMagasin = c.SqlQueryScalar<long?>("SELECT no_magasin FROM utilisateur WHERE login = current_user");
            if (journee._NoMagasin == null)
                throw new Exception(LoadResources.LoadPack.Translate("L'utilisateur n'a pas de magasin : la caisse ne peut pas s'ouvrir."));
            c.SQLReader("SELECT m.nom, m.ville, s.ordrecheque, mo.symbole FROM magasin m LEFT JOIN societe s USING(no_societe) LEFT JOIN monnaies mo USING(no_monnaies) WHERE m.no_magasin = " + journee._NoMagasin, data =>
            {
                journee._NomMagasin = data.DataReader.GetString(0) ?? "";
                journee._Ville = data.DataReader.GetString(1) ?? "";
                // A company with no cheque payee falls back to the store name read on the line
                // above, so these two reads must stay in this order.
                journee._OrdreCheque = data.DataReader.GetString(2) ?? journee._NomMagasin;
                journee._Symbole = data.DataReader.GetString(3) ?? "€";
            });
            // The date is formatted with the invariant culture so the SQL literal is yyyy-MM-dd
            // whatever the machine's culture is.
            string date = journee._DateVte.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            // If several rows exist for the store and day, the lowest number wins, so every
            // opening reuses the same row.
            journee._NoEntVte = c.SqlQueryScalar<long>(string.Format("SELECT no_entvte FROM entvte WHERE no_magasin = {0} AND date_vte = '{1}' ORDER BY no_entvte LIMIT 1", journee._NoMagasin, date));
            // A result of 0 is treated as no row for today. A row is inserted through an
            // Operation, and the same query then reads back its number.
            if (journee._NoEntVte == 0)
            {
                Operation operation = new Operation();
                operation.Instructions.Add(new InstructionInsert("entvte", new[] { new Field("no_magasin", journee._NoMagasin), new Field("date_vte", journee._DateVte) }));
                operation.TraitementOperation(c.ProgressTraitment, null, c.Pool.GetConnection());
                journee._NoEntVte = c.SqlQueryScalar<long>(string.Format("SELECT no_entvte FROM entvte WHERE no_magasin = {0} AND date_vte = '{1}' ORDER BY no_entvte LIMIT 1", journee._NoMagasin, date));
            }
            // If anything above throws, these settings stay unloaded.
            ParamIDirect.Charge(c);
            Ventes.ParamVente.Charge(c);
            return journee;
        }

        public long? GetEntVteNoMagasin() { return _NoMagasin; }
        public long GetEntVteNoEntVte() { return _NoEntVte; }
        public DateTime GetEntVteDateVte() { return _DateVte; }
        public string GetVilleMagasin() { return _Ville; }
        public string GetNomMagasin() { return _NomMagasin; }
        public string GetOrdreCheque() { return _OrdreCheque; }
        public string GetSymboleMonnaire() { return _Symbole; }
        // Les paramètres des greffons de recherche de la caisse : aucun greffon ici
        public List<string> ReturnParamPlug() { return new List<string>(); }
        public ULog GetUMsgLogEntVte() { return ULog.AppLog; }

        public bool GetVendeurEstConnecte()
        {
            // Opens and disposes its own connection. It returns true as soon as one seller of this
            // store is marked connected and has quarantaine equal to 0.
            using (var connexion = Polaris.Utilisateur.Courant.Connexion())
                return new ContexteMetier(connexion).SqlQueryScalar<long>("SELECT count(*) FROM vendeur WHERE connecte AND quarantaine = 0 AND no_magasin = " + _NoMagasin) > 0;
        }

        public NumberFormatInfo GetNumberFormatInfo(string Monnaie)
        {
            // The format is cloned so that setting the symbol does not change the shared culture.
            // A null Monnaie falls back to the store's symbol.
            NumberFormatInfo format = (NumberFormatInfo)LoadResources.LoadPack.CurrentCulture.NumberFormat.Clone();
            format.CurrencySymbol = Monnaie ?? _Symbole;
            return format;
        }

        // Le numéro du prochain débit de la journée
        public long ProchainNoDebit(ContexteMetier c)
        {
            // Lines with a non-null attente are left out. An empty day gives 0 + 1, so the first
            // debit is 1, and if debits 1 to 4 exist the result is 5.
            return c.SqlQueryScalar<long>("SELECT COALESCE(max(n_debit), 0) + 1 FROM ligvte WHERE attente IS NULL AND no_entvte = " + _NoEntVte);
        }
    }
}
