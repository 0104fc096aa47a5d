/*
 * RefMappage window whose translated title names store correspondences.
 */
using LoadResources;

namespace Referencier.TableRef
{
	public class RefMagasin : RefMappage
	{
		public RefMagasin()
		{
			Text = LoadPack.Translate("Correspondances des magasins");
		}
	}
}
