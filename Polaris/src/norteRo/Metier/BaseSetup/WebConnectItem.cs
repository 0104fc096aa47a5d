/*
 * Builds and runs a paged AutoSql query over T: the optional modification date and number list are
 * added as conditions, all conditions are AND-joined, an optional callback may adjust the query,
 * then PagedQuery runs it with the pager.
 */
using System.Collections.Generic;
using RepGestionBase;
using RepGestionSQL.AutoSql;
using WebServiceCore.SQL;

namespace norteRo.Metier.BaseSetup
{
    public static class WebConnectItem
    {
        internal delegate void OnQueryCallback<T>(AutoSqlQuery<T> query) where T : IAutoSql;

        internal static PagedResult<T> Load<T>(
            ContexteMetier ctx,
            string fromSQL,
            string filtreNo,
            System.DateTime? depuisDerniereModification = null,
            PagerConfig pager = null,
            List<string> filters = null,
            string groupBy = null,
            OnQueryCallback<T> queryCallback = null)
            where T : IAutoSql
        {
            // A caller-supplied list is appended to in place.
            if (filters == null)
            {
                filters = new List<string>();
            }

            if (depuisDerniereModification != null)
            {
                // The "u" pattern writes the date in universal sortable form.
                filters.Add(string.Format("@@DerniereModification >= '{0}'",
                    depuisDerniereModification.Value.ToString("u")));
            }

            if (filtreNo != null)
            {
                // filtreNo goes into IN verbatim, so "1,2,3" yields "@@No IN (1,2,3)".
                filters.Add($"@@No IN ({filtreNo})");
            }

            var query = new AutoSqlQuery<T>(fromSQL,
                string.Join(" AND ", filters),
                null,
                groupBy,
                "");

            // The callback runs after the query is built and before it executes, so its changes
            // apply to this run.
            queryCallback?.Invoke(query);

            return PagedQuery<T>.Run(ctx, query, pager);
        }
    }
}
