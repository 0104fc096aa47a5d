using System.ComponentModel;

namespace Parametre
{
	public static class Params
	{
		// Vrai dans le concepteur de fenêtres : rien n'y lit la base
		public static bool DesignMode
		{
			// Design time only while a designer hosts the code.
			get { return LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
		}
	}
}
