/*
 * Values for the Modifiable property of a Diaporama; only one is defined.
 */
namespace SqlPhotosCollection
{
	public enum DiaporamaModifiableState
	{
		CreationFromExplorerAndWebAccess
	}
}
