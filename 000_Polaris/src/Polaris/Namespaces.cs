namespace ralrifen_Systeme.ListImage { }
namespace RepGestionBase.Classes { }
namespace RepGestionBase.Personalisateur { }
namespace AvForm.FormFlottante { }
namespace ZalvarenControl.Templates { }
namespace RepClient { }
namespace norteRo.Metier.Commun { }
namespace norteRo.Metier.Modele { }
