using System.Data.Common;
using RepGestionSQL;

namespace ZalvarenControl
{
	// Le lecteur des listes : GetString rend le texte de toute colonne, null pour NULL
	public class DataZalvaren : SQLDataReader
	{
		/// <summary>
		/// Only passes the reader on. All reading comes from SQLDataReader.
		/// </summary>
		public DataZalvaren(DbDataReader Reader) : base(Reader)
		{
		}
	}
}
