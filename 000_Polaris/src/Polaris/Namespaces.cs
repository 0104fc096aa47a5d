namespace ralrifen_Systeme.ListImage { }
namespace RepMetier { }
namespace RepGestionBase.Classes { }
namespace RepGestionBase.Personalisateur { }
namespace TemplateObjet.API { }
namespace AvForm.FormFlottante { }
namespace ZalvarenControl.Templates { }
namespace RepClient { }
