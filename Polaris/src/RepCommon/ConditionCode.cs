namespace RepCommon
{
	// Les codes (table code) qui désignent un article : gencod (type 1) et codes internes (type 2)
	public static class ConditionCode
	{
		public static string RetourWhereArticle(string Alias)
		{
			// Keeps types 1 and 2 only. Alias must name the code table in the query.
			return Alias + ".type <= 2";
		}
	}
}
