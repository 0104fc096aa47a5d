namespace ralrifen_Systeme.ListImage { }
namespace RepGestionBase.Classes { }
namespace RepGestionBase.Personalisateur { }
namespace AvForm.FormFlottante { }
namespace ZalvarenControl.Templates { }
namespace RepClient { }
namespace PlugIns.Fonction { }
