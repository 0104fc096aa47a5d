namespace TemplateRecord.Block
{
	// Un bloc de saisie de l'objet métier T
	public interface IBlockSaisie<T>
	{
		/// <summary>
		/// The business object of type T the block edits.
		/// </summary>
		T Metier { get; }
	}
}
