using System;
using System.Globalization;

namespace RepGestionSQL.AutoSql
{
	/// <summary>
	/// Converts a value read from the database to the type of a field, including PostgreSQL arrays
	/// of one or two dimensions.
	/// </summary>
	public static class AutoSqlConvert
	{
		// Une valeur lue dans le type du champ : NULL donne null ou la valeur par défaut, un entier un booléen ou une énumération,
		// un booléen un nombre, toute valeur une chaîne, un tableau PostgreSQL (à une ou deux dimensions) un tableau du type des éléments.
		public static object Convertit(object Valeur, Type Type)
		{
			Type sousType = Nullable.GetUnderlyingType(Type);
			if (Valeur == null || Valeur is DBNull)
			{
				// Only a value type that is not nullable gets its default (0, false). Nullable and
				// reference types get null.
				return sousType == null && Type.IsValueType ? Activator.CreateInstance(Type) : null;
			}
			Type cible = sousType ?? Type;
			if (cible.IsInstanceOfType(Valeur))
			{
				return Valeur;
			}
			if (cible.IsEnum)
			{
				// The integer is used as is, so 2 gives the member whose value is 2, or a bare 2
				// if the enum has none.
				return Enum.ToObject(cible, Convert.ToInt64(Valeur, CultureInfo.InvariantCulture));
			}
			Array tableau = Valeur as Array;
			if (cible.IsArray && tableau != null)
			{
				int rang = cible.GetArrayRank();
				int[] longueurs = new int[rang];
				// An empty source array leaves every length at 0, so the result is empty at the
				// target rank and the rank check is skipped.
				if (tableau.Length > 0)
				{
					if (tableau.Rank != rang)
					{
						throw new InvalidCastException(LoadResources.LoadPack.StringFormat("Tableau à {0} dimension(s) lu dans {1}", tableau.Rank, Type));
					}
					for (int d = 0; d < rang; d++)
					{
						longueurs[d] = tableau.GetLength(d);
					}
				}
				Array resultat = Array.CreateInstance(cible.GetElementType(), longueurs);
				int[] indices = new int[rang];
				for (int n = 0; n < resultat.Length; n++)
				{
					// Turns the flat index into indices in row-major order. For lengths {2, 3}, n
					// = 4 gives {1, 1}.
					int reste = n;
					for (int d = rang - 1; d >= 0; d--)
					{
						indices[d] = reste % longueurs[d];
						reste /= longueurs[d];
					}
					// Each element goes through the same conversion, so a NULL element becomes
					// null or the element type's default.
					resultat.SetValue(Convertit(tableau.GetValue(indices), cible.GetElementType()), indices);
				}
				return resultat;
			}
			if (cible == typeof(string))
			{
				return Convert.ToString(Valeur, CultureInfo.InvariantCulture);
			}
			return Convert.ChangeType(Valeur, cible, CultureInfo.InvariantCulture);
		}
	}
}
