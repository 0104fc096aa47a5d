/*
 * Key-value store for one web caller. Every read and write locks the dictionary, because requests
 * run on pool threads. Setting null removes the key.
 */
using System.Collections.Generic;
using TemplateObjet.API;

namespace RepDaemon.WebService2
{
	// La session d'un appelant du service web (son cookie sessionId)
	public class SessionWeb : IWebServiceSession
	{
		private Dictionary<string, object> _Donnees = new Dictionary<string, object>();

		public T GetData<T>(string Key, T DefaultValue)
		{
			lock (_Donnees)
			{
				object valeur;
				// A value stored under another type makes the cast throw.
				return _Donnees.TryGetValue(Key, out valeur) ? (T)valeur : DefaultValue;
			}
		}

		public void SetData<T>(string Key, T Value)
		{
			lock (_Donnees)
			{
				if (Value == null)
				{
					_Donnees.Remove(Key);
				}
				else
				{
					_Donnees[Key] = Value;
				}
			}
		}
	}
}
