/*
 * RefMappage window whose translated title names brand correspondences.
 */
using LoadResources;

namespace Referencier.TableRef
{
	public class RefMarque : RefMappage
	{
		public RefMarque()
		{
			Text = LoadPack.Translate("Correspondances des marques");
		}
	}
}
