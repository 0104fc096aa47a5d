/*
 * A VButton whose caption is set from its template role, translated, each time the role is
 * assigned.
 */
using LoadResources;

namespace ZalvarenControl
{
	// Bouton d'un modèle : son texte suit son rôle
	public class VButtonTemplate : VButton
	{
		private VButtonTemplateType _ButtonTemplate;

		public VButtonTemplateType ButtonTemplate
		{
			get { return _ButtonTemplate; }
			set
			{
				_ButtonTemplate = value;
				// Aucun and any value without a case leave the current text as it is. The & in
				// each caption marks the access key letter.
				switch (value)
				{
					case VButtonTemplateType.Creer: Text = LoadPack.Translate("&Créer"); break;
					case VButtonTemplateType.Modifier: Text = LoadPack.Translate("&Modifier"); break;
					case VButtonTemplateType.Supprimer: Text = LoadPack.Translate("&Supprimer"); break;
					case VButtonTemplateType.Restaurer: Text = LoadPack.Translate("&Restaurer"); break;
					case VButtonTemplateType.Selectionner: Text = LoadPack.Translate("S&électionner"); break;
					case VButtonTemplateType.Fermer: Text = LoadPack.Translate("&Fermer"); break;
					case VButtonTemplateType.Voir: Text = LoadPack.Translate("&Voir"); break;
				}
			}
		}
	}
}
