using System;

namespace TemplateObjet
{
	// Une donnée passée à un évènement, que ses abonnés peuvent changer
	public class TemplateEventArgs<T> : EventArgs
	{
		public T Data { get; set; }

		public TemplateEventArgs(T Data)
		{
			this.Data = Data;
		}
	}
}
