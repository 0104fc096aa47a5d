using System.ComponentModel;
using LoadResources;

namespace AvForm
{
	// Les textes d'une fenêtre, traduits
	public class VCtrlCvs : Component
	{
		/// <summary>
		/// Every text goes through LoadPack; the component keeps none itself.
		/// </summary>
		public string SearchTranslate(string Texte)
		{
			return LoadPack.Translate(Texte);
		}
	}
}
