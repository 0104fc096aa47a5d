using RepGestionBase;

namespace TemplateObjet.SystemCaches
{
	// Les tables de référence du contexte, lues à la première demande
	public class SystemCache
	{
		private ContexteMetier _Contexte;
		private CachePays _Pays;
		private Magasins _Magasins;

		public SystemCache(ContexteMetier Contexte)
		{
			_Contexte = Contexte;
		}

		public CachePays Pays
		{
			// Queried on first access only, then kept for the life of this cache.
			get { return _Pays ?? (_Pays = new CachePays(_Contexte)); }
		}

		public Magasins Magasins
		{
			get { return _Magasins ?? (_Magasins = new Magasins(_Contexte)); }
		}
	}
}
