// Remplaçant de l'afficheur client de la caisse : chaque donnée qui lui est envoyée s'écrit en une ligne
// "texte : montant symbole" dans le fichier que nomme son port (OptionIDirect.PortAfficheur).
using System.Globalization;
using System.IO;

namespace ImpressionDirect.Afficheur
{
	public class GestionAfficheur
	{
		public class FileVente
		{
			public void Enqueue(DonneeVente Donnee)
			{
				lock (this)
					File.AppendAllText(ParamIDirect.OptionIDirect.PortAfficheur.Fichier, string.Format(CultureInfo.GetCultureInfo("fr-FR"), "{0}{1} : {2:N2} {3}\n", Donnee.Total ? "* " : "", Donnee.Text, Donnee.PrixTotal, Donnee.Symbole));
			}
		}

		public static GestionAfficheur AfficheurEnCours { get; } = new GestionAfficheur();

		public bool ModeVente { get; set; }
		public FileVente QueueVente { get; } = new FileVente();
	}
}
