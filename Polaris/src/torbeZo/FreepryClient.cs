/*
 * Loads one page of FreepryClient objects in three passes over the same page: the clients, then
 * their addresses, then their cachemembre keys under the configured prefix. FreepryConfig supplies
 * the prefix, and FreepryFiltreClient narrows the page by client numbers through Nos, its only
 * field read here.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using RepCommon;
using RepGestionBase;
using RepGestionSQL.AutoSql;
using WebServiceCore.SQL;

namespace torbeZo
{
    public partial class MetierClient
    {
        /// <summary>
        /// Configuration d'accès Freepry
        /// </summary>
        public class FreepryConfig
        {
            [Description("Préfixe des références externes (cachemembre) de ce système")]
            public string Prefix = "";
            [Description("Les clients trouvés sont mis à jour")]
            public bool ModifyClients;
            [Description("Les clients non trouvés sont créés")]
            public bool ImportClients;
            [Description("Magasin des clients créés")]
            public long NoMagasin;
        }

        /// <summary>
        /// Filtre des clients
        /// </summary>
        public class FreepryFiltreClient
        {
            [Description("Numéros des clients")]
            public long[] Nos;
        }

        public partial class FreepryClient
        {
            private const string _From = "membre LEFT JOIN familleclient USING(no_familleclient) LEFT JOIN adresses USING(no_adresses) LEFT JOIN pays USING(no_pays)";

            /// <summary>
            /// Charge une page de clients, avec leur adresse et leurs références externes (préfixe de cfg)
            /// </summary>
            public static PagedResult<FreepryClient> Load(ContexteMetier ctx, FreepryConfig cfg, FreepryFiltreClient filtre, PagerConfig pager, bool includeBons = true)
            {
                // A null filter or null Nos selects every client; an empty Nos array gives IN
                // (NULL), which matches no row.
                string where = filtre?.Nos == null ? "" : string.Format("@@No IN ({0})", filtre.Nos.Length == 0 ? "NULL" : StringSQL.GenerationIN(filtre.Nos));
                PagedResult<FreepryClient> ret = PagedQuery<FreepryClient>.Run(ctx, new AutoSqlQuery<FreepryClient>(_From + " LEFT JOIN magasin USING(no_magasin)", where), pager);
                // An empty page returns at once, so the later IN lists are never built empty.
                if (ret.Items.Count == 0)
                    return ret;
                // Keyed by No so that each address and key row finds its client; No must be
                // non-null and unique on the page.
                Dictionary<long, FreepryClient> clients = ret.Items.ToDictionary(c => c.No.Value);
                string nos = StringSQL.GenerationIN(clients.Keys);
                foreach (FreepryAdresse adresse in PagedQuery<FreepryAdresse>.Run(ctx, new AutoSqlQuery<FreepryAdresse>(_From, string.Format("@@NoMembre IN ({0})", nos)), null).Items)
                    clients[adresse.NoMembre].Adresse = adresse;
                // Every client starts with an empty array, so a client without cachemembre rows
                // gets an empty array rather than null.
                foreach (FreepryClient client in ret.Items)
                    client.RefsExt = new string[0];
                // GROUP BY drops duplicate prefix and key pairs, and ordering by the lowest
                // no_cachemembre appends keys to each client's array in the order they were first
                // stored.
                ctx.SQLReader(string.Format("SELECT no_membre, cle FROM cachemembre WHERE prefix = '{0}' AND no_membre IN ({1}) GROUP BY no_membre, cle ORDER BY min(no_cachemembre)", FormatString.SqlEscape(cfg.Prefix), nos), data =>
                {
                    FreepryClient client = clients[data.DataReader.GetInt64(0)];
                    client.RefsExt = client.RefsExt.Concat(new[] { data.DataReader.GetString(1) }).ToArray();
                });
                return ret;
            }
        }
    }
}
