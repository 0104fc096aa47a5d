using LienSGBDM;

namespace Filters
{
	// Le filtre d'une liste du poste de travail : sur ses connexions, avec le filtre imposé à l'utilisateur
	public class FrontEndFilterComponent : FilterComponent
	{
		public FrontEndFilterComponent() : this(new ContexteFrontEnd(null).UserParams)
		{
		}

		private FrontEndFilterComponent(TemplateObjet.ParamsControl.IParamsValues UserParams) : base(SGBDM.ListeConnexions, UserParams, UserParams.XmlFilter)
		{
		}
	}
}
