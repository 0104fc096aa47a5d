namespace ralrifen_Systeme.ListImage { }
namespace RepGestionBase.Classes { }
namespace RepGestionBase.Personalisateur { }
namespace norteRo.Metier.Commun { }
namespace norteRo.Metier.Modele { }
