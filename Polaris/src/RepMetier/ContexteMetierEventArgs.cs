/*
 * Event data carrying the business context in which the object is being saved.
 */
using System;
using RepGestionBase;

namespace RepMetier
{
	public class ContexteMetierEventArgs : EventArgs
	{
		public ContexteMetier ContexteMetier { get; }

		public ContexteMetierEventArgs(ContexteMetier ContexteMetier)
		{
			this.ContexteMetier = ContexteMetier;
		}
	}
}
