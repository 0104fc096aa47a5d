namespace RepCommon
{
	// La taille des photos d'une liste web, 1 la plus petite
	public enum PhotoSize
	{
	}
}
