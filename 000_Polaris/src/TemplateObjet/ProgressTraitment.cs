namespace TemplateObjet
{
	// Suivi d'un traitement ; le démon n'en affiche rien.
	public class ProgressTraitment
	{
	}
}
