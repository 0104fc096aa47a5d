/*
 * Runs an AutoSql query for one page. The select, body and ordering are joined; LIMIT and OFFSET
 * are added when a page size is set. When asked, a count of the body runs before the page is read.
 */
using RepGestionBase;
using RepGestionSQL.AutoSql;

namespace WebServiceCore.SQL
{
	public static class PagedQuery<T> where T : IAutoSql
	{
		// La page que demande le pager (sans pager : tous les objets), triée selon lui
		public static PagedResult<T> Run(ContexteMetier ctx, AutoSqlQuery<T> query, PagerConfig pager)
		{
			pager = pager ?? new PagerConfig();
			PagedResult<T> resultat = new PagedResult<T> { Page = pager.Page, Nb = pager.Nb };
			string corps = query.Corps();
			string sql = query.Select() + corps + query.OrderByClause(pager.Sort);
			if (pager.Nb > 0)
			{
				// Pages start at 1: page 3 with 20 per page gives OFFSET 40.
				sql += " LIMIT " + pager.Nb + " OFFSET " + (pager.Page - 1) * pager.Nb;
			}
			if (pager.TI)
			{
				// The count wraps only the body, without ordering or paging.
				resultat.TotalItems = ctx.SqlQueryScalar<long>("SELECT count(*) FROM (SELECT 1" + corps + ") t");
			}
			ctx.SQLReader(sql, data => resultat.Items.Add(query.Remplit(data.DataReader)));
			return resultat;
		}
	}
}
