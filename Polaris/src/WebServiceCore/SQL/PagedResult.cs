using System.Collections.Generic;

namespace WebServiceCore.SQL
{
	// Une page d'objets, et le total quand le pager le demande
	public class PagedResult<T>
	{
		public List<T> Items { get; set; } = new List<T>();
		public int Page { get; set; }
		public int Nb { get; set; }
		/// <summary>
		/// Stays null when the pager does not ask for a total (TI false).
		/// </summary>
		public long? TotalItems { get; set; }
	}
}
