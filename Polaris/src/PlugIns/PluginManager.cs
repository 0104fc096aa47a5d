using System;
using System.Linq;
using AvForm;

namespace PlugIns
{
	// Les entrées des plugins, trouvées par la fenêtre qu'elles ouvrent
	public class PluginManager
	{
		public static readonly PluginManager DefaultManager = new PluginManager();

		/// <summary>
		/// Returns the first entry whose Form is exactly this type, or null when no entry opens it.
		/// </summary>
		public VFormPluginEntry GetPluginEntry(Type Form)
		{
			return Plugin.GetAllEntries().OfType<VFormPluginEntry>().FirstOrDefault(e => e.Form == Form);
		}
	}
}
