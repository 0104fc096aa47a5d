using System.Data.Common;
using NetworkLayer.Comm;

namespace RepGestionBase
{
	public class ContexteReplicateur : ContexteMetier
	{
		public VNWDaemon Daemon { get; }
		public DbConnection SqlConnection => _Connexion;
		public RepEnvironment RepEnvironment => new RepEnvironment((RepDaemon.RepDaemon)Daemon, UserParams);

		public ContexteReplicateur(VNWDaemon Daemon, DbConnection Connexion) : base(Connexion)
		{
			this.Daemon = Daemon;
			if (((RepDaemon.RepDaemon)Daemon).WebServiceURI != null)
			{
				WebAPI = new TemplateObjet.API.WebAPI(((RepDaemon.RepDaemon)Daemon).WebServiceURI);
			}
		}

		public Filters.UserFilterComponent CreateFilter(string XMLForcedFilter)
		{
			return new Filters.UserFilterComponent(Pool, UserParams, XMLForcedFilter);
		}
	}
}
