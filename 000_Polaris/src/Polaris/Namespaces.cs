namespace ralrifen_Systeme.ListImage { }
namespace RepMetier { }
namespace RepGestionBase.Classes { }
namespace RepGestionBase.Personalisateur { }
