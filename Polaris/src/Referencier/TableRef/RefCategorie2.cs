/*
 * RefMappage window whose translated title names category 2 correspondences.
 */
using LoadResources;

namespace Referencier.TableRef
{
	public class RefCategorie2 : RefMappage
	{
		public RefCategorie2()
		{
			Text = LoadPack.Translate("Correspondances de la catégorie 2");
		}
	}
}
