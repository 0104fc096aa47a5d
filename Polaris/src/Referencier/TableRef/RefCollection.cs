/*
 * RefMappage window whose translated title names collection correspondences.
 */
using LoadResources;

namespace Referencier.TableRef
{
	public class RefCollection : RefMappage
	{
		public RefCollection()
		{
			Text = LoadPack.Translate("Correspondances des collections");
		}
	}
}
