/*
 * Moves client data between the membre, familleclient, adresses, pays and cachemembre tables and
 * API-facing client objects, and writes incoming client data back through MetierClient.
 * FreepryClientId turns a number, external references under a prefix, or a mail address into a
 * member number. FreepryClientMinimal uses that number to load or create a MetierClient. Its
 * UpdateMetierClient copies the supplied fields, saves, then attaches external references and
 * merges members that share them. Virtual hooks let FreepryClientUpdateable choose the store by
 * code and overwrite memo, phones, events, mailing lists and the address. FreepryClient is filled
 * through AutoSql attributes into hidden columns that PostFill turns into events and phones, and
 * the loyalty card classes summarize a MetierCarteClient or add points to it.
 */
using LoadResources;
using RepCommon;
using RepMetier;
using TemplateObjet.API;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using WebServiceCore.SQL;
using WebServiceCore;
using RepCommon.Tables;
using TemplateObjet.SystemCaches;
using RepGestionSQL.AutoSql;
using RepGestionSQL.Ecritures;
using RepGestionBase;
using RepGestionSQL.Rgpd;

namespace torbeZo
{
    /// <summary>
    /// Classe de base regroupant les nécessités de la notion de client.
    /// </summary>
    public partial class MetierClient : CMetier
    {


        /// <summary>
        /// Structure représentant une identification client
        /// </summary>
        [Description("Structure représentant une identification client")]
        public class FreepryClientId : IAutoSql
        {
 

            /// <summary>
            /// Numéro de client
            /// </summary>
            [AutoSqlAttribute("{membre}.no_membre", L: "Numéro interne du client (code client, en lecture seule uniquement)", PK = true)]
            public long? No;
            /// <summary>
            /// Adresse mail
            /// </summary>
            [AutoSqlAttribute("{membre}.mail", L: "Adresse mail du client")]
            public string Mail;
            /// <summary>
            /// Liste de références externes
            /// </summary>
            [AutoSqlAttribute("(SELECT ARRAY_ACCUM(cle) FROM cachemembre WHERE no_membre = {membre}.no_membre AND prefix = '@@prefixKey')", L: "Vos références")]
            public string[] RefsExt;

            /// <summary>
            /// Retourne vrai si aucun des champs d'identification n'est renseigné
            /// </summary>
            /// <returns></returns>
            public bool IsEmpty()
            {
                // A mail made only of spaces counts as absent, so an id with Mail = "  " and no
                // other field is empty; GetOrCreateMetierClient then throws and GetClient returns
                // null.
                return No == null && (Mail == null || Mail.Trim() == "") && (RefsExt == null || RefsExt.Length == 0);
            }

            /// <summary>
            /// Récupère le numéro interne à partir du No, ou des RefsExt
            /// </summary>
            /// <param name="ctx"></param>
            /// <param name="prefixKey"></param>
            /// <returns></returns>
            public long? GetNoMembre(ContexteMetier ctx, string prefixKey)
            {
                // Resolution order is No, then external references, then mail. An explicit No is
                // decisive: it is only checked for existence in membre, and if that row is missing
                // the method returns null without trying the references or the mail.
                if (No != null)
                {
                    // The loop returns on its first row, so it acts as a first-or-default over the
                    // query result.
                    foreach (long no_membre in ctx.SqlQueryList<long>(string.Format("SELECT no_membre FROM membre WHERE no_membre = {0}", this.No)))
                        return no_membre;
                    return null;
                }
                if (this.RefsExt != null && RefsExt.Length > 0)
                {
                    // Keys are matched only within the given prefix; when several members hold any
                    // of the keys, ORDER BY makes the lowest no_membre win. If no key matches,
                    // control falls through to the mail lookup below.
                    foreach (long no_membre in ctx.SqlQueryList<long>(string.Format("SELECT no_membre FROM cachemembre WHERE prefix = '{0}' AND cle IN ({1}) ORDER BY no_membre ASC", FormatString.SqlEscape(prefixKey), RepCommon.StringSQL.GenerationINCote(RefsExt))))
                        return no_membre;
                }
                // The mail must match the stored value exactly after SQL escaping; when several
                // members share the address, the lowest number is returned.
                if (Mail != null && Mail.Trim() != "")
                    foreach (long no_membre in ctx.SqlQueryList<long>(string.Format("SELECT no_membre FROM membre WHERE mail = '{0}' ORDER BY no_membre ASC", FormatString.SqlEscape(Mail))))
                        return no_membre;
                return null;
            }

            /// <summary>
            /// Builds the text used in the "non trouvé" errors from the fields that are set. For
            /// example, No = 42 with RefsExt {"A","B"} gives "No #42; ExtRefs A/B", and an empty id
            /// gives an empty string.
            /// </summary>
            public override string ToString()
            {
                List<string> l = new List<string>();
                if(No.HasValue)
                    l.Add($"No #{No.Value}");
                if(RefsExt != null && RefsExt.Length > 0)
                    l.Add($"ExtRefs {string.Join("/", RefsExt)}");
                if (Mail != null && Mail.Trim() != "")
                    l.Add(Mail);
                return string.Join("; ", l);
            }




        }

        [Description("Client")]
        public partial class FreepryClient : FreepryClientBase, IAutoSqlFillExt
        {
            /// <summary>
            /// These underscore fields receive raw membre and familleclient columns through AutoSql
            /// and are not serialized. PostFill turns the date and phone columns into Evenements,
            /// Mobile and Telephone.
            /// </summary>
            [NonSerialized]
            [AutoSqlAttribute("{familleclient}.no_magasin")]
            public int _NoMagasin;
            [NonSerialized]
            [AutoSqlAttribute("{membre}.flag")]
            public int _Flag;
            /// <summary>
            /// NULLIF turns a stored 0 into SQL NULL for the day, month and year columns of the
            /// three events; PostFill treats a part as set only when it is above 0.
            /// </summary>
            [NonSerialized]
            [AutoSqlAttribute("NULLIF({membre}.jj1, 0)")]
            public int _JJ1;
            [NonSerialized]
            [AutoSqlAttribute("NULLIF({membre}.mm1, 0)")]
            public int _MM1;
            [NonSerialized]
            [AutoSqlAttribute("NULLIF({membre}.aa1, 0)")]
            public int _AA1;
            [NonSerialized]
            [AutoSqlAttribute("NULLIF({membre}.jj2, 0)")]
            public int _JJ2;
            [NonSerialized]
            [AutoSqlAttribute("NULLIF({membre}.mm2, 0)")]
            public int _MM2;
            [NonSerialized]
            [AutoSqlAttribute("NULLIF({membre}.aa2, 0)")]
            public int _AA2;
            [NonSerialized]
            [AutoSqlAttribute("NULLIF({membre}.jj3, 0)")]
            public int _JJ3;
            [NonSerialized]
            [AutoSqlAttribute("NULLIF({membre}.mm3, 0)")]
            public int _MM3;
            [NonSerialized]
            [AutoSqlAttribute("NULLIF({membre}.aa3, 0)")]
            public int _AA3;
            /// <summary>
            /// Empty stored numbers become NULL here, and PostFill builds a Telephone only when the
            /// field is non-null.
            /// </summary>
            [NonSerialized]
            [AutoSqlAttribute("NULLIF({membre}.tel1, '')")]
            public string _Tel1;
            [NonSerialized]
            [AutoSqlAttribute("NULLIF({membre}.tel2, '')")]
            public string _Tel2;
            /// <summary>
            /// Date de la dernière modification de ce client
            /// </summary>
            [AutoSqlAttribute("GREATEST({membre}.t_lastmaj, {familleclient}.t_lastmaj)", L: "Date de la dernière modification de ce client")]
            public DateTime DerniereModification;
            /// <summary>
            /// Vrai si le client a été placé en quarantaine
            /// </summary>
            [AutoSqlAttribute("GREATEST({membre}.quarantaine, {familleclient}.quarantaine)", L: "Vrai si le client n'est plus utilisé et sera supprimé à terme")]
            public bool Quarantaine;

            /// <summary>
            /// Runs after the AutoSql fill (IAutoSqlFillExt) to rebuild composite objects from the
            /// hidden columns. It writes into Evenements, which FreepryClientBase initializes, and
            /// pairs jj1/mm1/aa1 with anniversaire, the second triple with event1 and the third
            /// with event2.
            /// </summary>
            public void PostFill()
            {
                // An event is created when any of its three parts is positive. A birthday stored
                // as day 14, month 3 and year 0 still gives DateEvenement(14, 3, 0), while all
                // three at 0 gives null.
                this.Evenements.anniversaire = _JJ1 > 0 || _MM1 > 0 || _AA1 > 0 ? new DateEvenement(_JJ1, _MM1, _AA1) : null;
                this.Evenements.event1 = _JJ2 > 0 || _MM2 > 0 || _AA2 > 0 ? new DateEvenement(_JJ2, _MM2, _AA2) : null;
                this.Evenements.event2 = _JJ3 > 0 || _MM3 > 0 || _AA3 > 0 ? new DateEvenement(_JJ3, _MM3, _AA3) : null;
                if (_Tel1 != null)
                {
                    // Column tel1 holds the mobile and tel2 the landline, the same pairing
                    // UpdateMetierClient uses with SetMembreTel1 and SetMembreTel2.
                    this.Mobile = new Telephone(_Tel1);
                    var n = this.Mobile.Numero; // On y accède pour que le numéro soit parsé immédiatement
                }
                if (_Tel2 != null)
                {
                    this.Telephone = new Telephone(_Tel2);
                    var n = this.Telephone.Numero; // On y accède pour que le numéro soit parsé immédiatement
                }
            }


    

            /// <summary>
            /// Charge un client depuis la base de données
            /// </summary>
            /// <param name="ctx">Contexte d'accès aux données</param>
            /// <param name="cfg">Configuration d'accès Freepry (magasins...)</param>
            /// <param name="no_membre">Numéro de membre</param>
            /// <param name="includeBons">Inclus la liste des bons en cours</param>
            /// <returns></returns>
            public static FreepryClient Load(ContexteMetier ctx, FreepryConfig cfg, long no_membre, bool includeBons = true)
            {
                // Reuses the filtered, paged Load overload with a one-number filter, a page of
                // one, TI = false and sort on No; the bons are included unless includeBons is
                // false.
                var ret = Load(ctx, cfg, new FreepryFiltreClient() { Nos = new[] { no_membre } }, new PagerConfig() { TI = false, Sort = "No", Nb = 1 }, includeBons);
                // A number with no matching client yields an empty page, so the result is null
                // rather than an exception.
                return ret.Items.Count > 0 ? ret.Items[0] : null;
            }
        }



        /// <summary>
        /// Permet de spécifier un client, soit par son No interne, soit par ses références externes ou l'adresse mail.
        /// </summary>
        public class FreepryClientMinimal : FreepryClientId
        {
            [AutoSqlAttribute("{membre}.ident", L:"Titre de civilité")]
            public string Ident;
            [AutoSqlAttribute("{membre}.nom", L:"Nom de famille")]
            public string Nom;
            [AutoSqlAttribute("{membre}.prenom", L:"Prénom")]
            public string Prenom;

            /// <summary>
            /// Numéro de Téléphone fixe du client
            /// </summary>
            [Description("Numéro de Téléphone fixe du client")]
            public Telephone Telephone;
            /// <summary>
            /// Numéro de téléphone mobile du client
            /// </summary>
            [Description("Numéro de téléphone mobile du client")]
            public Telephone Mobile;

            /// <summary>
            /// Adresse principale du client
            /// </summary>
            [Description("Adresse principale du client")]
            public FreepryAdresse Adresse;

            /// <summary>
            /// Callback avant mise à jour du client
            /// </summary>
            protected virtual void OnBeforeUpdateMetierClient(ContexteMetier ctx, MetierClient client, ref long noMagasin)
            {
            }
            /// <summary>
            /// Callback après mise à jour du client
            /// </summary>
            protected virtual void OnUpdateMetierClient(ContexteMetier ctx, MetierClient client, long noMagasin)
            {
            }


            /// <summary>
            /// Récupère le client correspondant à cet objet. Si l'identification n'en retourne aucun, une erreur est renvoyée
            /// </summary>
            /// <param name="ctx"></param>
            /// <param name="cfg"></param>
            /// <param name="noMagasin">Numéro magasin à mettre dans le client lors de sa création</param>
            public MetierClient GetOrCreateMetierClient(ContexteMetier ctx, FreepryConfig cfg, long? noMagasin = null)
            {
                // An empty id throws LException, and so does an explicit No that does not exist.
                // An unmatched id also throws when cfg.ImportClients is off. A matched id loads
                // the client and updates it only when cfg.ModifyClients is on. An unmatched id
                // without No creates and fills a new client when import is allowed.
                MetierClient ret = null;
                if (!IsEmpty())
                {
                    var no = GetNoMembre(ctx, cfg.Prefix);
                    if (no != null)
                    {
                        ret = MetierClient.LoadFromClient(ctx, no.Value);
                        // If the loaded client is still in creation state, no stored client backs
                        // that number, so it is reported as not found instead of being silently
                        // created.
                        if (ret.IsCreation())
                            throw new LException("Client {0} non trouvé", this);
                        // With ModifyClients off, an existing client is returned unchanged and the
                        // incoming fields are ignored.
                        if (cfg.ModifyClients)
                            UpdateMetierClient(ctx, ret, cfg, noMagasin);
                    }
                    else if (this.No != null)
                        throw new LException("Client {0} non trouvé", this);
                    else if (cfg.ImportClients)
                    {
                        // UpdateMetierClient fills and saves the new client, and it requires a
                        // non-blank name and a default country at creation.
                        ret = MetierClient.CreateClient(ctx);
                        this.UpdateMetierClient(ctx, ret, cfg, noMagasin);
                    }
                    else throw new LException("Client {0} non trouvé", this);
                }
                else throw new LException("Client {0} non trouvé", this);
                // The priority is set on the returned object in every successful path, including
                // when the client was only loaded and not updated.
                ret.RepPriorities = RepCommon.Constantes.RepPriorities.NormalPRO;
                return ret;
            }

            /// <summary>
            /// Lookup-only counterpart of GetOrCreateMetierClient: it returns null for an empty or
            /// unresolved id and never creates or updates. It throws only when the resolved number
            /// loads as a creation.
            /// </summary>
            public MetierClient GetClient(ContexteMetier ctx, FreepryConfig cfg, long? noMagasin = null)
            {
                MetierClient ret = null;
                if (!IsEmpty())
                {
                    var no = GetNoMembre(ctx, cfg.Prefix);
                    if (no != null)
                    {
                        ret = MetierClient.LoadFromClient(ctx, no.Value);
                        if (ret.IsCreation())
                            throw new LException("Client {0} non trouvé", this);
                    }
                    else
                        return null;

                }
                return ret;
            }

            /// <summary>
            /// Fonction principale de mise à jour d'un client.
            /// </summary>
            /// <param name="ctx"></param>
            /// <param name="client"></param>
            /// <param name="cfg"></param>
            /// <param name="noMagasinCreation">Magasin correspond au client s'il est créé</param>
            public void UpdateMetierClient(ContexteMetier ctx, MetierClient client, FreepryConfig cfg, long? noMagasinCreation = null)
            {
                // The explicit store number takes precedence over cfg.NoMagasin, and
                // OnBeforeUpdateMetierClient may replace it through ref before it is used. That
                // hook runs before the null check below, so it can receive a null client.
                long noMagasin = noMagasinCreation ?? cfg.NoMagasin;
                OnBeforeUpdateMetierClient(ctx, client, ref noMagasin);
                if (client == null)
                    client = MetierClient.CreateClient(ctx);
                // Store, default card type and country are set only for a new client; existing
                // clients keep them unless a hook or the address block changes them. A missing
                // default country aborts creation with an exception.
                if (client.IsCreation())
                {
                    client.SetFamilleClientNoMagasin(noMagasin);
                    // CarteDefaut holds the card type number as text; an empty string means no
                    // default card.
                    if (ctx.UserParams.LocalComportement.OptionClient.CarteDefaut != "")
                        client.SetNoTypeCarte(Convert.ToInt64(ctx.UserParams.LocalComportement.OptionClient.CarteDefaut));
                    if (ctx.UserParams.LocalComportement.PaysDefaut == null || ctx.UserParams.LocalComportement.PaysDefaut == "")
                        throw new Exception("aucun pays par défaut n'a été défini");
                    client.SetAdressesNoPays(Convert.ToInt64(ctx.UserParams.LocalComportement.PaysDefaut));
                }                


                client.ForceInsertionImport = false;
                // Only fields that are non-null in the request are written, so null leaves the
                // stored value unchanged while an empty string clears it.
                if (Mail != null)
                    client.SetMembreMail(Mail);
                if (Ident != null)
                    client.SetMembreIdent(Ident);
                if (Prenom != null)
                    client.SetMembrePrenom(Prenom);
                if (Nom != null)
                    client.SetMembreNom(Nom);
                if (Telephone != null)
                {
                    client.SetMembreTel2(Telephone.Numero);
                }
                if (Mobile != null)
                {

                    client.SetMembreTel1(Mobile.Numero);
                }
                if (Adresse != null)
                {
                    if (Adresse.Adresse1 != null || Adresse.Adresse2 != null || Adresse.Adresse3 != null)
                    {
                        if (Adresse.Adresse1 == null)
                            Adresse.Adresse1 = "";
                        if (Adresse.Adresse2 == null)
                            Adresse.Adresse2 = "";
                        if (Adresse.Adresse3 == null)
                            Adresse.Adresse3 = "";
                        client.SetAdressesAdresse1(Adresse.Adresse1);
                        client.SetAdressesAdresse2(Adresse.Adresse2);
                        client.SetAdressesAdresse3(Adresse.Adresse3);
                    }
                    if (Adresse.CodePostal != null)
                        client.SetAdressesCodePostal(Adresse.CodePostal);
                    if (Adresse.Ville != null)
                        client.SetAdressesVille(Adresse.Ville);
                    if (Adresse.CodePays != null)
                    {
                        // Supporte les codes ISO alpha 2 et alpha 3 plus les codes ISO numériques (pour bases de données anciennes)
                        var pays = ctx.UserParams.SystemCache.Pays.GetByISO3166a2(Adresse.CodePays);
                        if (pays == null)
                            pays = ctx.UserParams.SystemCache.Pays.GetByISO3166a3(Adresse.CodePays);
                        // Convert.ToInt16 throws for a non-numeric code such as "FR", and the
                        // empty catch turns that into no match. "FRA" fails the alpha-2 lookup and
                        // matches alpha-3. A code unknown in all three forms leaves the country
                        // unchanged instead of failing.
                        try
                        {
                            if (pays == null)
                                pays = ctx.UserParams.SystemCache.Pays.GetByISO3166n1(Convert.ToInt16(Adresse.CodePays));
                        }
                        catch { }
                        if (pays != null)
                            client.SetAdressesNoPays(pays.No);
                    }
                    if (Adresse.Memo != null)
                        client.SetAdressesMemo(Adresse.Memo);
                    if (Adresse.RaisonSociale != null)
                        client.SetAdressesRaisonSociale(Adresse.RaisonSociale);
                }

                // This check runs after the fields are copied, so a new client needs a non-blank
                // Nom from this request; a missing first name is stored as an empty string.
                if (client.IsCreation())
                {
                    if (client.GetMembreNom() == null || client.GetMembreNom().Trim() == "") throw new Exception("Impossible de créer le client : vous n'avez pas précisé le nom du client !");
                    if (client.GetMembrePrenom() == null) client.SetMembrePrenom("");                  
                }

                // The after-update hook runs before the save, so its changes are persisted by the
                // same Sauvegarde call.
                OnUpdateMetierClient(ctx, client, noMagasin);
                client.RepPriorities = RepCommon.Constantes.RepPriorities.NormalPRO;
                // Saving comes before the external references are handled; the duplicate search
                // below compares against the saved client's GetMembreNoMembre.
                client.Sauvegarde(ctx, true);

                if (RefsExt != null && RefsExt.Length != 0)
                {
                    // Assignation des références externes (s'il y a du boulot par rapport à ce qui est dans la base de données)
                    var set = new HashSet<string>(client.ObtenirClesExterieures(ctx, cfg.Prefix));
                    // Only keys not already stored under cfg.Prefix are added, and adding each one
                    // to the set also skips repeats inside RefsExt. Keys already on the client are
                    // never removed here.
                    foreach (var item in RefsExt)
                        if (!set.Contains(item))
                        {
                            client.AjoutCleExterieure(ctx, cfg.Prefix, item);
                            set.Add(item);
                        }
                    if (set.Count > 0)
                    {
                        // Recherche de doublons
                        var l = ctx.SqlQueryListInt64($"SELECT DISTINCT no_membre FROM cachemembre WHERE prefix = '{FormatString.SqlEscape(cfg.Prefix)}' AND cle IN ({RepCommon.StringSQL.GenerationINCote(set)}) ORDER BY no_membre ASC");
                        // Every other member holding one of these keys under the prefix is merged
                        // into this client. For example, if this client is member 10 and member 7
                        // also owns key "A", the query returns 7 and 10 and FusionUnClient(ctx,
                        // 10, 7) is called.
                        if (l.Count > 1)
                            foreach (var no in l)
                                if (no != client.GetMembreNoMembre())
                                    FusionUnClient(ctx, client.GetMembreNoMembre().Value, no);
                    }
                }
            }
        }

        /// <summary>
        /// Update variant whose hooks set the store by code, memo, mailing lists and events, and
        /// rewrite the whole address, on top of the base field copy in UpdateMetierClient.
        /// </summary>
        public class FreepryClientUpdateable : FreepryClientBase
        {
            /// <summary>
            /// Turns CodeMagasin into a store number before creation defaults are applied, so a new
            /// client is placed in that store. A result of 0 is rejected as an unknown code.
            /// </summary>
            protected override void OnBeforeUpdateMetierClient(ContexteMetier ctx, MetierClient client, ref long noMagasin)
            {
                if (CodeMagasin != null)
                {
                    noMagasin = ctx.SqlQueryScalar<long>(string.Format("SELECT no_magasin FROM magasin WHERE code_magasin = {0}", CodeMagasin.Value));
                    if (noMagasin == 0)
                        throw new LException("Code magasin {0} inconnu", CodeMagasin);
                }
            }

            /// <summary>
            /// Runs after UpdateMetierClient has copied the base fields, so its values win. When
            /// CodeMagasin is set, the store is changed even for existing clients, unlike the
            /// creation-only assignment in the base method.
            /// </summary>
            protected override void OnUpdateMetierClient(ContexteMetier ctx, MetierClient client, long noMagasin)
            {
                client.RepPriorities = RepCommon.Constantes.RepPriorities.NormalPRO;
                if (CodeMagasin != null)
                    client.SetFamilleClientNoMagasin(noMagasin);
                if(Memo != null)
                    client.SetMembreMemo(Memo);
                if (Mobile != null)
                {
                    // Phones are written here only when Numero is non-null, whereas the base
                    // method passes Numero through whenever the Telephone object exists.
                    if (Mobile.Numero != null)
                        client.SetMembreTel1(Mobile.Numero);
                }
                // Both lists start empty, and the null checks still cover a caller that sets them
                // to null; additions are applied before removals.
                if(AjouterAListeDiffusions != null)
                    foreach (var no in AjouterAListeDiffusions)
                        client.AddListDiffusion(no);
                if (RetirerDeListeDiffusions != null)
                    foreach (var no in RetirerDeListeDiffusions)
                        client.RemoveListDiffustion(no);
                if (Telephone != null)
                {
                    if (Telephone.Numero != null)
                        client.SetMembreTel2(Telephone.Numero);
                }
                // Each date part is written only when present, so an anniversary with Jour and
                // Mois but no Annee leaves the stored year as it was. Values are narrowed to short
                // for the jj/mm/aa setters.
                if (Evenements != null) {
                    if (Evenements.anniversaire != null) {
                        var date = Evenements.anniversaire;
                        if (date.Annee != null)
                            client.SetMembreAA1((short)date.Annee.Value);
                        if (date.Mois != null)
                            client.SetMembreMM1((short)date.Mois.Value);
                        if (date.Jour != null)
                            client.SetMembreJJ1((short)date.Jour.Value);
                    }
                    if (Evenements.event1 != null) {
                        var date = Evenements.event1;
                        if (date.Annee != null)
                            client.SetMembreAA2((short)date.Annee.Value);
                        if (date.Mois != null)
                            client.SetMembreMM2((short)date.Mois.Value);
                        if (date.Jour != null)
                            client.SetMembreJJ2((short)date.Jour.Value);
                    }
                    if (Evenements.event2 != null) {
                        var date = Evenements.event2;
                        if (date.Annee != null)
                            client.SetMembreAA3((short)date.Annee.Value);
                        if (date.Mois != null)
                            client.SetMembreMM3((short)date.Mois.Value);
                        if (date.Jour != null)
                            client.SetMembreJJ3((short)date.Jour.Value);
                    }
                }


                // Unlike the base method, every address field is overwritten, with null becoming
                // "", so a partial Adresse clears the fields it omits.
                if (Adresse != null) {
                    FreepryAdresse adr = Adresse;
                    client.SetAdressesRaisonSociale(adr.RaisonSociale ?? "");
                    client.SetAdressesAdresse1(adr.Adresse1 ?? "");
                    client.SetAdressesAdresse2(adr.Adresse2 ?? "");
                    client.SetAdressesAdresse3(adr.Adresse3 ?? "");
                    client.SetAdressesCodePostal(adr.CodePostal ?? "");
                    client.SetAdressesVille(adr.Ville ?? "");
                    // A missing country defaults to "fra", and that value is written back into the
                    // request's Adresse.
                    if(Adresse.CodePays == null)
                        adr.CodePays = "fra";
                    var codePays = FormatString.SqlEscape(adr.CodePays);
                    // The code may be a country name, an alpha-2 code or an alpha-3 code. The
                    // ORDER BY puts an alpha-3 match first, then alpha-2, and the scalar takes the
                    // first row. No match gives 0, which raises an error, whereas the base method
                    // ignores unknown countries.
                    var no_pays = ctx.SqlQueryScalar<long>($"SELECT no_pays FROM pays WHERE pays = '{codePays}' OR iso_3166a2 = '{codePays}' OR iso_3166a3 = '{codePays}' ORDER BY iso_3166a3 = '{codePays}' DESC, iso_3166a2 = '{codePays}' DESC");
                    if (no_pays == 0)
                        throw new LException("Pays {0} inconnu", adr.CodePays);
                    client.SetAdressesNoPays(no_pays);
                }
            }

            [Description("Listes de diffusions auxsquelles il faut ajouter le client")]
            public List<long> AjouterAListeDiffusions = new List<long>();
            [Description("Listes de diffusions desquelles retirer le client")]
            public List<long> RetirerDeListeDiffusions = new List<long>();
        }

        /// <summary>
        /// AutoSql projection of an adresses row joined to membre and pays. CodePays is read as the
        /// alpha-3 code, one of the forms UpdateMetierClient accepts back.
        /// </summary>
        public class FreepryAdresse : RepGestionSQL.Rgpd.Rgpd, IAutoSql
        {
            [NonSerialized]
            [AutoSqlAttribute("{membre}.no_membre")]
            public long NoMembre;
            /// <summary>
            /// The address number is mapped to a string field and, like NoMembre, is not
            /// serialized.
            /// </summary>
            [NonSerialized]
            [AutoSqlAttribute("{adresses}.no_adresses", L: "Numéro interne de l'adresse")]
            public string No;
            [AutoSqlAttribute("{adresses}.libelle", L: "Nom de l'adresse")]
            public string Nom;
            [AutoSqlAttribute("{adresses}.raisonsociale", L: "Destinataire / Entreprise")]
            public string RaisonSociale;
            [AutoSqlAttribute("{adresses}.adresse1", L: "Adresse, ligne 1")]
            public string Adresse1;
            [AutoSqlAttribute("{adresses}.adresse2", L: "Adresse, ligne 2")]
            public string Adresse2;
            [AutoSqlAttribute("{adresses}.adresse3", L: "Adresse, ligne 3")]
            public string Adresse3;
            [AutoSqlAttribute("{adresses}.code_postal", L: "Code postal")]
            public string CodePostal;
            [AutoSqlAttribute("{adresses}.ville", L: "Ville")]
            public string Ville;
            [AutoSqlAttribute("{pays}.iso_3166a3", L: "Code international du pays")]
            public string CodePays;
            [AutoSqlAttribute("{adresses}.memo", L: "Mémo sur l'adresse")]
            public string Memo;

        }

        /// <summary>
        /// Défini les informations d'une carte de fidélité
        /// </summary>
        public class FreepryCarteFidelite
        {
            [Description("Code de la carte")]
            public string CodeCarte;
            [Description("Date de validité de la carte")]
            public DateTime? DateValide;
            [Description("la carte de fidélité est en cours de validité")]
            public bool EstValide;
            [Description("Points sur la carte")]
            public int NbPoints;
            [Description("Nombre d'articles achetés avec cette carte depuis la dernière affectation d'un bonus")]
            public int NbArticles;
            [Description("Montant des ventes réalisées avec cette carte depuis la dernière affectation d'un bonus")]
            public decimal MontantVentes;
            [Description("Nombre de passages effectués en présentant avec cette carte depuis la dernière affectation d'un bonus")]
            public int NbPassages;
            [Description("Date du dernier passage en caisse")]
            public DateTime? DatePassage;

            /// <summary>
            /// Flattens a MetierCarteClient into an API summary; EstValide comes from the caller
            /// rather than from the card.
            /// </summary>
            public static FreepryCarteFidelite CreateFrom(MetierCarteClient metierCarte, bool isValid = true)
            {
                FreepryCarteFidelite carte = new FreepryCarteFidelite();
                var codes = metierCarte.GetCodes();
                // With several codes, the card is shown by the code that sorts first under
                // string.CompareTo, for example "B12" before "C01". The card must have at least
                // one code, because codes[0] is read unconditionally.
                if (codes.Count > 1)
                    codes.Sort((a, b) => a.Code.CompareTo(b.Code));
                carte.CodeCarte = codes[0].Code;
                carte.DateValide = metierCarte.GetMetaCarteDateValidite();
                carte.EstValide = isValid;
                // Remaining floating points are evaluated at the current time, DateTime.Now.
                carte.NbPoints = metierCarte.GetMetaCartePointFlottantRestant(DateTime.Now);
                carte.MontantVentes = metierCarte.GetMetaCarteVente();
                carte.NbArticles = metierCarte.GetMetaCarteNArticle();
                carte.NbPassages = metierCarte.GetMetaCarteNPassage();
                carte.DatePassage = metierCarte.GetCarteClientDatePassage();
                return carte;

            }
        }

        public class FreepryCarteFideliteModification
        {
            [Description("Date d'acquisition des points si vous désirez générer des points flottants. Laissez vide pour des points normaux.")]
            public DateTime? DatePoints;

            [Description("Nombre de points à ajouter sur la carte")]
            public int NbPoints;

            /// <summary>
            /// Adds NbPoints to the card, dated by DatePoints when one is given; it returns true
            /// whenever AddPoints returns normally.
            /// </summary>
            public bool Update(ContexteMetier ctx, MetierCarteClient metierCarte)
            {
                metierCarte.AddPoints(ctx, NbPoints, DatePoints);
                return true;
            }

        }

        /// <summary>
        /// Evènements concernant un client
        /// </summary>
        [Description("Evènements concernant un client")]
        public class FreepryClientEvents
        {
            /// <summary>
            /// Anniversaire
            /// </summary>
            [Description("Anniversaire du client")]
            public DateEvenement anniversaire;
            /// <summary>
            /// Evènement 1
            /// </summary>
            [Description("Evènement Polaris 1 du client, la signification est laissée à l'appréciation de l'exploitant")]
            public DateEvenement event1;
            /// <summary>
            /// Evènement 2
            /// </summary>
            [Description("Evènement Polaris 2 du client, la signification est laissée à l'appréciation de l'exploitant")]
            public DateEvenement event2;
        }


        /// <summary>
        /// Client, partie commune à la mise à jour et à la lecture
        /// </summary>
        public class FreepryClientBase : FreepryClientMinimal
        {
            [AutoSqlAttribute("{membre}.memo", L:"Mémo")]
            public string Memo;
            /// <summary>
            /// This is the store code, not the internal store number; FreepryClientUpdateable
            /// resolves it to no_magasin.
            /// </summary>
            [AutoSqlAttribute("{magasin}.code_magasin", L:"Code du magasin auquel ce client est attaché")]
            public int? CodeMagasin;
            /// <summary>
            /// Evenements
            /// </summary>
            [Description("Evenements")]
            public FreepryClientEvents Evenements = new FreepryClientEvents();
        }
    }
}
