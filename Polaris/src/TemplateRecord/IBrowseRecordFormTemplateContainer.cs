namespace TemplateRecord
{
	// La fenêtre d'une fiche
	public interface IBrowseRecordFormTemplateContainer
	{
		/// <summary>
		/// The fiche this window hosts.
		/// </summary>
		IBrowseRecordFormTemplate GetContain();
	}
}
