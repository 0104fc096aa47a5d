using System;
using System.Collections.Generic;
using LoadResources;

namespace logger
{
	public class UEG_Exception : Exception
	{
		private static readonly Dictionary<int, string> _Messages = new Dictionary<int, string>
		{
			{ (int)UEG.TFSSAISON.COLLECTION_DATE, "Travaux de fin de saison impossibles : une des collections choisies n'a pas de date de début." },
			{ (int)UEG.TFSSAISON.COLLECTION_YEAR, "Travaux de fin de saison impossibles : la collection qui suit les collections choisies doit avoir commencé il y a plus de six ans." }
		};

		public UEG_Exception(int Code) : base(LoadPack.Translate(_Messages[Code]))
		{
		}
	}
}
