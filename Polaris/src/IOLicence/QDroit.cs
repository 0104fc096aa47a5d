namespace IOLicence
{
	// Un droit que demande une opération, et le droit qui la valide sans question
	public class QDroit
	{
		public CSTRights Droit { get; }
		public CSTRights Validation { get; }

		/// <summary>
		/// Both rights are stored as given; neither is checked here.
		/// </summary>
		public QDroit(CSTRights Droit, CSTRights Validation)
		{
			this.Droit = Droit;
			this.Validation = Validation;
		}
	}
}
