namespace RepMetier
{
	// L'écriture des lignes nouvelles d'une table : insertion, ou mise à jour de la ligne aux mêmes valeurs si elle existe.
	public enum TypeInsWrite
	{
		/// <summary>
		/// First member, so a TRefTable whose TypeInsWrite is never set inserts.
		/// </summary>
		Insert,
		InsertUpdateMagic
	}
}
