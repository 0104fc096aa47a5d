using TemplateObjet.ParamsControl;

namespace RepGestionBase
{
	// Ce que le démon donne aux traitements qu'il exécute : lui-même (son pool, le schéma de la base) et les paramètres.
	public class RepEnvironment
	{
		public RepDaemon.RepDaemon Daemon { get; }
		public IParamsValues UserParams { get; }

		/// <summary>
		/// Built anew at each read of ContexteReplicateur.RepEnvironment.
		/// </summary>
		public RepEnvironment(RepDaemon.RepDaemon Daemon, IParamsValues UserParams)
		{
			this.Daemon = Daemon;
			this.UserParams = UserParams;
		}
	}
}
