using System;
using System.Collections.Generic;

namespace PlugIns
{
	public abstract class Plugin
	{
		protected abstract PluginEntry[] GetEntries();

		// Nom du plugin (celui de son assemblage d'origine)
		protected virtual string GetName()
		{
			return GetType().Namespace;
		}

		public static List<PluginEntry> GetAllEntries()
		{
			List<PluginEntry> entries = new List<PluginEntry>();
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
