/*
 * Looks up the extra settings of a browse list by its key, with a null key looked up as "". The
 * dictionary starts empty and is only read in this class, so every lookup returns null.
 */
using System.Collections.Generic;

namespace norteRo.Metier.BaseSetup
{
	// Les compléments des listes, par GUID de liste : aucun n'est défini dans cette base
	public static class MetierDefinitions
	{
		private static readonly Dictionary<string, ParameBrowseSequence> _Sequences = new Dictionary<string, ParameBrowseSequence>();

		public static ParameBrowseSequence GetParameBrowseSequence(string Guid)
		{
			ParameBrowseSequence sequence;
			return _Sequences.TryGetValue(Guid ?? "", out sequence) ? sequence : null;
		}

		public class ParameBrowseSequence
		{
			public string AddSqlAddTable = "";
			public bool ForceActiveGroupeBy;
			public int Geqo_threshold = -1;
			public int Join_collapse_limit = -1;
			public int From_collapse_limit = -1;
			public List<ParameBrowseColonne> AddBrowseColonne = new List<ParameBrowseColonne>();
		}
	}
}
