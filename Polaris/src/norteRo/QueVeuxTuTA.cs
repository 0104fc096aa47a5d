/*
 * Turns the entered text into one search result: a command, a quantity factor, a discount, an
 * automatic payment, an article, a payment mode, a seller or a client. Rechercher trims the text
 * into ChampRecherche, runs Cherche through SGBDM.Action, then reports the result to Gestionnaire.
 * Cherche tries text patterns first, then database lookups in a fixed order, and returns the first
 * hit or null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LienSGBDM;
using RepGestionBase;

namespace norteRo
{
    // La recherche de la caisse, dans le magasin No_Magasin et la taille de la ligne choisie
    public class QueVeuxTuTA : QueVeuxTu
    {
        public long? No_Magasin { get; set; }
        public string SystemeMetrique { get; set; }
        public string Taille { get; set; }
        public List<string> ParamsPlug { get; } = new List<string>();
        public decimal P100 { get; set; }

        // Cherche, hors du fil de l'interface, ce que désigne Recherche, puis le rend à Gestionnaire
        public void Rechercher(Control control, GestionnaireRecherche Gestionnaire, string Recherche)
        {
            ChampRecherche = Recherche.Trim();
            // A nonzero P100 sets Action, and Cherche copies Action onto any article it finds.
            if (P100 != 0)
                Action = TAction.AjoutAvecPrix;
            RetourRecherche retour = null;
            // The second lambda reads the retour written by the first, so it relies on the search
            // running before it; a null result is reported as Inexistant.
            SGBDM.Action(control.FindForm(), c => retour = Cherche(c), t =>
            {
                if (retour != null)
                    Gestionnaire.Trouve(this, retour);
                else
                    Gestionnaire.Inexistant(this);
            });
        }

        /// <summary>
        /// Makes an SQL string literal by quoting the value and doubling inner quotes: O'Neil gives
        /// 'O''Neil'.
        /// </summary>
        static string Texte(string Valeur)
        {
            return "'" + Valeur.Replace("'", "''") + "'";
        }

        public RetourRecherche Cherche(ContexteMetier c)
        {
            string texte = ChampRecherche;
            // Blank input finds nothing, without any query.
            if (texte == "")
                return null;
            // Patterns are tried in this order; #abc:xyz gives Commande abc and Nom xyz.
            Match m = Regex.Match(texte, @"^#(\w+):(.*)$");
            if (m.Success)
                return new RetourCommandeCaisse { Action = TAction.CommandeInterieure, Commande = m.Groups[1].Value, Nom = m.Groups[2].Value };
            // *3 gives a quantity factor of 3; only digits are accepted, with no sign or decimals.
            m = Regex.Match(texte, @"^\*(\d+)$");
            if (m.Success)
                return new RetourMultiplicateur { Action = TAction.ChangeQT, Facteur = decimal.Parse(m.Groups[1].Value) };
            // -12,5% and -12.5% both give a discount of 12.5, because the comma becomes a dot
            // before the invariant-culture parse.
            m = Regex.Match(texte, @"^-(\d+(?:[.,]\d+)?)%$");
            if (m.Success)
                return new RetourMultiplicateur { Action = TAction.ChangeRemise, Facteur = decimal.Parse(m.Groups[1].Value.Replace(',', '.'), CultureInfo.InvariantCulture) };
            m = Regex.Match(texte, @"^(\w+)=(\d+(?:[.,]\d+)?)(%?)$");
            // XY=20 gives Montant 20 and XY=10% gives Pourcentage 10, but only if a reglement has
            // code XY; otherwise the text goes on to the lookups below.
            if (m.Success && c.SqlQueryScalar<long>("SELECT count(*) FROM reglement WHERE code = " + Texte(m.Groups[1].Value)) > 0)
            {
                decimal valeur = decimal.Parse(m.Groups[2].Value.Replace(',', '.'), CultureInfo.InvariantCulture);
                return new RetourRegAuto { Action = TAction.ReglementAutomatique, CodeReglement = m.Groups[1].Value, Montant = m.Groups[3].Value == "" ? valeur : 0, Pourcentage = m.Groups[3].Value == "" ? 0 : valeur };
            }
            // The barcode query keeps the first critcode by no_critcode; its left join leaves
            // Stock null when the store has no such article, and a null No_Magasin searches store
            // 0.
            RetourArticle article = null;
            // Un code barres, puis un code modèle (dans la taille de la ligne choisie)
            c.SQLReader(string.Format(@"SELECT cc.no_critmod, cc.no_libtaille, a.stock, a.quarantaine FROM code co JOIN critcode cc USING(no_code)
                LEFT JOIN article a ON a.no_critmod = cc.no_critmod AND a.no_libtaille IS NOT DISTINCT FROM cc.no_libtaille AND a.no_magasin = {1}
                WHERE co.code = {0} AND co.type = 1 ORDER BY cc.no_critcode LIMIT 1", Texte(texte), No_Magasin ?? 0), data =>
                article = new RetourArticle { No_CritMod = data.DataReader.GetValue(0) as long?, No_LibTaille = data.DataReader.GetValue(1) as long?, Stock = data.DataReader.GetValue(2) as int?, Quarantaine = Convert.ToInt32(data.DataReader.GetValue(3) ?? 0) != 0 });
            // Model codes match case-insensitively; lt is null unless the article's size label
            // equals Taille, so NULLS LAST puts those matches first, then the lowest no_critmod
            // wins.
            if (article == null)
                c.SQLReader(string.Format(@"SELECT cm.no_critmod, lt.no_libtaille FROM modele mo JOIN critmod cm USING(no_modele)
                    LEFT JOIN article a ON a.no_critmod = cm.no_critmod AND a.no_magasin = {1} LEFT JOIN libtaille lt ON lt.no_libtaille = a.no_libtaille AND lt.libelle = {2}
                    WHERE upper(mo.code_modele) = upper({0}) ORDER BY lt.no_libtaille NULLS LAST, cm.no_critmod LIMIT 1", Texte(texte), No_Magasin ?? 0, Texte(Taille ?? "")), data =>
                    article = new RetourArticle { No_CritMod = data.DataReader.GetValue(0) as long?, No_LibTaille = data.DataReader.GetValue(1) as long? });
            if (article != null)
            {
                article.TypeInformation = TypeInformation.Article;
                article.Action = Action;
                article.Code = texte;
                return article;
            }
            // Reached only when no article matched; payment codes come before sellers, cards and
            // members.
            long? no = c.SqlQueryScalar<long?>("SELECT no_reglement FROM reglement WHERE code = " + Texte(texte) + " LIMIT 1");
            if (no != null)
                return new RetourReglement { TypeInformation = TypeInformation.Reglement, No_Reglement = no.Value };
            // A seller must be out of quarantine and belong to this store or to none.
            no = c.SqlQueryScalar<long?>(string.Format("SELECT no_vendeur FROM vendeur WHERE upper(nom) = upper({0}) AND quarantaine = 0 AND (no_magasin = {1} OR no_magasin IS NULL) LIMIT 1", Texte(texte), No_Magasin ?? 0));
            if (no != null)
                return new RetourVendeur { TypeInformation = TypeInformation.Vendeur, No_Vendeur = no.Value };
            // Only 1 to 18 digits reach this unquoted query, a length that always fits in a long.
            if (Regex.IsMatch(texte, @"^\d{1,18}$"))
            {
                no = c.SqlQueryScalar<long?>("SELECT no_carte FROM carte WHERE quarantaine = 0 AND no_carte = " + texte);
                if (no != null)
                    return new RetourClient { TypeInformation = TypeInformation.Client, No_Carte = no };
            }
            // Members with the same name resolve to the lowest no_membre; when nothing matches,
            // the result is null.
            no = c.SqlQueryScalar<long?>("SELECT no_membre FROM membre WHERE upper(nom) = upper(" + Texte(texte) + ") ORDER BY no_membre LIMIT 1");
            if (no != null)
                return new RetourClient { TypeInformation = TypeInformation.Client, No_Membre = no };
            return null;
        }
    }
}
