namespace RepGestionSQL.Rgpd
{
	// Base des objets qui portent des données personnelles (RGPD)
	public class Rgpd
	{
	}
}
