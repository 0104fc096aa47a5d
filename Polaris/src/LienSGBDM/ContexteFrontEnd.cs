using System;
using System.Data;
using System.Data.Common;
using RepGestionBase;
using TemplateObjet;

namespace LienSGBDM
{
	// Le contexte métier du poste de travail : la connexion de son fil à la base de l'utilisateur (une par fil, gardée ouverte)
	public class ContexteFrontEnd : ContexteMetier
	{
		/// <summary>
		/// ThreadStatic gives each thread its own connection and string; these fields start null on
		/// every thread.
		/// </summary>
		[ThreadStatic]
		private static DbConnection _ConnexionFil;
		[ThreadStatic]
		private static string _ChaineFil;

		public ContexteFrontEnd(ProgressTraitment Source) : base(ConnexionFil())
		{
		}

		private static DbConnection ConnexionFil()
		{
			// The connection is rebuilt when missing, not open, or when the current user's
			// connection string has changed. The old one is disposed first.
			if (_ConnexionFil == null || _ConnexionFil.State != ConnectionState.Open || _ChaineFil != Polaris.Utilisateur.Courant.ChaineConnexion)
			{
				_ConnexionFil?.Dispose();
				_ConnexionFil = SGBDM.ListeConnexions.GetConnection();
				_ChaineFil = Polaris.Utilisateur.Courant.ChaineConnexion;
			}
			return _ConnexionFil;
		}
	}
}
