namespace IOLicence
{
	// La licence du poste : sans clé, un seul magasin
	public class Licence
	{
		/// <summary>
		/// Fixed at one; nothing in this class sets another count.
		/// </summary>
		public int Magasins { get; } = 1;
	}
}
