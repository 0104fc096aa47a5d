namespace ralrifen_Referencier.Common
{
	// Un paramètre d'une importation : son option, sa valeur et la norme EDI de l'importation
	public class InfoParam
	{
		public OptionImportion OptionImportion { get; set; }
		public object Donnee { get; set; }
		/// <summary>
		/// Unset, this is NormeEDI.Aucune, the enum's zero value.
		/// </summary>
		public NormeEDI Imp { get; set; }
	}
}
