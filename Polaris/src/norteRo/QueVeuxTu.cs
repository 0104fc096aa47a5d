/*
 * Defines what a search on text typed or scanned at the till can return. Each kind of result has
 * its own class carrying that kind's numbers, and callbacks receive the outcome. The search object
 * holds the entered text and the action to apply, which is Ajout unless it is set otherwise.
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
    // « Que veux-tu ? » : ce que désigne un texte tapé ou lu à la caisse (un article, un règlement, un vendeur, un client, une commande)
    public class QueVeuxTu
    {
        /// <summary>
        /// Receivers read this tag to know which Retour subclass they hold. Vente is the enum's
        /// zero value, so a result whose tag is never set reads as Vente.
        /// </summary>
        public enum TypeInformation { Vente, Article, SousFamille, Bon, CarteInterne, Client, Reglement, SousFamilleEnSaisie, Vendeur, Action }

        public enum TAction { Ajout, AjoutAvecPrix, ChangeQT, ChangePVT, ChangePXQ, ChangeRemise, ChangePVHT, ChangeFacteur, ReglementAutomatique, ReglementAutomatique2, CommandeInterieure }

        /// <summary>
        /// Only RetourAction and its subclasses set the tag in a constructor. Every other result
        /// class leaves the tag to whoever builds it.
        /// </summary>
        public class RetourRecherche { public TypeInformation TypeInformation { get; set; } }
        public class RetourVente : RetourRecherche { public long No_LigVte { get; set; } }
        public class RetourArticle : RetourRecherche
        {
            public TAction Action { get; set; }
            public long? No_CritMod { get; set; }
            public long? No_LibTaille { get; set; }
            public string Code { get; set; }
            public int? Stock { get; set; }
            public bool Quarantaine { get; set; }
        }
        public class RetourSousFamille : RetourRecherche { public long No_Sous_Famille { get; set; } }
        /// <summary>
        /// Extends the subfamily result with a price, so a receiver that tests for
        /// RetourSousFamille also matches this type.
        /// </summary>
        public class RetourFreepry : RetourSousFamille { public decimal Prix { get; set; } }
        public class RetourBon : RetourRecherche { public long No_Bon { get; set; } }
        public class RetourCarteInterne : RetourRecherche { public long No_CPCarte { get; set; } public decimal Montant { get; set; } }
        public class RetourClient : RetourRecherche { public long? No_Membre { get; set; } public long? No_Carte { get; set; } }
        public class RetourReglement : RetourRecherche { public long No_Reglement { get; set; } }
        public class RetourVendeur : RetourRecherche { public long No_Vendeur { get; set; } }
        public class RetourAction : RetourRecherche
        {
            public TAction Action { get; set; }
            /// <summary>
            /// Fixing the tag here means RetourMultiplicateur, RetourRegAuto and
            /// RetourCommandeCaisse all report Action, while the Action value itself is still left
            /// to the builder.
            /// </summary>
            public RetourAction() { TypeInformation = TypeInformation.Action; }
        }
        public class RetourMultiplicateur : RetourAction { public decimal Facteur { get; set; } }
        public class RetourRegAuto : RetourAction
        {
            public string CodeReglement { get; set; }
            public decimal Montant { get; set; }
            public decimal Pourcentage { get; set; }
        }
        public class RetourCommandeCaisse : RetourAction
        {
            public string Commande { get; set; }
            public string Nom { get; set; }
        }

        // Ce que la recherche a trouvé, ou rien (code inexistant), rendu sur le fil de l'interface
        public class GestionnaireRecherche
        {
            /// <summary>
            /// Trouve receives the search object together with its result. Inexistant receives only
            /// the search object, since nothing was found.
            /// </summary>
            public Action<QueVeuxTu, RetourRecherche> Trouve { get; set; }
            public Action<QueVeuxTu> Inexistant { get; set; }
        }

        public TAction Action { get; set; } = TAction.Ajout;
        public string ChampRecherche { get; set; }
    }
}
