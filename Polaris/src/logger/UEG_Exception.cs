/*
 * An exception whose message comes from a table of French texts keyed by number, then translated
 * or formatted through LoadPack. Keys are TFSSAISON values or Messages members. Messages starts at
 * 0x2000001, and each following member counts up by one.
 */
using System;
using System.Collections.Generic;
using LoadResources;

namespace logger
{
	public class UEG_Exception : Exception
	{
		public enum Messages
		{
			APPEL_AU_RETOURNE_BROWSE_CHAMP_DE_REFERENCE_VIDE = 0x2000001,
			BROWSE_ECHEC_A_LA_CONSTRUCTION_DU_MENU_DES_COLONNES,
			BROWSE_NUMERO_DE_COLONNE_EST_PLUS_GRAND_QUE_LE_NOMBRE_DE_COLONNES,
			BROWSE_SERVEUR_SQL_HS,
			BROWSE_ECHEC_DE_LA_REQUETTE_SQL
		}

		/// <summary>
		/// All codes share this one dictionary, so a duplicate key would make the static
		/// initializer throw.
		/// </summary>
		private static readonly Dictionary<int, string> _Messages = new Dictionary<int, string>
		{
			{ (int)UEG.TFSSAISON.COLLECTION_DATE, "Travaux de fin de saison impossibles : une des collections choisies n'a pas de date de début." },
			{ (int)UEG.TFSSAISON.COLLECTION_YEAR, "Travaux de fin de saison impossibles : la collection qui suit les collections choisies doit avoir commencé il y a plus de six ans." },
			{ (int)Messages.APPEL_AU_RETOURNE_BROWSE_CHAMP_DE_REFERENCE_VIDE, "La liste n'a pas de champ de référence ({0})." },
			{ (int)Messages.BROWSE_ECHEC_A_LA_CONSTRUCTION_DU_MENU_DES_COLONNES, "Échec à la construction du menu de la liste." },
			{ (int)Messages.BROWSE_NUMERO_DE_COLONNE_EST_PLUS_GRAND_QUE_LE_NOMBRE_DE_COLONNES, "Le numéro de colonne est plus grand que le nombre de colonnes." },
			{ (int)Messages.BROWSE_SERVEUR_SQL_HS, "Le serveur de la base ne répond pas." },
			{ (int)Messages.BROWSE_ECHEC_DE_LA_REQUETTE_SQL, "Échec de la requête de la liste {1} : {0}" }
		};

		/// <summary>
		/// An unknown code throws KeyNotFoundException from the dictionary before the exception
		/// exists.
		/// </summary>
		public UEG_Exception(int Code) : base(LoadPack.Translate(_Messages[Code]))
		{
		}

		/// <summary>
		/// Argument fills {0}; the empty reference-field message uses it.
		/// </summary>
		public UEG_Exception(int Code, string Argument) : base(LoadPack.StringFormat(_Messages[Code], Argument))
		{
		}

		/// <summary>
		/// This is the only constructor that accepts an unknown code: it falls back to the inner
		/// exception's message.
		/// </summary>
		public UEG_Exception(Exception Inner, int Code) : base(LoadPack.Translate(_Messages.ContainsKey(Code) ? _Messages[Code] : Inner.Message), Inner)
		{
		}

		/// <summary>
		/// SQL fills {0} and Nom fills {1}, so the query-failure text shows the list name first and
		/// the SQL part after it.
		/// </summary>
		public UEG_Exception(Exception Inner, int Code, string SQL, string Nom) : base(LoadPack.StringFormat(_Messages[Code], SQL, Nom), Inner)
		{
		}
	}
}
