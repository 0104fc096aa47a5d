using System.Collections.Generic;
using System.Data.Common;

namespace RepGestionBase.Replication
{
	// Une écriture que le réplicateur applique à la table, puis ses instructions filles.
	public abstract class Instruction
	{
		private string _Table;
		private Instructions _Instructions = new Instructions();

		protected Instruction(string Table)
		{
			_Table = Table;
		}

		public string Table { get { return _Table; } }
		// Appliquées après celle-ci ; leur colonne no_<table de celle-ci> laissée vide reçoit le numéro de la ligne écrite.
		public Instructions Instructions { get { return _Instructions; } }

		// Écrit l'instruction par Command (dans la transaction du réplicateur) et rend le numéro de la ligne écrite.
		// CleParent : no_<table de la mère> et le numéro qu'elle a écrit, ou null.
		protected internal abstract string Applique(DbCommand Command, Field CleParent);

		/// <summary>
		/// Every table's key is taken to be no_&lt;table&gt;, for example no_article for article.
		/// </summary>
		protected string Cle
		{
			get { return "no_" + _Table; }
		}

		// Les colonnes et leurs valeurs SQL, la clé de la mère remplie là où elle est vide.
		protected static List<KeyValuePair<string, string>> Valeurs(Field[] Fields, Field CleParent)
		{
			List<KeyValuePair<string, string>> valeurs = new List<KeyValuePair<string, string>>();
			foreach (Field field in Fields)
			{
				object valeur = field.Valeur;
				// Only "" is replaced; null or any other value is kept, so a child can still set
				// the key itself.
				if (CleParent != null && field.Nom == CleParent.Nom && valeur as string == "")
					valeur = CleParent.Valeur;
				valeurs.Add(new KeyValuePair<string, string>(field.Nom, Field.ToSQL(valeur)));
			}
			return valeurs;
		}

		// « colonne = valeur » de chaque champ (un UField y ajoute sa valeur à celle de la colonne).
		protected static string Affectations(Field[] Fields, Field CleParent)
		{
			List<KeyValuePair<string, string>> valeurs = Valeurs(Fields, CleParent);
			List<string> affectations = new List<string>();
			// valeurs[i] matches Fields[i] because Valeurs keeps the order and the count.
			for (int i = 0; i < Fields.Length; i++)
				affectations.Add(Fields[i].Affectation(valeurs[i].Value));
			return string.Join(", ", affectations);
		}

		// Les MagicField de la clé de la table reçoivent le numéro de la ligne écrite.
		protected void RenseigneMagic(IEnumerable<Field> Fields, string No)
		{
			foreach (Field field in Fields)
			{
				// Only an empty MagicField of this table's own key (no_article in article) is
				// filled; the others wait for their own table.
				if (field is MagicField && field.Nom == Cle && field.Valeur as string == "")
					field.Valeur = No;
			}
		}

		/// <summary>
		/// Returns the number of affected rows.
		/// </summary>
		protected int Execute(DbCommand Command, string SQL)
		{
			Command.CommandText = SQL;
			return Command.ExecuteNonQuery();
		}
	}
}
