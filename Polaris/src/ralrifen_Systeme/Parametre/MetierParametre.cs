/*
 * Places the first company's dateexercice day and month in the current year, and steps back one
 * year if that date falls after today.
 */
using System;
using RepGestionBase;

namespace ralrifen_Systeme.Parametre
{
	public static class MetierParametre
	{
		// La dernière fin d'exercice passée (jour et mois de societe.dateexercice), le 1/1/1900 sans société
		public static DateTime DateExercice(ContexteMetier ContexteMetier)
		{
			object fin = ContexteMetier.SQLReader("SELECT dateexercice FROM societe WHERE dateexercice IS NOT NULL ORDER BY no_societe LIMIT 1");
			if (fin == null)
				return new DateTime(1900, 1, 1);
			DateTime date = (DateTime)fin;
			DateTime jour = DateTime.Today;
			// Clamping the day keeps 29/02 valid in a non-leap year, where it becomes 28/02.
			DateTime exercice = new DateTime(jour.Year, date.Month, Math.Min(date.Day, DateTime.DaysInMonth(jour.Year, date.Month)));
			return exercice > jour ? exercice.AddYears(-1) : exercice;
		}
	}
}
