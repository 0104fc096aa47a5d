/*
 * Finds or creates an article row from its three numbers, fills the key MagicFields with the
 * resulting number and returns it for the children.
 */
using System.Data.Common;
using System.Globalization;
using System.Linq;

namespace RepGestionBase.Replication
{
	// Crée l'article d'un modèle, d'une taille et d'un magasin, sans prix, s'il n'y est pas ; ses MagicField no_article reçoivent son numéro.
	public class InstArticleSansPrix : Instruction
	{
		private string _NoCritmod;
		private string _NoMagasin;
		private string _NoLibtaille;

		public Fields Fields { get; } = new Fields();

		public InstArticleSansPrix(string NoCritmod, string NoMagasin, string NoLibtaille) : base("article")
		{
			_NoCritmod = NoCritmod;
			_NoMagasin = NoMagasin;
			_NoLibtaille = NoLibtaille;
		}

		protected internal override string Applique(DbCommand Command, Field CleParent)
		{
			// long.Parse throws on non-numeric input, so only digits reach the SQL; "12", "3" and
			// "7" give "12, 3, 7".
			string valeurs = string.Format("{0}, {1}, {2}", long.Parse(_NoCritmod), long.Parse(_NoMagasin), long.Parse(_NoLibtaille));
			Command.CommandText = string.Format("SELECT no_article FROM article WHERE (no_critmod, no_magasin, no_libtaille) = ({0}) ORDER BY 1 LIMIT 1", valeurs);
			object existant = Command.ExecuteScalar();
			Command.CommandText = string.Format("INSERT INTO article (no_critmod, no_magasin, no_libtaille) VALUES ({0}) RETURNING no_article", valeurs);
			// The INSERT runs only when the SELECT found nothing, since ?? evaluates its right
			// side only for null; with several matches the lowest no_article wins.
			string no = System.Convert.ToString(existant ?? Command.ExecuteScalar(), CultureInfo.InvariantCulture);
			RenseigneMagic(Fields.ToList(), no);
			return no;
		}
	}
}
