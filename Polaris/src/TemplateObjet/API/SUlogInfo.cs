/*
 * Wraps a ULog in a ULogInfo; a null log gives empty text.
 */
using logger;

namespace TemplateObjet.API
{
	public static class SUlogInfo
	{
		public static ULogInfo GetUlogInfo(ULog ULog)
		{
			return new ULogInfo(ULog);
		}
	}
}
