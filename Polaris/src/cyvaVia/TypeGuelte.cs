/*
 * Declares the trigger and gain kinds of a plan. The Description texts are what
 * ProcedureFormatageGueltes reads to build labels.
 */
using System.ComponentModel;

namespace cyvaVia
{
    /// <summary>
    /// Values are implicit ordinals starting at 0, from NbArtPeriode = 0 to PourcentObjMagasin = 6.
    /// Integers converted in ProcedureFormatageGueltes rely on this order, so inserting or
    /// reordering members changes their meaning.
    /// </summary>
    public enum TypeDeclencheur
    {
        [Description("Nombre d'articles vendus sur la période de guelte")]
        NbArtPeriode,
        [Description("Nombre d'articles vendus en une seule vente")]
        NbArtVente,
        [Description("C.A. dépassé sur la période de la guelte")]
        CAPeriode,
        [Description("C.A. dépassé en une seule vente")]
        CAVente,
        [Description("% d'un panier moyen")]
        PanierMoyen,
        [Description("% d'objectif vendeur dépassé")]
        PourcentObjVendeur,
        [Description("% d'objectif par magasin dépassé ")]
        PourcentObjMagasin
    }
 
    /// <summary>
    /// Implicit ordinals run from PourcentCA = 0 to PointsFixe = 3.
    /// </summary>
    public enum TypeGain
    {
        [Description("% du C.A. des articles concernés")]
        PourcentCA,
        [Description("% de la marge des articles concernés")]
        PourcentMarge,
        [Description("Montant fixe")]
        MontantFixe,
        [Description("Nombre fixe de points")]
        PointsFixe
    }



}
