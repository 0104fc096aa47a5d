/*
 * Typed task arguments: the XML is deserialized into T for Run to read, and the default arguments
 * are the XML of a new T.
 */
using System;
using TemplateObjet;

namespace RepGestionBase
{
	public abstract class CronTacheWithArgs<T> : CronTache where T : SerializableXml<T>
	{
		protected T _Configuration;

		internal override void LoadArguments(string XML)
		{
			_Configuration = (T)SerializableXml<T>.LoadFromXMLWithError(XML);
		}

		internal override string ArgumentsParDefaut()
		{
			return Activator.CreateInstance<T>().ToXml();
		}
	}
}
