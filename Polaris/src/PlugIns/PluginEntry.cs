/*
 * Empty base for every plugin entry; callers test for the concrete kind.
 */
namespace PlugIns
{
	public abstract class PluginEntry
	{
	}
}
