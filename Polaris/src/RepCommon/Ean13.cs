namespace RepCommon
{
	public static class Ean13
	{
		// Vrai pour un code EAN-13 dont la clé (dernier chiffre) est juste
		public static bool VerificationKey(string Code)
		{
			if (Code == null || Code.Length != 13)
				return false;
			int somme = 0;
			for (int i = 0; i < 12; i++)
			{
				if (!char.IsDigit(Code[i]))
					return false;
				// Weights alternate 1, 3 from the left. A sum of 89 gives the key (10 - 9) % 10 =
				// 1.
				somme += (Code[i] - '0') * (i % 2 == 0 ? 1 : 3);
			}
			return char.IsDigit(Code[12]) && (10 - somme % 10) % 10 == Code[12] - '0';
		}
	}
}
