using System.Collections.Generic;
using RepCommon;

namespace RepMetier
{
	// Les colonnes d'une ligne que l'objet ne lit ou n'écrit pas comme les autres.
	public class Comportement
	{
		private Dictionary<string, TypeRW> _Forces = new Dictionary<string, TypeRW>();

		public void Force(TypeRW TypeRW, string Champ)
		{
			// A second Force on the same column replaces the first.
			_Forces[Champ] = TypeRW;
		}

		internal bool Lit(string Champ)
		{
			TypeRW type;
			// Only eAccesDirect keeps a column from being read.
			return !_Forces.TryGetValue(Champ, out type) || type != TypeRW.eAccesDirect;
		}

		internal bool Ecrit(string Champ)
		{
			// A forced column is never written, whatever its type.
			return !_Forces.ContainsKey(Champ);
		}
	}
}
