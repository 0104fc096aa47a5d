/*
 * Edits a client through the CMetier table framework: the membre row, with carte and
 * listediffusionmembre child tables, sits under its familleclient and adresses rows. Setters and
 * the list and card methods change the loaded tables. Fusion and new external keys are sent to the
 * replicator as instructions instead. LoadFromClient or CreateClient gives the instance that the
 * other members work on.
 */
using System.Collections.Generic;
using System.Linq;
using RepCommon;
using RepCommon.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;

namespace torbeZo
{
    /// <summary>
    /// Le client : le membre, sa famille (son magasin), son adresse ; ses cartes et ses listes de diffusion.
    /// </summary>
    public partial class MetierClient : CMetier
    {
        /// <summary>
        /// Adds carte and listediffusionmembre as child tables of membre, and forces the
        /// quarantaine column to TypeRW.R.
        /// </summary>
        private class Ref_Membre : TRefTable
        {
            public Ref_Membre()
                : base("membre")
            {
                EvConstruction += delegate (object sender, EventArgsConstruction e)
                {
                    new TClassTables(e.Parent, new TRefTable("carte"));
                    new TClassTables(e.Parent, new TRefTable("listediffusionmembre"));
                    e.Parent.Comportement.Force(TypeRW.R, "quarantaine");
                };
            }
        }

        private TClassTable _Membre;
        private TClassTable _FamilleClient;
        private TClassTable _Adresses;

        /// <summary>
        /// Import : insérer le client même s'il semble exister
        /// </summary>
        public bool ForceInsertionImport { get; set; }

        /// <summary>
        /// Adresses is built on Parent, familleclient under adresses, and membre under
        /// familleclient; the returned array lists them from membre outward.
        /// </summary>
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Adresses = new TClassTable(Parent, new TRefTable("adresses"), ContexteCMetier);
            _FamilleClient = new TClassTable(_Adresses, new TRefTable("familleclient"), ContexteCMetier);
            _Membre = new TClassTable(_FamilleClient, new Ref_Membre(), ContexteCMetier);
            return new TClassTable[] { _Membre, _FamilleClient, _Adresses };
        }

        // Pas de contrôle : UpdateMetierClient exige le nom à la création
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            return new List<int>();
        }

        /// <summary>
        /// Charge le client de numéro no_membre
        /// </summary>
        public static MetierClient LoadFromClient(ContexteMetier ctx, long no_membre)
        {
            MetierClient client = new MetierClient();
            // no_membre is a long, so the condition holds only a number.
            client.Load(ctx, new ChampWhere("membre", string.Format("membre.no_membre = {0}", no_membre)));
            return client;
        }

        /// <summary>
        /// Un client nouveau, écrit à sa sauvegarde
        /// </summary>
        public static MetierClient CreateClient(ContexteMetier ctx)
        {
            return new MetierClient();
        }

        /// <summary>
        /// Fusionne le client noFusionne dans noGarde : ses références externes, ses cartes et ses listes de diffusion passent
        /// à noGarde, puis il est mis en quarantaine ; en une transaction.
        /// </summary>
        public static void FusionUnClient(ContexteMetier ctx, long noGarde, long noFusionne)
        {
            // All changes go into one Instructions batch, which is sent in a single replicator
            // call.
            Instructions instructions = new Instructions();
            // For each of the three tables, every row of noFusionne moves to noGarde; fusing 12
            // into 7 rewrites no_membre 12 as 7.
            foreach (string table in new[] { "cachemembre", "carte", "listediffusionmembre" })
                instructions.Add(new InstructionUpdateWithCondition(table, new[] { new Field("no_membre", noGarde) }, "no_membre = {0}", new[] { new Field("no_membre", noFusionne) }));
            // The fused membre is put in quarantine rather than deleted, after its dependent rows
            // have been moved.
            instructions.Add(new InsUpdateMagic("membre", new Field("quarantaine", 1), noFusionne));
            ctx.SendToReplicateur(instructions, RepPriorities.NormalPRO, JobTypes.Procedure);
        }

        /// <summary>
        /// Les références externes du client sous ce préfixe
        /// </summary>
        public List<string> ObtenirClesExterieures(ContexteMetier ctx, string prefix)
        {
            // Keys come back in no_cachemembre order; the prefix is escaped with
            // FormatString.SqlEscape and then quoted.
            return ctx.SqlQueryList<string>(string.Format("SELECT cle FROM cachemembre WHERE no_membre = {0} AND prefix = '{1}' ORDER BY no_cachemembre", GetMembreNoMembre(), FormatString.SqlEscape(prefix)));
        }

        /// <summary>
        /// Ajoute une référence externe au client (enregistré)
        /// </summary>
        public void AjoutCleExterieure(ContexteMetier ctx, string prefix, string cle)
        {
            ctx.SendToReplicateur(new InstructionInsert("cachemembre", new[] { new Field("no_membre", GetMembreNoMembre()), new Field("prefix", prefix), new Field("cle", cle) }), RepPriorities, JobTypes.Procedure);
        }

        public void AddListDiffusion(long no)
        {
            TClassTables listes = _Membre.GetTables("listediffusionmembre");
            // Adds a link only when none has this no_listediffusion, so repeated calls leave a
            // single row.
            if (!listes.Any(l => (long?)l["no_listediffusion"] == no))
                listes.AddNewClassTable()["no_listediffusion"] = no;
        }

        public void RemoveListDiffustion(long no)
        {
            // Deletes every link with this number, so duplicates are all removed; an absent number
            // changes nothing.
            foreach (TClassTable liste in _Membre.GetTables("listediffusionmembre"))
                if ((long?)liste["no_listediffusion"] == no)
                    liste.Delete();
        }

        /// <summary>
        /// Le type de la carte du client (une carte lui est créée s'il n'en a pas)
        /// </summary>
        public void SetNoTypeCarte(long no)
        {
            // Only the first card gets the type; date_emit is set only on a newly created card, so
            // existing cards keep theirs.
            TClassTables cartes = _Membre.GetTables("carte");
            TClassTable carte = cartes.FirstOrDefault();
            if (carte == null)
            {
                carte = cartes.AddNewClassTable();
                carte["date_emit"] = System.DateTime.Today;
            }
            carte["no_typecarte"] = no;
        }

        /// <summary>
        /// Getters cast the column values without defaults, so a null column gives null.
        /// </summary>
        public long? GetMembreNoMembre() { return (long?)_Membre["no_membre"]; }
        public string GetMembreNom() { return (string)_Membre["nom"]; }
        public string GetMembrePrenom() { return (string)_Membre["prenom"]; }

        public void SetMembreMail(string Mail) { _Membre["mail"] = Mail; }
        public void SetMembreIdent(string Ident) { _Membre["ident"] = Ident; }
        public void SetMembrePrenom(string Prenom) { _Membre["prenom"] = Prenom; }
        public void SetMembreNom(string Nom) { _Membre["nom"] = Nom; }
        public void SetMembreMemo(string Memo) { _Membre["memo"] = Memo; }
        public void SetMembreTel1(string Tel) { _Membre["tel1"] = Tel; }
        public void SetMembreTel2(string Tel) { _Membre["tel2"] = Tel; }
        /// <summary>
        /// The jj, mm and aa columns form three numbered groups, each part set separately as a
        /// short.
        /// </summary>
        public void SetMembreJJ1(short Valeur) { _Membre["jj1"] = Valeur; }
        public void SetMembreMM1(short Valeur) { _Membre["mm1"] = Valeur; }
        public void SetMembreAA1(short Valeur) { _Membre["aa1"] = Valeur; }
        public void SetMembreJJ2(short Valeur) { _Membre["jj2"] = Valeur; }
        public void SetMembreMM2(short Valeur) { _Membre["mm2"] = Valeur; }
        public void SetMembreAA2(short Valeur) { _Membre["aa2"] = Valeur; }
        public void SetMembreJJ3(short Valeur) { _Membre["jj3"] = Valeur; }
        public void SetMembreMM3(short Valeur) { _Membre["mm3"] = Valeur; }
        public void SetMembreAA3(short Valeur) { _Membre["aa3"] = Valeur; }

        /// <summary>
        /// The store is set on the client's familleclient row, not on membre.
        /// </summary>
        public void SetFamilleClientNoMagasin(long No) { _FamilleClient["no_magasin"] = No; }

        /// <summary>
        /// Address setters write the adresses row, which sits above familleclient in NewClass.
        /// </summary>
        public void SetAdressesNoPays(long No) { _Adresses["no_pays"] = No; }
        public void SetAdressesRaisonSociale(string Valeur) { _Adresses["raisonsociale"] = Valeur; }
        public void SetAdressesAdresse1(string Valeur) { _Adresses["adresse1"] = Valeur; }
        public void SetAdressesAdresse2(string Valeur) { _Adresses["adresse2"] = Valeur; }
        public void SetAdressesAdresse3(string Valeur) { _Adresses["adresse3"] = Valeur; }
        public void SetAdressesCodePostal(string Valeur) { _Adresses["code_postal"] = Valeur; }
        public void SetAdressesVille(string Valeur) { _Adresses["ville"] = Valeur; }
        public void SetAdressesMemo(string Valeur) { _Adresses["memo"] = Valeur; }
    }
}
