/*
 * Clone gives a shallow copy made by MemberwiseClone.
 */
using System;

namespace ralrifen_Referencier.Common
{
	public class Arrondi : ICloneable
	{
		public object Clone()
		{
			return MemberwiseClone();
		}
	}
}
