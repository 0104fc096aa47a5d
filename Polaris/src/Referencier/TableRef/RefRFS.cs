/*
 * RefMappage window whose translated title names RFS correspondences.
 */
using LoadResources;

namespace Referencier.TableRef
{
	public class RefRFS : RefMappage
	{
		public RefRFS()
		{
			Text = LoadPack.Translate("Correspondances des RFS");
		}
	}
}
