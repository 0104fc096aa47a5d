namespace logger
{
	// Une erreur par son numéro de message.
	public class UEG_Error
	{
		public int No { get; }

		/// <summary>
		/// The number is kept as given; nothing here checks it against a message table.
		/// </summary>
		public UEG_Error(int No)
		{
			this.No = No;
		}
	}
}
