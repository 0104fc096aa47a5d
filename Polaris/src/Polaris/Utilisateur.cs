/*
 * Current workstation user, loaded once from the database with the connection string built at
 * startup; it opens its own connections and answers rights checks for the menu.
 */
using System;
using System.Collections.Generic;
using IOLicence;
using LoadResources;
using Npgsql;
using RepGestionBase;

namespace Polaris
{
	// L'utilisateur du poste de travail : son login (le rôle PostgreSQL), son profil et les droits de ce profil.
	public class Utilisateur
	{
		/// <summary>
		/// Set by Program before the main window is built.
		/// </summary>
		public static Utilisateur Courant;

		public readonly string ChaineConnexion;
		public string Login { get; private set; }
		public string NoProfil { get; private set; }
		/// <summary>
		/// Rights kept as text; ADroits compares them with each CSTRights name.
		/// </summary>
		private List<string> _Droits = new List<string>();

		public Utilisateur(string ChaineConnexion)
		{
			this.ChaineConnexion = ChaineConnexion;
			using (NpgsqlConnection connexion = Connexion())
			{
				// The LEFT JOIN gives one row per right of the profile, and one row with no right
				// when the profile has none; each row writes the same login and profile again.
				new ContexteMetier(connexion).SQLReader("SELECT u.login, u.no_profil, d.droit FROM utilisateur u LEFT JOIN droitprofil d ON d.no_profil = u.no_profil WHERE u.login = current_user", data =>
				{
					Login = data.DataReader.GetString(0);
					NoProfil = data.DataReader.GetString(1);
					if (data.DataReader.GetString(2) != null)
					{
						_Droits.Add(data.DataReader.GetString(2));
					}
				});
				// Also reached when no row matches current_user, since NoProfil is then still
				// null.
				if (NoProfil == null)
				{
					throw new Exception(LoadPack.StringFormat("L'utilisateur {0} n'a pas de profil.", connexion.UserName));
				}
			}
		}

		/// <summary>
		/// Opens a new connection each call; the caller owns it and must dispose it. An opening
		/// failure is rethrown with the database name.
		/// </summary>
		public NpgsqlConnection Connexion()
		{
			NpgsqlConnection connexion = new NpgsqlConnection(ChaineConnexion);
			try
			{
				connexion.Open();
			}
			catch (Exception ex)
			{
				throw new Exception(LoadPack.StringFormat("Connexion impossible à la base {0} : {1}", connexion.Database, ex.Message));
			}
			return connexion;
		}

		/// <summary>
		/// Checks a single right through ADroits.
		/// </summary>
		public bool this[CSTRights Droit]
		{
			get { return ADroits(new CSTRights[] { Droit }); }
		}

		// Un droit que le profil n'a pas ferme l'entrée qui le demande.
		public bool ADroits(CSTRights[] Droits)
		{
			// Every right asked for must be held; an empty array gives true.
			foreach (CSTRights droit in Droits)
			{
				if (!_Droits.Contains(droit.ToString()))
				{
					return false;
				}
			}
			return true;
		}
	}
}
