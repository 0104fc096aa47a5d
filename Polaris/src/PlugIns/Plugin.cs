/*
 * Gathers the entries of every plugin: each concrete subclass of Plugin in this assembly is
 * created with its parameterless constructor and gives its entries, which are put together in the
 * order the assembly lists its types.
 */
using System;
using System.Collections.Generic;

namespace PlugIns
{
	public abstract class Plugin
	{
		protected virtual string GetName()
		{
			return GetType().Namespace;
		}

		protected abstract PluginEntry[] GetEntries();

		public static List<PluginEntry> GetAllEntries()
		{
			List<PluginEntry> entries = new List<PluginEntry>();
			// Each call scans the types again and makes new plugin instances, so the entries
			// returned are new objects every time.
			foreach (Type type in typeof(Plugin).Assembly.GetTypes())
			{
				if (type.IsSubclassOf(typeof(Plugin)) && !type.IsAbstract)
				{
					entries.AddRange(((Plugin)Activator.CreateInstance(type)).GetEntries());
				}
			}
			return entries;
		}
	}
}
