/*
 * Column name and value, and rendering a value as a SQL literal for the instructions to build
 * their statements.
 */
using System;
using System.Globalization;
using RepCommon;

namespace RepGestionBase.Replication
{
	// Une colonne et sa valeur ; la valeur "%nil%" écrit NULL.
	public class Field
	{
		public Field(string Nom, object Valeur)
		{
			this.Nom = Nom;
			this.Valeur = Valeur;
		}

		public string Nom { get; }
		public object Valeur { get; internal set; }

		/// <summary>
		/// UField overrides this to combine the value with the column's current value.
		/// </summary>
		internal virtual string Affectation(string SQL)
		{
			return Nom + " = " + SQL;
		}

		/// <summary>
		/// Quotes inside strings are doubled, so l'a gives 'l''a'; other values use the invariant
		/// culture, so 1.5 stays 1.5 and not 1,5.
		/// </summary>
		internal static string ToSQL(object Valeur)
		{
			if (Valeur == null || Valeur as string == "%nil%")
				return "NULL";
			if (Valeur is DateTime)
				return "'" + StringSQL.FormatSQLDateTime((DateTime)Valeur) + "'";
			if (Valeur is bool)
				return (bool)Valeur ? "true" : "false";
			if (Valeur is string)
				return "'" + ((string)Valeur).Replace("'", "''") + "'";
			return Convert.ToString(Valeur, CultureInfo.InvariantCulture);
		}
	}
}
