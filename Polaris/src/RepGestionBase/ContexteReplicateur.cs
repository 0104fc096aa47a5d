/*
 * Wraps a business context around a daemon and a database connection, and builds a web API client
 * only when the daemon is a RepDaemon that exposes a web service URI.
 */
using System.Data.Common;
using NetworkLayer.Comm;

namespace RepGestionBase
{
	public class ContexteReplicateur : ContexteMetier
	{
		public VNWDaemon Daemon { get; }
		public DbConnection SqlConnection => _Connexion;
		/// <summary>
		/// A new RepEnvironment is built on each read, and the direct cast throws if Daemon is not
		/// a RepDaemon.
		/// </summary>
		public RepEnvironment RepEnvironment => new RepEnvironment((RepDaemon.RepDaemon)Daemon, UserParams);

		public ContexteReplicateur(VNWDaemon Daemon, DbConnection Connexion) : base(Connexion)
		{
			this.Daemon = Daemon;
			string service = (Daemon as RepDaemon.RepDaemon)?.WebServiceURI;
			if (service != null)
			{
				WebAPI = new TemplateObjet.API.WebAPI(service);
			}
		}

		public Filters.UserFilterComponent CreateFilter(string XMLForcedFilter)
		{
			return new Filters.UserFilterComponent(Pool, UserParams, XMLForcedFilter);
		}
	}
}
