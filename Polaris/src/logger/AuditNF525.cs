/*
 * Writes audit events as rows of auditnf525 through a connection handed in by the caller; this
 * class neither opens nor closes it. Each call builds a parameterized insert from the function's
 * enum name and the free text, and runs it at once. Audit150_ImprimanteIndisponible is a shortcut
 * for the unprinted-ticket event.
 */
using System.Data.Common;

namespace logger
{
	// Journal des événements NF525 : une ligne de la table auditnf525 par événement.
	public class AuditNF525
	{
		private DbConnection _Connexion;

		public AuditNF525(DbConnection Connexion)
		{
			_Connexion = Connexion;
		}

		public void AuditFonctionEditeur(FonctionEditeurAuditNF525 Fonction, string Information)
		{
			using (DbCommand command = _Connexion.CreateCommand())
			{
				command.CommandText = "INSERT INTO auditnf525 (fonction, information) VALUES (@fonction, @information)";
				DbParameter fonction = command.CreateParameter();
				fonction.ParameterName = "fonction";
				// The function is stored by enum name, such as ImprimanteIndisponible, so renaming
				// a member changes what gets written.
				fonction.Value = Fonction.ToString();
				command.Parameters.Add(fonction);
				DbParameter information = command.CreateParameter();
				information.ParameterName = "information";
				information.Value = Information;
				command.Parameters.Add(information);
				// The connection must already be open; any failure of the insert reaches the
				// caller.
				command.ExecuteNonQuery();
			}
		}

		// Un ticket qui n'a pas été imprimé
		public void Audit150_ImprimanteIndisponible(string Information)
		{
			AuditFonctionEditeur(FonctionEditeurAuditNF525.ImprimanteIndisponible, Information);
		}
	}
}
