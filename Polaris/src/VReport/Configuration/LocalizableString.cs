/*
 * Keeps one text per culture name. A culture without its own text gets whichever stored text the
 * dictionary yields first, and an empty store gives "".
 */
using System.Collections.Generic;
using System.Globalization;

namespace VReport.Configuration
{
	public class LocalizableString
	{
		private Dictionary<string, string> _Values = new Dictionary<string, string>();

		public string this[CultureInfo Culture]
		{
			get
			{
				string value;
				if(_Values.TryGetValue(Culture.Name, out value))
					return value;
				foreach(string other in _Values.Values)
					return other;
				return "";
			}
			set
			{
				_Values[Culture.Name] = value;
			}
		}
	}
}
