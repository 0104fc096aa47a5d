/*
 * Configures browse-grid column headers from a FormatHeaderType value. For a BrowseColumnHeader it
 * builds the SQL select text (ChampSQL) from optional aliases. For any BColumnHeader it sets the
 * casing, formatting procedure, caption, tooltip and visibility. Columns the user can configure
 * get a PDisplay* handler, which runs once at once and is then added to Column.Comportement, so
 * the current user's LocalComportement settings are applied again whenever that event is raised.
 * ModeleCriteres also creates four hidden level columns by calling ForceFormat recursively. All
 * members are static and read shared settings from Parametre.
 */
using ParamsControl = TemplateObjet.ParamsControl;
using System;
using Browse;
using RepCommon;
using Listes;
using TemplateObjet;
using LoadResources;

namespace Browse
{
    /// <summary>
    /// Holds no instance state; every member reads the current user's parameters through Parametre,
    /// so results depend on who is logged in when a method runs.
    /// </summary>
    public class AutoFormat
    {
        /// <summary>
        /// The class has no fields, so the constructor has nothing to set up; callers use the
        /// static members.
        /// </summary>
        public AutoFormat() { }
        /// <summary>
        /// The alias array is used in one of two ways. Usually alias[0] is a table alias: a name
        /// starting with '_' means the row already carries prefixed column names, and any other
        /// name means a lookup table whose plain column (libelle, nom...) is selected. A few cases
        /// take full column expressions instead. Cases that index alias[1..5] without a length
        /// check need that many entries, or indexing throws IndexOutOfRangeException.
        /// </summary>
        public static void ForceFormat(BColumnHeader Column, FormatHeaderType HType, params string[] alias) /* customisation de l'affichage pour le général */
        {
            // _ColSql stays null for headers that are not BrowseColumnHeader; every SQL step below
            // is then skipped, but the display settings are still applied.
            BrowseColumnHeader _ColSql = null;
            if (Column is BrowseColumnHeader)
                _ColSql = Column as BrowseColumnHeader;
            // Each case sets or appends ChampSQL first, then the casing (FormatChamp), the
            // per-cell formatter (procStyle), the caption and visibility; any property a case does
            // not touch keeps its earlier value.
            switch (HType) /* on custom l'affichage */
            {
                case FormatHeaderType.Categorie1:
                    // Length checks come before alias[0][0], so an empty array or empty string
                    // never indexes a character. Example: "c" gives "c.libelle", "_c" gives
                    // "_c.categorie1", and no alias gives "categorie1".
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 && alias[0][0] != '_' ? alias[0].Trim() + ".libelle" : alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".categorie1" : "categorie1";
                    // The caption comes from the user-defined category label, not from a
                    // translated constant.
                    Column.Text = Parametre.CurrentUser.Params.LocalComportement.Categorie1;
                    // The immediate call applies the user's visibility setting now; the
                    // subscription on the next line re-applies it each time Comportement fires.
                    // Calling ForceFormat twice on one column adds the handler twice.
                    PDisplayCategorie1(Column, new EventArgs());
                    Column.Comportement += PDisplayCategorie1;
                    break;
                // Same alias rule, caption source and visibility wiring as Categorie1, using the
                // second category's setting and column name.
                case FormatHeaderType.Categorie2:
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 && alias[0][0] != '_' ? alias[0].Trim() + ".libelle" : alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".categorie2" : "categorie2";
                    Column.Text = Parametre.CurrentUser.Params.LocalComportement.Categorie2;
                    PDisplayCategorie2(Column, new EventArgs());
                    Column.Comportement += PDisplayCategorie2;
                    break;
                // Same pattern as Categorie1 for the third category.
                case FormatHeaderType.Categorie3:
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 && alias[0][0] != '_' ? alias[0].Trim() + ".libelle" : alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".categorie3" : "categorie3";
                    Column.Text = Parametre.CurrentUser.Params.LocalComportement.Categorie3;
                    PDisplayCategorie3(Column, new EventArgs());
                    Column.Comportement += PDisplayCategorie3;
                    break;
                // Same pattern as Categorie1 for the fourth category.
                case FormatHeaderType.Categorie4:
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 && alias[0][0] != '_' ? alias[0].Trim() + ".libelle" : alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".categorie4" : "categorie4";
                    Column.Text = Parametre.CurrentUser.Params.LocalComportement.Categorie4;
                    PDisplayCategorie4(Column, new EventArgs());
                    Column.Comportement += PDisplayCategorie4;
                    break;
                case FormatHeaderType.Code_Ent:
                    // A '_' prefix makes no difference here; any non-empty alias is only prefixed,
                    // e.g. "e" gives "e.code_ent".
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".code_ent" : "code_ent";
                    Column.FormatChamp = ColumnCasing.String;
                    Column.procStyle = ProcedureFormatage.PCode;
                    break;

                case FormatHeaderType.Taille:
                        // Selects two columns, order and then label, so the PTaille formatter
                        // receives both. Example: "_t" gives "_t.ordre, _t.Taille", "t" gives
                        // "t.ordre, t.libelle", and no alias gives "ordre, libelle".
                        if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias[0][0] == '_' ? alias[0].Trim() + ".ordre, " + alias[0].Trim() + ".Taille" : alias[0].Trim() + ".ordre, " + alias[0].Trim() + ".libelle" : "ordre, libelle";
                    Column.FormatChamp = ColumnCasing.Numeric;
                    Column.procStyle = ProcedureFormatage.PTaille;
                    break;

                case FormatHeaderType.Code_Ligne:
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".code_ligne" : "code_ligne";
                    Column.FormatChamp = ColumnCasing.String;
                    Column.procStyle = ProcedureFormatage.PCode;
                    break;

                case FormatHeaderType.Code_CommandeInternet:
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".no_si_entcdecli" : "no_si_entcdecli";
                    Column.FormatChamp = ColumnCasing.String;
                    Column.procStyle = ProcedureFormatage.PCode;
                    break;

                case FormatHeaderType.ModeleCritmod:
                    // Passes six aliases straight to ChampModele with no length check, so this
                    // case needs at least six entries.
                    if (_ColSql != null) _ColSql.ChampSQL = ProcedureFormatage.ChampModele(alias[0], alias[1], alias[2], alias[3], alias[4], alias[5]);
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PModele;
                    break;
                
                case FormatHeaderType.CodeFacture:
                    // Unlike most cases, the casing and formatter are set only inside this block,
                    // so a plain BColumnHeader keeps its previous FormatChamp and procStyle.
                    if (_ColSql != null)
                    {
                        // alias[0] is not trimmed here. Example: "f" gives "f.codefsoc, f.annee,
                        // f.codefacture", the three parts read by the CodeFacture formatter.
                        _ColSql.ChampSQL = alias[0] + ".codefsoc, " + alias[0] + ".annee, " + alias[0] + ".codefacture";
                        Column.FormatChamp = ColumnCasing.Default;
                        Column.procStyle = ProcedureFormatage.CodeFacture;
                    }
                    break;

                case FormatHeaderType.Critere:
                    // Same alias rule as the categories, with crit_libelle as the prefixed name.
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 && alias[0][0] != '_' ? alias[0].Trim() + ".libelle" : alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".crit_libelle" : "crit_libelle";
                    // The visibility handler only toggles NonVisible, so the translated caption
                    // set two lines below stays in place.
                    PDisplayCritere(Column, new EventArgs());
                    Column.Comportement += PDisplayCritere;
                    Column.FormatChamp = ColumnCasing.Integer;
                    Column.Text = LoadPack.Translate("Libellés critères");
                    break;

                case FormatHeaderType.EtatCdeInternet:
                    // Needs a non-null alias[0]; no fallback exists for a missing alias.
                    if (_ColSql != null) _ColSql.ChampSQL = alias[0].Trim() + ".etat";
                    Column.FormatChamp = ColumnCasing.Default;
                    // Adds a line break only when the tooltip already has text, so existing lines
                    // and new lines stay separated. No entries are added after it in this case.
                    Column.InfoToolTip += Column.InfoToolTip.Length > 0 ? "\n" : "";
                    break;

                case FormatHeaderType.Famille:
                    // Both alias forms give the same text. Example: "f" gives "f.code_rf,
                    // f.libelle", and no alias gives "code_rf, libelle".
                    if (_ColSql != null) _ColSql.ChampSQL = (alias.Length > 0 && alias[0].Length > 0 ? alias[0][0] == '_' ? alias[0].Trim() + ".code_rf, " + alias[0].Trim() + ".libelle" : alias[0].Trim() + ".code_rf, " + alias[0].Trim() + ".libelle" : "code_rf, libelle");
                    Column.Text = LoadPack.Translate("Familles");
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PFamille;
                    break;

                case FormatHeaderType.LibelleReglement:
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".libelle" : "libelle";
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PLibReglement;
                    break;

                case FormatHeaderType.LibelleCourtReglement:
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".libellecourt" : "libellecourt";
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PLibReglement;
                    break;

                case FormatHeaderType.Magasin:
                    // ChampSqlMagasin receives the whole alias array. The Numeric casing set here
                    // is replaced by the switch just below.
                    if (_ColSql != null) { _ColSql.ChampSQL = ProcedureFormatage.ChampSqlMagasin(alias); Column.FormatChamp = ColumnCasing.Numeric; }
                    // The user's store display mode picks the casing: the five listed text-based
                    // modes use Magasin casing, and any other value falls back to Numeric.
                    switch ((Formats.TypeMagasin)Parametre.CurrentUser.Params.LocalComportement.TypeMagasin)
                    {
                        case Formats.TypeMagasin.Code:
                        case Formats.TypeMagasin.Nom:
                        case Formats.TypeMagasin.Code_et_nom:
                        case Formats.TypeMagasin.Nom_et_libellecourt:
                        case Formats.TypeMagasin.LibelleCourt:
                            Column.FormatChamp = ColumnCasing.Magasin;
                            break;
                        default:
                            Column.FormatChamp = ColumnCasing.Numeric;
                            break;
                    }
                    // The formatter is set for every column, whether or not it is a
                    // BrowseColumnHeader.
                    Column.procStyle = ProcedureFormatage.PMagasin;
                    Column.Text = LoadPack.Translate("Magasins");
                    // Outside design mode the column is hidden when the licence allows fewer than
                    // two stores (for example 1), since a single store adds nothing to the grid.
                    // In design mode the column is left visible so it can still be set up.
                    if (!Parametre.Params.DesignMode && LienSGBDM.SGBDM.Replicateur.CurrentLicence.Magasins < 2)
                        Column.NonVisible = true;
                    break;

                case FormatHeaderType.Membre:
                    // ChampSqlMembre receives the whole alias array, as in the Magasin case.
                    if (_ColSql != null) _ColSql.ChampSQL = ProcedureFormatage.ChampSqlMembre(alias);
                    // Only the nom and prenom_nom modes change the casing; any other member
                    // display mode keeps the column's existing FormatChamp.
                    switch ((TypeMembre)Parametre.CurrentUser.Params.LocalComportement.TypeMembre)
                    {
                        case TypeMembre.nom:
                        case TypeMembre.prenom_nom:
                            Column.FormatChamp = ColumnCasing.Default;
                            break;
                    }
                    Column.procStyle = ProcedureFormatage.PMembre;
                    break;

                case FormatHeaderType.Modele:
                    // Same alias rule as the categories: "m" gives "m.libelle", "_m" gives
                    // "_m.mod_libelle", and no alias gives "mod_libelle".
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 && alias[0][0] != '_' ? alias[0].Trim() + ".libelle" : alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".mod_libelle" : "mod_libelle";
                    // Visibility follows the user's ULibModeles setting now and on every later
                    // Comportement event.
                    PDisplayModele(Column, new EventArgs());
                    Column.Comportement += PDisplayModele;
                    Column.FormatChamp = ColumnCasing.Integer;
                    Column.Text = LoadPack.Translate("Libellés modèles");
                    break;

                case FormatHeaderType.Grille_tailles:
                    // Needs alias[0]; the label always comes from that table's libelle column.
                    if (_ColSql != null) _ColSql.ChampSQL = alias[0].Trim() + ".libelle";
                    Column.FormatChamp = ColumnCasing.Integer;
                    Column.Text = LoadPack.Translate("Libellés des grilles de tailles");
                    break;

                case FormatHeaderType.Code_Rf:
                    // One alias "r" gives "r.coderef". Two aliases "r","s" give "r.coderef,
                    // s.coderef". "_r","_s" give "_r.coderef, _s.ccoderef". No alias gives
                    // "code_ref". The two-alias forms read alias[1] without a length check.
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias.Length == 1 ? alias[0].Trim() + ".coderef" : alias[0][0] != '_' ? alias[0].Trim() + ".coderef, " + alias[1].Trim() + ".coderef" : alias[0].Trim() + ".coderef, " + alias[1].Trim() + ".ccoderef" : "code_ref";
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.Text = LoadPack.Translate("Code de référence");
                    Column.procStyle = ProcedureFormatage.PCodeRef;
                    // The width of 90 is stored before Cacher hides the column, so the value is
                    // set for when it is shown again.
                    Column.Width = 90;
                    Column.Cacher();
                    break;

                case FormatHeaderType.Code_Modele:
                    // Both alias forms give the same text; only an empty or missing alias falls
                    // back to the bare code_modele.
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias[0][0] != '_' ? alias[0].Trim() + ".code_modele" : alias[0].Trim() + ".code_modele" : "code_modele";
                    Column.FormatChamp = ColumnCasing.Uppercase;
                    Column.Text = LoadPack.Translate("Modèles");
                    break;

                case FormatHeaderType.ModeleCriteres:
                    // "_m" gives "_m.code_modele, _m.niveau1, ... _m.niveau4". A lookup alias
                    // needs five entries, model then four level tables: "m","n1","n2","n3","n4"
                    // gives "m.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle".
                    // Aliases are not trimmed in this case.
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias[0][0] == '_' ? string.Format("{0}.code_modele, {0}.niveau1, {0}.niveau2, {0}.niveau3, {0}.niveau4", alias[0]) : string.Format("{0}.code_modele, {1}.libelle, {2}.libelle, {3}.libelle, {4}.libelle", alias[0], alias[1], alias[2], alias[3], alias[4]) : "code_modele, niveau1, niveau2, niveau3, niveau4";
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PCritere;
                    Column.Text = LoadPack.Translate("Modèles et critères");
                    // The four level columns can only be created when the header already belongs
                    // to a ListView and builds SQL.
                    if (Column.ListView != null && _ColSql != null)
                    {
                        // One extra header per criterion level. They are stored in ContextData so
                        // code that holds the parent column can reach them.
                        BrowseColumnHeader b1 = new BrowseColumnHeader(), b2 = new BrowseColumnHeader(), b3 = new BrowseColumnHeader(), b4 = new BrowseColumnHeader();
                        Column.ContextData = new BrowseColumnHeader[] { b1, b2, b3, b4 };
                        // The level columns are added to the list view before they are formatted,
                        // so each one is attached when its own ForceFormat call runs.
                        Column.ListView.Columns.Add(b1);
                        Column.ListView.Columns.Add(b2);
                        Column.ListView.Columns.Add(b3);
                        Column.ListView.Columns.Add(b4);
                        // This block reads alias[0] directly, so it needs at least one entry. An
                        // empty or '_' alias is passed down unchanged ("_m" makes level 1 select
                        // "_m.niveau1"). Otherwise level n gets its own table alias alias[n], so
                        // "n1" makes it select "n1.libelle".
                        AutoFormat.ForceFormat(b1, FormatHeaderType.Niveau1, alias[0].Length == 0 || alias[0][0] == '_' ? alias[0] : alias[1]);
                        AutoFormat.ForceFormat(b2, FormatHeaderType.Niveau2, alias[0].Length == 0 || alias[0][0] == '_' ? alias[0] : alias[2]);
                        AutoFormat.ForceFormat(b3, FormatHeaderType.Niveau3, alias[0].Length == 0 || alias[0][0] == '_' ? alias[0] : alias[3]);
                        AutoFormat.ForceFormat(b4, FormatHeaderType.Niveau4, alias[0].Length == 0 || alias[0][0] == '_' ? alias[0] : alias[4]);
                        // The levels sit right after the parent. Example: parent PosIndex 3 gives
                        // levels 4, 5, 6 and 7.
                        b1.PosIndex = Column.PosIndex + 1;
                        b2.PosIndex = Column.PosIndex + 2;
                        b3.PosIndex = Column.PosIndex + 3;
                        b4.PosIndex = Column.PosIndex + 4;
                        // Level columns get a narrow width of 40 and start hidden; the parent
                        // shows the combined value through PCritere.
                        b1.Width = b2.Width = b3.Width = b4.Width = 40;
                        b1.Cacher(); b2.Cacher(); b3.Cacher(); b4.Cacher();
                        // Builds a five-entry array, parent first. The parent's entry is
                        // PosIndex+1 when shown and 0 when hidden. Each level's entry is
                        // PosIndex+1 when hidden and 0 when shown. The +1 keeps position 0
                        // distinct from the 0 marker. Example: parent at 3 shown and all levels
                        // hidden gives {4, 5, 6, 7, 8}.
                        Column.EvContextAffichage += (object sender, Listes.ContextEventArgs e) =>
                        {
                            e.ContextAffichage = new int[]{
                                Column.IsCacher() ?  0 :Column.PosIndex + 1 ,
                                b1.IsCacher()    ?  b1.PosIndex + 1 : 0,
                                b2.IsCacher()    ?  b2.PosIndex + 1 : 0,
                                b3.IsCacher()    ?  b3.PosIndex + 1 : 0,
                                b4.IsCacher()    ?  b4.PosIndex + 1 : 0 };
                        };
                    }
                    break;

                case FormatHeaderType.Criteres:
                    // Needs four aliases, one per criterion table, joined with commas and no
                    // spaces: "a","b","c","d" gives "a.libelle,b.libelle,c.libelle,d.libelle".
                    if (_ColSql != null) _ColSql.ChampSQL = alias[0].Trim() + ".libelle," + alias[1].Trim() + ".libelle," + alias[2].Trim() + ".libelle," + alias[3].Trim() + ".libelle";
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PCritere;
                    Column.Text = LoadPack.Translate("Critères");
                    break;

                case FormatHeaderType.SymboleMonnaies:
                    if (_ColSql != null)
                    {
                        // Appends to the existing ChampSQL instead of replacing it, so the column
                        // must already hold its price expression. Example: "prix" with alias "m"
                        // becomes "prix, m.symbole", and with no alias it becomes "prix, symbole".
                        if (alias.Length == 0 || alias[0].Length == 0) _ColSql.ChampSQL += ", symbole";
                        else if (alias[0][0] == '_') _ColSql.ChampSQL += string.Format(", {0}.symbole", alias[0].Trim());
                        else _ColSql.ChampSQL += string.Format(", {0}.symbole", alias[0].Trim());
                    }
                    Column.FormatChamp = ColumnCasing.Prix;
                    Column.procStyle = ProcedureFormatage.PPrix;
                    break;

                case FormatHeaderType.MoyPonderee:
                        // Here the aliases are full column expressions, not table aliases:
                        // alias[0] is the value and alias[1] the weight, with NULLs counted as 0.
                        // Example: "l.prix","l.qte" gives
                        // SDIV(SUM(COALESCE(l.qte,0)*COALESCE(l.prix,0)),SUM(COALESCE(l.qte,0))),
                        // the summed weighted value and the summed weight handed to SDIV.
                        if (_ColSql != null) _ColSql.ChampSQL = "SDIV(SUM(COALESCE(" + alias[1] + ",0)*COALESCE(" + alias[0] + ",0)),SUM(COALESCE(" + alias[1] + ",0)))";
                    Column.FormatChamp = ColumnCasing.DateHeure;
                    break;

                case FormatHeaderType.N_Debit:
                        // COALESCE turns a NULL debit number into 0, so the PCode formatter always
                        // gets a value.
                        if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? "COALESCE(" + alias[0].Trim() + ".n_debit, 0)" : "COALESCE(n_debit,0)";
                    Column.FormatChamp = ColumnCasing.String;
                    Column.procStyle = ProcedureFormatage.PCode;
                    break;

                // Niveau1 to Niveau4 follow the category pattern. They are also the cases the
                // ModeleCriteres branch applies to its four level columns.
                case FormatHeaderType.Niveau1:
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 && alias[0][0] != '_' ? alias[0].Trim() + ".libelle" : alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".niveau1" : "niveau1";
                    Column.Text = Parametre.CurrentUser.Params.LocalComportement.Niveau1;
                    PDisplayNiveau1(Column, new EventArgs());
                    Column.Comportement += PDisplayNiveau1;
                    break;

                case FormatHeaderType.Niveau2:
                    // Same pattern as Niveau1 for the second level.
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 && alias[0][0] != '_' ? alias[0].Trim() + ".libelle" : alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".niveau2" : "niveau2";
                    Column.Text = Parametre.CurrentUser.Params.LocalComportement.Niveau2;
                    PDisplayNiveau2(Column, new EventArgs());
                    Column.Comportement += PDisplayNiveau2;
                    break;

                case FormatHeaderType.Niveau3:
                    // Same pattern as Niveau1 for the third level.
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 && alias[0][0] != '_' ? alias[0].Trim() + ".libelle" : alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".niveau3" : "niveau3";
                    Column.Text = Parametre.CurrentUser.Params.LocalComportement.Niveau3;
                    PDisplayNiveau3(Column, new EventArgs());
                    Column.Comportement += PDisplayNiveau3;
                    break;

                case FormatHeaderType.Niveau4:
                    // Same pattern as Niveau1 for the fourth level.
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 && alias[0][0] != '_' ? alias[0].Trim() + ".libelle" : alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".niveau4" : "niveau4";
                    Column.Text = Parametre.CurrentUser.Params.LocalComportement.Niveau4; PDisplayNiveau4(Column, new EventArgs());
                    Column.Comportement += PDisplayNiveau4;
                    break;

                case FormatHeaderType.UTypeMvt:
                    // Needs alias[0]; formatting uses the movement sub-type procedure from the
                    // business layer rather than ProcedureFormatage.
                    if (_ColSql != null) _ColSql.ChampSQL = alias[0].Trim() + ".soustype";
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = norteRo.Metier.Mouvement.MetierMvt.PSousType;
                    break;

                case FormatHeaderType.Pays:
                    // Selects country and province together so the PPays formatter can combine
                    // them; no alias gives "pays, province".
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".pays," + alias[0].Trim() + ".province" : "pays, province";
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PPays;
                    Column.Text = LoadPack.Translate("Pays");
                    break;

                case FormatHeaderType.Prix:
                    // No SQL change: the column keeps whatever ChampSQL it already has and only
                    // gets price formatting.
                    Column.FormatChamp = ColumnCasing.String;
                    Column.procStyle = ProcedureFormatage.PPrix;
                    break;

                case FormatHeaderType.Rayon:
                    // Selects code then label, e.g. "r" gives "r.code_rayon, r.libelle".
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".code_rayon, " + alias[0].Trim() + ".libelle" : "code_rayon, libelle";
                    Column.Text = LoadPack.Translate("Rayons");
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PRayon;
                    break;

                case FormatHeaderType.Saison:
                    // Same alias rule as the categories with saison as the prefixed name; only the
                    // caption is set, so casing and formatter stay unchanged.
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 && alias[0][0] != '_' ? alias[0].Trim() + ".libelle" : alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".saison" : "saison";
                    Column.Text = LoadPack.Translate("Saisons");
                    break;

                case FormatHeaderType.Collection:
                    // Same alias rule with col_libelle as the prefixed name; only the caption is
                    // set.
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 && alias[0][0] != '_' ? alias[0].Trim() + ".libelle" : alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".col_libelle" : "col_libelle";
                    Column.Text = LoadPack.Translate("Collections");
                    break;

                case FormatHeaderType.Marque:
                    // A lookup table is read through its nom column ("m" gives "m.nom"), and
                    // prefixed rows through marque_nom.
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 && alias[0][0] != '_' ? alias[0].Trim() + ".nom" : alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".marque_nom" : "marque_nom";
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PMarque;
                    Column.Text = LoadPack.Translate("Marques");
                    break;

                case FormatHeaderType.Fournisseur:
                        // Same shape as Marque with Fournisseur_nom, and it reuses the PMarque
                        // formatter.
                        if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 && alias[0][0] != '_' ? alias[0].Trim() + ".nom" : alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".Fournisseur_nom" : "Fournisseur_nom";
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PMarque;
                    Column.Text = LoadPack.Translate("Fournisseur");
                    break;

                case FormatHeaderType.Sexe:
                    // Needs alias[0].
                    if (_ColSql != null) _ColSql.ChampSQL = alias[0].Trim() + ".sexe";
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PSexe;
                    Column.InfoToolTip += Column.InfoToolTip.Length > 0 ? "\n" : "";
                    // The tooltip lists every description of the Sexe enum, one per line, after
                    // the separator added above.
                    foreach (string s in EnumDescription.ReturnDescriptions(typeof(Sexe))) Column.InfoToolTip += s + "\n";
                    break;

                case FormatHeaderType.Sous_famille:
                    // "_s" gives "_s.code_rfs,_s.rfs_libelle", "s" gives "s.code_rfs,s.libelle",
                    // and no alias gives "code_rfs, rfs_libelle".
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias[0][0] == '_' ? alias[0].Trim() + ".code_rfs," + alias[0].Trim() + ".rfs_libelle" : alias[0].Trim() + ".code_rfs," + alias[0].Trim() + ".libelle" : "code_rfs, rfs_libelle";
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PSousFamille;
                    Column.Text = LoadPack.Translate("Sous-familles");
                    PDisplayRFS(Column, new EventArgs());
                    Column.Comportement += PDisplayRFS;
                    break;

                case FormatHeaderType.Classification:
                    // Differs from Sous_famille only for a lookup alias, which selects t_coderef
                    // instead of code_rfs. The caption, formatter and visibility setting are the
                    // same.
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias[0][0] == '_' ? alias[0].Trim() + ".code_rfs," + alias[0].Trim() + ".rfs_libelle" : alias[0].Trim() + ".t_coderef," + alias[0].Trim() + ".libelle" : "code_rfs, rfs_libelle";
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PSousFamille;
                    Column.Text = LoadPack.Translate("Sous-familles");
                    PDisplayRFS(Column, new EventArgs());
                    Column.Comportement += PDisplayRFS;
                    break;

                case FormatHeaderType.TarificationA:
                    // Both alias forms give the same text, and a non-empty alias[0] also needs
                    // alias[1] for the currency table. Example: "p","m" gives "p.pva,
                    // m.t_symbole", and no alias gives "pva, t_symbole".
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias[0][0] != '_' ? alias[0].Trim() + ".pva" + string.Format(", {0}.t_symbole", alias[1].Trim()) : alias[0].Trim() + ".pva" + string.Format(", {0}.t_symbole", alias[1].Trim()) : "pva, t_symbole";
                    // Caption and visibility come from the user's settings for price list A, and
                    // the handler re-applies only the visibility on Comportement.
                    Column.Text = Parametre.CurrentUser.Params.LocalComportement.TarificationA;
                    PDisplayTarificationA(Column, new EventArgs());
                    Column.Comportement += PDisplayTarificationA;
                    Column.FormatChamp = ColumnCasing.String;
                    Column.procStyle = ProcedureFormatage.PPrix;
                    break;

                case FormatHeaderType.TarificationB:
                    // Same as TarificationA with column pvb and the B settings.
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias[0][0] != '_' ? alias[0].Trim() + ".pvb" + string.Format(", {0}.t_symbole", alias[1].Trim()) : alias[0].Trim() + ".pvb" + string.Format(", {0}.t_symbole", alias[1].Trim()) : "pvb, t_symbole";
                    Column.Text = Parametre.CurrentUser.Params.LocalComportement.TarificationB;
                    PDisplayTarificationB(Column, new EventArgs());
                    Column.Comportement += PDisplayTarificationB;
                    Column.FormatChamp = ColumnCasing.String;
                    Column.procStyle = ProcedureFormatage.PPrix;
                    break;

                case FormatHeaderType.TarificationC:
                    // Same as TarificationA with column pvc and the C settings.
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias[0][0] != '_' ? alias[0].Trim() + ".pvc" + string.Format(", {0}.t_symbole", alias[1].Trim()) : alias[0].Trim() + ".pvc" + string.Format(", {0}.t_symbole", alias[1].Trim()) : "pvc, t_symbole";
                    Column.Text = Parametre.CurrentUser.Params.LocalComportement.TarificationC;
                    PDisplayTarificationC(Column, new EventArgs());
                    Column.Comportement += PDisplayTarificationC;
                    Column.FormatChamp = ColumnCasing.String;
                    Column.procStyle = ProcedureFormatage.PPrix;
                    break;

                case FormatHeaderType.TarificationD:
                    // Same as TarificationA with column pvd and the D settings.
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias[0][0] != '_' ? alias[0].Trim() + ".pvd" + string.Format(", {0}.t_symbole", alias[1].Trim()) : alias[0].Trim() + ".pvd" + string.Format(", {0}.t_symbole", alias[1].Trim()) : "pvd, t_symbole";
                    Column.Text = Parametre.CurrentUser.Params.LocalComportement.TarificationD;
                    PDisplayTarificationD(Column, new EventArgs());
                    Column.Comportement += PDisplayTarificationD;
                    Column.FormatChamp = ColumnCasing.String;
                    Column.procStyle = ProcedureFormatage.PPrix;
                    break;

                case FormatHeaderType.TarificationE:
                    // Same as TarificationA with column pve and the E settings.
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias[0][0] != '_' ? alias[0].Trim() + ".pve" + string.Format(", {0}.t_symbole", alias[1].Trim()) : alias[0].Trim() + ".pve" + string.Format(", {0}.t_symbole", alias[1].Trim()) : "pve, t_symbole";
                    Column.Text = Parametre.CurrentUser.Params.LocalComportement.TarificationE;
                    PDisplayTarificationE(Column, new EventArgs());
                    Column.Comportement += PDisplayTarificationE;
                    Column.FormatChamp = ColumnCasing.String;
                    Column.procStyle = ProcedureFormatage.PPrix;
                    break;

                case FormatHeaderType.TarificationF:
                    // Same as TarificationA with column pvf and the F settings.
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias[0][0] != '_' ? alias[0].Trim() + ".pvf" + string.Format(", {0}.t_symbole", alias[1].Trim()) : alias[0].Trim() + ".pvf" + string.Format(", {0}.t_symbole", alias[1].Trim()) : "pvf, t_symbole";
                    Column.Text = Parametre.CurrentUser.Params.LocalComportement.TarificationF;
                    PDisplayTarificationF(Column, new EventArgs());
                    Column.Comportement += PDisplayTarificationF;
                    Column.FormatChamp = ColumnCasing.String;
                    Column.procStyle = ProcedureFormatage.PPrix;
                    break;

                case FormatHeaderType.Telephone1:
                    // The telephone and fax cases all need alias[0] and share the PTelephone
                    // formatter; they differ only in the column read.
                    if (_ColSql != null) _ColSql.ChampSQL = alias[0].Trim() + ".tel1";
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PTelephone;
                    break;

                case FormatHeaderType.Telephone2:
                    if (_ColSql != null) _ColSql.ChampSQL = alias[0].Trim() + ".tel2";
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PTelephone;
                    break;

                case FormatHeaderType.Telephone3:
                    if (_ColSql != null) _ColSql.ChampSQL = alias[0].Trim() + ".tel3";
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PTelephone;
                    break;

                case FormatHeaderType.Fax:
                    if (_ColSql != null) _ColSql.ChampSQL = alias[0].Trim() + ".fax";
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PTelephone;
                    break;

                case FormatHeaderType.Theme:
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 && alias[0][0] != '_' ? alias[0].Trim() + ".libelle" : alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".theme" : "theme";
                    Column.Text = LoadPack.Translate("Thèmes");
                    break;

                case FormatHeaderType.TypeCde:
                    // TypeCde and TypeRecep read the same flag_type column. They differ in
                    // formatter and in which enum fills the tooltip (TypeCde here, TypeMvt below).
                    if (_ColSql != null) _ColSql.ChampSQL = alias[0].Trim() + ".flag_type";
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PTypeCde;
                    Column.InfoToolTip += Column.InfoToolTip.Length > 0 ? "\n" : "";
                    foreach (string s in EnumDescription.ReturnDescriptions(typeof(TypeCde))) Column.InfoToolTip += s + "\n";
                    Column.Text = LoadPack.Translate("Type");
                    break;

                case FormatHeaderType.TypeRecep:
                    if (_ColSql != null) _ColSql.ChampSQL = alias[0].Trim() + ".flag_type";
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PTypeRec;
                    Column.InfoToolTip += Column.InfoToolTip.Length > 0 ? "\n" : "";
                    foreach (string s in EnumDescription.ReturnDescriptions(typeof(TypeMvt))) Column.InfoToolTip += s + "\n";
                    Column.Text = LoadPack.Translate("Type");
                    break;

                case FormatHeaderType.TypeReglement:
                    // Selects three columns in a fixed order that PReglement reads, e.g. "r" gives
                    // "r.type_reg,r.libelle,r.flag".
                    if (_ColSql != null) _ColSql.ChampSQL = alias.Length > 0 && alias[0].Length > 0 ? alias[0].Trim() + ".type_reg," + alias[0].Trim() + ".libelle," + alias[0].Trim() + ".flag" : "type_reg, libelle, flag";
                    Column.FormatChamp = ColumnCasing.Default;
                    Column.procStyle = ProcedureFormatage.PReglement;
                    break;
                case FormatHeaderType.Vendeur:
                    // Only alias[0] is passed, so this case needs at least one entry.
                    if (_ColSql != null) _ColSql.ChampSQL = ProcedureFormatage.ChampSqlVendeur(alias[0]);
                    // Code-based display modes get String casing and name-only modes get Default;
                    // any other value keeps the current FormatChamp.
                    switch ((Formats.TypeVendeur)Parametre.CurrentUser.Params.LocalComportement.TypeVendeur)
                    {
                        case Formats.TypeVendeur.Code:
                        case Formats.TypeVendeur.Code_et_nom:
                        case Formats.TypeVendeur.Code_et_nom_court:
                        case Formats.TypeVendeur.Code_et_prenom:
                        case Formats.TypeVendeur.Code_et_prenom_court:
                            Column.FormatChamp = ColumnCasing.String;
                            break;
                        case Formats.TypeVendeur.Nom:
                        case Formats.TypeVendeur.Nom_Prenom:
                        case Formats.TypeVendeur.Prenom:
                        case Formats.TypeVendeur.Prenom_Nom:
                            Column.FormatChamp = ColumnCasing.Default;
                            break;
                    }
                    Column.procStyle = ProcedureFormatage.PVendeur;
                    Column.Text = LoadPack.Translate("Vendeurs");
                    break;
                case FormatHeaderType.Rev_User:
                    // Same casing rules and formatter as Vendeur, with its own SQL builder and
                    // caption.
                    if (_ColSql != null) _ColSql.ChampSQL = ProcedureFormatage.ChampSqlRevUser(alias[0]);
                    switch ((Formats.TypeVendeur)Parametre.CurrentUser.Params.LocalComportement.TypeVendeur)
                    {
                        case Formats.TypeVendeur.Code:
                        case Formats.TypeVendeur.Code_et_nom:
                        case Formats.TypeVendeur.Code_et_nom_court:
                        case Formats.TypeVendeur.Code_et_prenom:
                        case Formats.TypeVendeur.Code_et_prenom_court:
                            Column.FormatChamp = ColumnCasing.String;
                            break;
                        case Formats.TypeVendeur.Nom:
                        case Formats.TypeVendeur.Nom_Prenom:
                        case Formats.TypeVendeur.Prenom:
                        case Formats.TypeVendeur.Prenom_Nom:
                            Column.FormatChamp = ColumnCasing.Default;
                            break;
                    }
                    Column.procStyle = ProcedureFormatage.PVendeur;
                    Column.Text = LoadPack.Translate("Utilisateur");
                    break;
                case FormatHeaderType.AddSymboleMonnaies:
                    if (_ColSql != null)
                    {
                        // Like SymboleMonnaies, this appends to the current ChampSQL, but adds the
                        // t_symbole column.
                        if (alias.Length == 0 || alias[0].Length == 0) _ColSql.ChampSQL += ", t_symbole";
                        else if (alias[0][0] == '_') _ColSql.ChampSQL += string.Format(", {0}.t_symbole", alias[0].Trim());
                        else _ColSql.ChampSQL += string.Format(", {0}.t_symbole", alias[0].Trim());
                    }
                    Column.FormatChamp = ColumnCasing.Prix;
                    Column.procStyle = ProcedureFormatage.PPrix;
                    break;
                // This type leaves the column exactly as it was.
                case FormatHeaderType.TyepDeclencheurGuelte:
                    break;
                case FormatHeaderType.membrePseudo:
                    // The Fonction-cased types change no SQL; they only pick a casing and a
                    // formatter that already exists elsewhere.
                    Column.FormatChamp = ColumnCasing.Fonction;
                    Column.procStyle = ProcedureFormatage.PMembre;
                    break;
                case FormatHeaderType.FactureNo:
                    Column.FormatChamp = ColumnCasing.Fonction;
                    Column.procStyle = ProcedureFormatage.CodeFacture;
                    break;
                case FormatHeaderType.magasinlibelle:
                    Column.FormatChamp = ColumnCasing.Fonction;
                    Column.procStyle = ProcedureFormatage.PMagasin;
                    break;
                case FormatHeaderType.PUDeviseAvecFrancsConvert:
                    // Multi-currency casing with the price formatter; ChampSQL is left unchanged.
                    Column.FormatChamp = ColumnCasing.MonaieMultiple;
                    Column.procStyle = ProcedureFormatage.PPrix;
                    break;
                case FormatHeaderType.TypeMvtStock:
                    // Only the formatter changes; casing, caption and SQL stay as they were.
                    Column.procStyle = norteRo.Metier.Mouvement.MetierMvt.PSousType;
                    break;
                case FormatHeaderType.Monnaie:
                    // Appends a subquery that reads the currency symbol of the row's currency.
                    // Example: "l" adds ", (SELECT symbole FROM monnaies WHERE no_monnaies =
                    // l.no_monnaies)".
                    if (_ColSql != null) _ColSql.ChampSQL += string.Format(", (SELECT symbole FROM monnaies WHERE no_monnaies = {0}.no_monnaies)", alias[0].Trim());
                    Column.FormatChamp = ColumnCasing.MonaieMultiple;
                    Column.procStyle = ProcedureFormatage.PPrix;
                    break;
            }
        }

        /// <summary>
        /// The signature matches Comportement and the direct calls in ForceFormat. Sender must be a
        /// BColumnHeader, or the cast throws. It applies only visibility and leaves the caption
        /// unchanged.
        /// </summary>
        private static void PDisplayModele(object sender, EventArgs e)
        {
            PDisplay((BColumnHeader)sender, (ParamsControl.LocalComportement.TypeUtilisation)Parametre.CurrentUser.Params.LocalComportement.ULibModeles);
        }

        /// <summary>
        /// Visibility of sub-family and classification columns follows the USous_Famille setting.
        /// </summary>
        private static void PDisplayRFS(object sender, EventArgs e)
        {
            PDisplay((BColumnHeader)sender, (ParamsControl.LocalComportement.TypeUtilisation)Parametre.CurrentUser.Params.LocalComportement.USous_Famille);
        }

        /// <summary>
        /// Visibility of criterion label columns follows the ULibCritere setting.
        /// </summary>
        private static void PDisplayCritere(object sender, EventArgs e)
        {
            PDisplay((BColumnHeader)sender, (ParamsControl.LocalComportement.TypeUtilisation)Parametre.CurrentUser.Params.LocalComportement.ULibCritere);
        }

        /// <summary>
        /// The six tarification handlers each read their own UTarification setting; none of them
        /// refreshes the caption.
        /// </summary>
        private static void PDisplayTarificationA(object sender, EventArgs e)
        {
            PDisplay((BColumnHeader)sender, (ParamsControl.LocalComportement.TypeUtilisation)Parametre.CurrentUser.Params.LocalComportement.UTarificationA);
        }

        private static void PDisplayTarificationB(object sender, EventArgs e)
        {
            PDisplay((BColumnHeader)sender, (ParamsControl.LocalComportement.TypeUtilisation)Parametre.CurrentUser.Params.LocalComportement.UTarificationB);
        }

        private static void PDisplayTarificationC(object sender, EventArgs e)
        {
            PDisplay((BColumnHeader)sender, (ParamsControl.LocalComportement.TypeUtilisation)Parametre.CurrentUser.Params.LocalComportement.UTarificationC);
        }

        private static void PDisplayTarificationD(object sender, EventArgs e)
        {
            PDisplay((BColumnHeader)sender, (ParamsControl.LocalComportement.TypeUtilisation)Parametre.CurrentUser.Params.LocalComportement.UTarificationD);
        }

        private static void PDisplayTarificationE(object sender, EventArgs e)
        {
            PDisplay((BColumnHeader)sender, (ParamsControl.LocalComportement.TypeUtilisation)Parametre.CurrentUser.Params.LocalComportement.UTarificationE);
        }

        private static void PDisplayTarificationF(object sender, EventArgs e)
        {
            PDisplay((BColumnHeader)sender, (ParamsControl.LocalComportement.TypeUtilisation)Parametre.CurrentUser.Params.LocalComportement.UTarificationF);
        }

        /// <summary>
        /// Applies a visibility mode to a header. non_visible hides it, invisible and visible both
        /// finish with NonVisible false, and any other value leaves NonVisible unchanged. The
        /// method is public, so it can be called without going through ForceFormat.
        /// </summary>
        public static void PDisplay(BColumnHeader b, ParamsControl.LocalComportement.TypeUtilisation TypeUtilisation)
        {
            // The switch compares integer values, so a TypeUtilisation value built from any
            // integer setting falls through to no change unless it matches one of the three cases.
            switch ((int)TypeUtilisation) /* on verifie les droits en cours */
            {
                case (int)ParamsControl.LocalComportement.TypeUtilisation.non_visible:

                    b.NonVisible = true;
                    break;

                case (int)ParamsControl.LocalComportement.TypeUtilisation.invisible:

                    if (b.NonVisible) b.NonVisible = false;
                    break;

                case (int)ParamsControl.LocalComportement.TypeUtilisation.visible:

                    b.NonVisible = false;
                    break;
            }
        }

        /// <summary>
        /// Unlike the tarification handlers, the category and level handlers also reset the
        /// caption, so a label changed in the user's settings appears the next time Comportement
        /// fires.
        /// </summary>
        private static void PDisplayCategorie1(object sender, EventArgs e)
        {
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (ParamsControl.LocalComportement.TypeUtilisation)Parametre.CurrentUser.Params.LocalComportement.UCategorie1);
            b.Text = Parametre.CurrentUser.Params.LocalComportement.Categorie1; /* récupération du libellé du paramètre local */
        }

        /// <summary>
        /// Same as PDisplayCategorie1 for the second category's visibility and label.
        /// </summary>
        private static void PDisplayCategorie2(object sender, EventArgs e)
        {
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (ParamsControl.LocalComportement.TypeUtilisation)Parametre.CurrentUser.Params.LocalComportement.UCategorie2);
            b.Text = Parametre.CurrentUser.Params.LocalComportement.Categorie2;
        }

        /// <summary>
        /// Same as PDisplayCategorie1 for the third category.
        /// </summary>
        private static void PDisplayCategorie3(object sender, EventArgs e)
        {
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (ParamsControl.LocalComportement.TypeUtilisation)Parametre.CurrentUser.Params.LocalComportement.UCategorie3);
            b.Text = Parametre.CurrentUser.Params.LocalComportement.Categorie3;
        }

        /// <summary>
        /// Same as PDisplayCategorie1 for the fourth category.
        /// </summary>
        private static void PDisplayCategorie4(object sender, EventArgs e)
        {
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (ParamsControl.LocalComportement.TypeUtilisation)Parametre.CurrentUser.Params.LocalComportement.UCategorie4);
            b.Text = Parametre.CurrentUser.Params.LocalComportement.Categorie4;
        }

        /// <summary>
        /// Refreshes visibility and caption for the first level. It is also wired to the level
        /// columns that ModeleCriteres creates.
        /// </summary>
        private static void PDisplayNiveau1(object sender, EventArgs e)
        {
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (ParamsControl.LocalComportement.TypeUtilisation)Parametre.CurrentUser.Params.LocalComportement.UNiveau1);
            b.Text = Parametre.CurrentUser.Params.LocalComportement.Niveau1;
        }

        /// <summary>
        /// Same as PDisplayNiveau1 for the second level.
        /// </summary>
        private static void PDisplayNiveau2(object sender, EventArgs e)
        {
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (ParamsControl.LocalComportement.TypeUtilisation)Parametre.CurrentUser.Params.LocalComportement.UNiveau2);
            b.Text = Parametre.CurrentUser.Params.LocalComportement.Niveau2;
        }

        /// <summary>
        /// Same as PDisplayNiveau1 for the third level.
        /// </summary>
        private static void PDisplayNiveau3(object sender, EventArgs e)
        {
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (ParamsControl.LocalComportement.TypeUtilisation)Parametre.CurrentUser.Params.LocalComportement.UNiveau3);
            b.Text = Parametre.CurrentUser.Params.LocalComportement.Niveau3;
        }

        /// <summary>
        /// Same as PDisplayNiveau1 for the fourth level.
        /// </summary>
        private static void PDisplayNiveau4(object sender, EventArgs e)
        {
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (ParamsControl.LocalComportement.TypeUtilisation)Parametre.CurrentUser.Params.LocalComportement.UNiveau4);
            b.Text = Parametre.CurrentUser.Params.LocalComportement.Niveau4;
        }
    }
}
