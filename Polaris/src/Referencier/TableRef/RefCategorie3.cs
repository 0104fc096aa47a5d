/*
 * RefMappage window whose translated title names category 3 correspondences.
 */
using LoadResources;

namespace Referencier.TableRef
{
	public class RefCategorie3 : RefMappage
	{
		public RefCategorie3()
		{
			Text = LoadPack.Translate("Correspondances de la catégorie 3");
		}
	}
}
