/*
 * RefMappage window whose translated title names season correspondences.
 */
using LoadResources;

namespace Referencier.TableRef
{
	public class RefSaison : RefMappage
	{
		public RefSaison()
		{
			Text = LoadPack.Translate("Correspondances des saisons");
		}
	}
}
