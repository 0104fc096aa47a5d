using TemplateObjet.ParamsControl;

namespace RepCommon
{
	public static class ProcedureFormatage
	{
		// Formate pour l'affichage les valeurs lues d'une colonne
		public delegate string PTransform(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader);

		// Numéro de document codé : numéro (14 bits bas) - préfixe (le reste), comme FORMAT('%s-%s', code & 16383, to_char(code >> 14, 'FM000000MI'))
		public static string PCode(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
		{
			long code;
			if (Reader.Length == 0 || Reader[0] == null || !long.TryParse(System.Convert.ToString(Reader[0]), out code))
				return "";
			return string.Format("{0}-{1:000000}", code & 16383, code >> 14);
		}

		// Magasin : ([ordre,] code, nom, ville, société), comme la fonction SQL FormatMagasin
		public static string PMagasin(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
		{
			int debut = Reader.Length > 4 ? 1 : 0;
			return string.Format("{0:000} {1}", Reader[debut], FormatString.SansChaineVide(System.Convert.ToString(Reader[debut + 1]), System.Convert.ToString(Reader[debut + 2]), System.Convert.ToString(Reader[debut + 3])));
		}

		// Ticket de caisse NF525 : son numéro de ligne de vente sur 10 chiffres
		public static string PFormatNF525DocumentTicket(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
		{
			return string.Format("{0:0000000000}", Reader[0]);
		}
	}
}
