namespace ralrifen_Systeme.ListImage { }
namespace RepGestionBase.Classes { }
namespace RepGestionBase.Personalisateur { }
