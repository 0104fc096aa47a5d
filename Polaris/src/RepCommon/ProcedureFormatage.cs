/*
 * Display formatting for column values: each P procedure turns the values read for one column into
 * text, and the ChampSql helpers build the SQL column lists whose order those procedures expect.
 * Most procedures go through Texte and Joindre, which turn null or DBNull into "", trim each
 * value, drop the empty ones and join the rest.
 */
using TemplateObjet.ParamsControl;

namespace RepCommon
{
	public static class ProcedureFormatage
	{
		// Formate pour l'affichage les valeurs lues d'une colonne
		public delegate string PTransform(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader);

		// Numéro de document codé : numéro (14 bits bas) - préfixe (le reste), comme FORMAT('%s-%s', code & 16383, to_char(code >> 14, 'FM000000MI'))
		public static string PCode(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
		{
			long code;
			if (Reader.Length == 0 || Reader[0] == null || !long.TryParse(System.Convert.ToString(Reader[0]), out code))
				return "";
			// The low 14 bits give the number and the rest the prefix: 81962 is 5 × 16384 + 42, so
			// it gives "42-000005".
			return string.Format("{0}-{1:000000}", code & 16383, code >> 14);
		}

		// Magasin : ([ordre,] code, nom, ville, société), comme la fonction SQL FormatMagasin
		public static string PMagasin(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
		{
			// With more than four values the first one is the order and is skipped; a numeric code
			// is padded to three digits, so (3, "Nord", "Lille", "") gives "003 Nord Lille".
			int debut = Reader.Length > 4 ? 1 : 0;
			return string.Format("{0:000} {1}", Reader[debut], FormatString.SansChaineVide(System.Convert.ToString(Reader[debut + 1]), System.Convert.ToString(Reader[debut + 2]), System.Convert.ToString(Reader[debut + 3])));
		}

		// Ticket de caisse NF525 : son numéro de ligne de vente sur 10 chiffres
		public static string PFormatNF525DocumentTicket(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
		{
			// A numeric value is padded to ten digits: 123 gives "0000000123".
			return string.Format("{0:0000000000}", Reader[0]);
		}
		private static string Texte(object Valeur)
		{
			return Valeur == null || Valeur is System.DBNull ? "" : System.Convert.ToString(Valeur).Trim();
		}

		// Les valeurs lues, non vides, séparées par Separateur
		private static string Joindre(string Separateur, object[] Reader)
		{
			// (" 12 ", null, "Pulls") joined with " " gives "12 Pulls".
			return string.Join(Separateur, System.Array.FindAll(System.Array.ConvertAll(Reader, Texte), t => t.Length > 0));
		}

		// Prix : (montant, symbole de la monnaie)
		public static string PPrix(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
		{
			// An empty amount gives "", so no "0.00" is shown for a missing price.
			if (Reader.Length == 0 || Texte(Reader[0]).Length == 0)
				return "";
			// Uses the current culture's decimal separator; Trim drops the trailing space when
			// there is no symbol, so 12.5 alone gives "12.50".
			return string.Format("{0:0.00} {1}", System.Convert.ToDecimal(Reader[0]), Reader.Length > 1 ? Texte(Reader[1]) : "").Trim();
		}

		// Numéro de facture : ([code de la société,] année, numéro dans l'année sur six chiffres), comme annee || '-' || lpad(codefacture, 6, '0')
		public static string CodeFacture(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
		{
			// Works on a copy so the caller's array is left unchanged.
			object[] valeurs = (object[])Reader.Clone();
			long numero;
			// Only a numeric last value is padded: ("S1", 5, 42) gives "S1-5-000042"; text stays
			// as read and empty values are dropped.
			if (valeurs.Length > 0 && long.TryParse(Texte(valeurs[valeurs.Length - 1]), out numero))
				valeurs[valeurs.Length - 1] = numero.ToString("000000");
			return Joindre("-", valeurs);
		}

		public static string PTaille(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
		{
			// With two or more values only the second is shown; with one, that value trimmed.
			return Reader.Length > 1 ? Texte(Reader[1]) : Joindre(" ", Reader);
		}

		// Code et libellé : (code, libellé)
		public static string PFamille(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
		{
			return Joindre(" ", Reader);
		}

		/// <summary>
		/// Each of these joins the non-empty values with a space, except PCritere with " / " and
		/// PPays with ", ".
		/// </summary>
		public static string PSousFamille(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader) { return Joindre(" ", Reader); }
		public static string PRayon(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader) { return Joindre(" ", Reader); }
		public static string PCodeRef(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader) { return Joindre(" ", Reader); }
		public static string PModele(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader) { return Joindre(" ", Reader); }
		public static string PCritere(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader) { return Joindre(" / ", Reader); }
		public static string PMarque(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader) { return Joindre(" ", Reader); }
		public static string PLibReglement(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader) { return Joindre(" ", Reader); }
		public static string PTelephone(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader) { return Joindre(" ", Reader); }
		public static string PMembre(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader) { return Joindre(" ", Reader); }
		public static string PVendeur(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader) { return Joindre(" ", Reader); }
		public static string PPays(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader) { return Joindre(", ", Reader); }

		// Règlement : (type, libellé, drapeau)
		public static string PReglement(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
		{
			// As in PTaille, the second value (the label) when there are several.
			return Reader.Length > 1 ? Texte(Reader[1]) : Joindre(" ", Reader);
		}

		public static string PSexe(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
		{
			// An empty value gives ""; otherwise the integer is cast to Sexe and shown through
			// EnumDescription.ReturnDescription.
			return Texte(Reader[0]).Length == 0 ? "" : TemplateObjet.EnumDescription.ReturnDescription((Sexe)System.Convert.ToInt32(Reader[0]));
		}

		public static string PTypeCde(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
		{
			return Texte(Reader[0]).Length == 0 ? "" : TemplateObjet.EnumDescription.ReturnDescription((TypeCde)System.Convert.ToInt32(Reader[0]));
		}

		public static string PTypeRec(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader)
		{
			return Texte(Reader[0]).Length == 0 ? "" : TemplateObjet.EnumDescription.ReturnDescription((TypeMvt)System.Convert.ToInt32(Reader[0]));
		}

		// Les colonnes SQL des présentations : (alias du magasin[, de sa société ; sinon son t_nomsociete]), (alias du client), (alias du vendeur), (modèle et critères)
		public static string ChampSqlMagasin(params string[] Alias)
		{
			// An empty first alias gives unprefixed column names; the four columns come out in the
			// code, name, city, company order that PMagasin reads.
			string m = Alias.Length > 0 && Alias[0].Length > 0 ? Alias[0].Trim() + "." : "";
			// ("m") gives "m.code_magasin, m.nom, m.ville, m.t_nomsociete"; ("m", "s") ends with
			// "s.nom" instead.
			return m + "code_magasin, " + m + "nom, " + m + "ville, " + (Alias.Length > 1 ? Alias[1].Trim() + ".nom" : m + "t_nomsociete");
		}

		public static string ChampSqlMembre(params string[] Alias)
		{
			string m = Alias.Length > 0 && Alias[0].Length > 0 ? Alias[0].Trim() + "." : "";
			// ("c") gives "c.nom, c.prenom"; no alias gives "nom, prenom".
			return m + "nom, " + m + "prenom";
		}

		public static string ChampSqlVendeur(string Alias)
		{
			// The alias is required here: "v" gives "v.nom, v.prenom".
			return Alias.Trim() + ".nom, " + Alias.Trim() + ".prenom";
		}

		public static string ChampSqlRevUser(string Alias)
		{
			return Alias.Trim() + ".rev_user";
		}

		public static string ChampModele(string Modele, string Critere1, string Critere2, string Critere3, string Critere4, string Libelle)
		{
			// Six columns, one per alias in argument order: ("m", "c1", "c2", "c3", "c4", "l")
			// gives "m.code_modele, c1.libelle, c2.libelle, c3.libelle, c4.libelle, l.libelle".
			return string.Format("{0}.code_modele, {1}.libelle, {2}.libelle, {3}.libelle, {4}.libelle, {5}.libelle", Modele, Critere1, Critere2, Critere3, Critere4, Libelle);
		}
	}
}
