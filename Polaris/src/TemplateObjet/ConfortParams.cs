/*
 * Stores and reads one user's preferences in table confortparam, with one row per login, guid and
 * name. Both methods build the same WHERE clause from the quoted login, guid and name. SetParam
 * updates the matching row or inserts one through the replicator, and GetParam converts the stored
 * text back.
 */
using System;
using System.Data.Common;
using System.Globalization;
using LienSGBDM;
using RepGestionBase.Replication;

namespace TemplateObjet
{
	// Les préférences d'un utilisateur (table confortparam) : une valeur par élément (guid) et par nom
	public class ConfortParams
	{
		private string _Login;

		public ConfortParams(string Login)
		{
			_Login = Login;
		}

		/// <summary>
		/// Wraps the value in single quotes and doubles each quote inside it, so l'article becomes
		/// 'l''article'.
		/// </summary>
		private static string Texte(string Valeur)
		{
			return "'" + Valeur.Replace("'", "''") + "'";
		}

		private string Condition(string Guid, string Nom)
		{
			return string.Format("login = {0} AND guid = {1} AND nom = {2}", Texte(_Login), Texte(Guid), Texte(Nom));
		}

		public void SetParam(string Guid, string Nom, object Valeur)
		{
			string no = null;
			new ContexteFrontEnd(null).SQLReader("SELECT no_confortparam FROM confortparam WHERE " + Condition(Guid, Nom), data => no = data.DataReader.GetString(0));
			// The invariant culture keeps the stored text the same on every workstation, so 1.5 is
			// stored as 1.5.
			string valeur = Convert.ToString(Valeur, CultureInfo.InvariantCulture) ?? "";
			Instructions instructions = new Instructions();
			if (no == null)
				instructions.Add(new InstructionInsert("confortparam", new Field[] { new Field("login", _Login), new Field("guid", Guid), new Field("nom", Nom), new Field("valeur", valeur) }));
			else
				instructions.Add(new InstructionUpdate("confortparam", new Field[] { new Field("valeur", valeur) }, no));
			using (DbConnection connexion = SGBDM.ListeConnexions.GetConnection())
				Replicateur.Applique(connexion, instructions);
		}

		// La valeur gardée, du type de Defaut ; Defaut s'il n'y en a pas
		public object GetParam(string Guid, string Nom, object Defaut)
		{
			string valeur = null;
			new ContexteFrontEnd(null).SQLReader("SELECT valeur FROM confortparam WHERE " + Condition(Guid, Nom), data => valeur = data.DataReader.GetString(0));
			if (valeur == null || Defaut == null)
				return valeur ?? Defaut;
			// Converts to the runtime type of Defaut: stored 12 with Defaut 0 gives int 12. A null
			// Defaut returns the raw text.
			return Convert.ChangeType(valeur, Defaut.GetType(), CultureInfo.InvariantCulture);
		}
	}
}
