/*
 * RefMappage window whose translated title names category 1 correspondences.
 */
using LoadResources;

namespace Referencier.TableRef
{
	public class RefCategorie1 : RefMappage
	{
		public RefCategorie1()
		{
			Text = LoadPack.Translate("Correspondances de la catégorie 1");
		}
	}
}
