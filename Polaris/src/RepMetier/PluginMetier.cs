namespace RepMetier
{
	// Extension d'un objet métier, passée à sa construction ; aucune partie n'en déclare.
	public class PluginMetier
	{
	}
}
