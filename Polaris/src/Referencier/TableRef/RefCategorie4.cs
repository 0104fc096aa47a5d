/*
 * RefMappage window whose translated title names category 4 correspondences.
 */
using LoadResources;

namespace Referencier.TableRef
{
	public class RefCategorie4 : RefMappage
	{
		public RefCategorie4()
		{
			Text = LoadPack.Translate("Correspondances de la catégorie 4");
		}
	}
}
