using RepGestionBase;

namespace TemplateObjet.SystemCaches
{
	// Les tables de référence du poste, lues à la première demande
	public class SystemCache
	{
		private ContexteMetier _Contexte;
		private Magasins _Magasins;

		public SystemCache(ContexteMetier Contexte)
		{
			_Contexte = Contexte;
		}

		public Magasins Magasins
		{
			get { return _Magasins ?? (_Magasins = new Magasins(_Contexte)); }
		}
	}
}
