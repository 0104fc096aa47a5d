/*
 * Roles a template button can take; Aucun leaves the caption unchanged.
 */
namespace ZalvarenControl
{
	public enum VButtonTemplateType
	{
		Aucun,
		Creer,
		Modifier,
		Supprimer,
		Restaurer,
		Selectionner,
		Fermer,
		Voir
	}
}
