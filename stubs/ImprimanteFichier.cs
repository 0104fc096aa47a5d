// Remplaçant des imprimantes de la caisse (tickets, chèques) : ce qui leur est envoyé s'ajoute au fichier que nomme
// leur port (paramètre OptionIDirect), une ligne par ligne imprimée, suivie d'une ligne de coupe.
using System.Collections.Generic;
using System.IO;

namespace ImpressionDirect
{
	public static class ImprimanteFichier
	{
		private static readonly object _Verrou = new object();

		public static void Imprime(PortImpression Port, IEnumerable<string> Lignes)
		{
			lock (_Verrou)
			{
				File.AppendAllLines(Port.Fichier, Lignes);
				File.AppendAllText(Port.Fichier, "--------\n");
			}
		}
	}
}
