namespace RepGestionBase.Replication
{
	// Ce que rend une opération du réplicateur ; les parties ne le lisent pas.
	public class NoReturns
	{
	}
}
