using System.Data.Common;
using System.Globalization;
using System.Linq;

namespace RepGestionBase.Replication
{
	// Crée l'article d'un modèle, d'une taille et d'un magasin, sans prix ; ses MagicField no_article reçoivent son numéro.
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
			Command.CommandText = string.Format("INSERT INTO article (no_critmod, no_magasin, no_libtaille) VALUES ({0}, {1}, {2}) RETURNING no_article",
				Field.ToSQL(long.Parse(_NoCritmod)), Field.ToSQL(long.Parse(_NoMagasin)), Field.ToSQL(long.Parse(_NoLibtaille)));
			string no = System.Convert.ToString(Command.ExecuteScalar(), CultureInfo.InvariantCulture);
			RenseigneMagic(Fields.ToList(), no);
			return no;
		}
	}
}
