using System.Windows.Forms;
using LoadResources;
using logger;
using TemplateObjet;

namespace AvForm
{
	// Bulle d'erreur montrée sur le contrôle en faute.
	public class VCtrlHotSpot
	{
		private static ToolTip _Bulle;

		// Nombre de bulles montrées depuis le démarrage
		public static int Montrees { get; private set; }

		public VCtrlHotSpot(Control Ctrl, long NoMessage)
		{
			// NoMessage is read as an EnumMessages value; its description is the message.
			_Affiche(Ctrl, LoadPack.Translate("Erreur"), EnumDescription.ReturnDescription((EnumMessages)NoMessage), ToolTipIcon.Error);
		}

		public VCtrlHotSpot(Control Ctrl, UEG_Error Erreur) : this(Ctrl, Erreur.No)
		{
		}

		public VCtrlHotSpot(Control Ctrl, VHotSpot.ControlError Erreur)
		{
			_Affiche(Ctrl, LoadPack.Translate("Erreur"), LoadPack.Translate("Aucune donnée saisie."), ToolTipIcon.Error);
		}

		/// <summary>
		/// Always shown with the warning icon.
		/// </summary>
		public VCtrlHotSpot(Control Ctrl, string Titre, string Message, VCtrlHotSpotMode Mode)
		{
			_Affiche(Ctrl, Titre, Message, ToolTipIcon.Warning);
		}

		// Chaque bulle a sa fenêtre, qui remplace la précédente : Mono ne remonte pas une bulle déjà montrée au-dessus des
		// fenêtres ouvertes depuis. Un contrôle hors de toute fenêtre (un bloc qui n'est pas montré) n'a pas de bulle.
		private static void _Affiche(Control Ctrl, string Titre, string Message, ToolTipIcon Icone)
		{
			// Counted even when the control has no form and no bubble is shown.
			Montrees++;
			if (Ctrl.FindForm() == null)
				return;
			// Only one bubble exists at a time: the previous one is disposed first.
			_Bulle?.Dispose();
			_Bulle = new ToolTip { IsBalloon = true, ToolTipTitle = Titre, ToolTipIcon = Icone };
			// Shown under the middle of the control, for 5000 ms.
			_Bulle.Show(Message, Ctrl, Ctrl.Width / 2, Ctrl.Height, 5000);
		}
	}
}
