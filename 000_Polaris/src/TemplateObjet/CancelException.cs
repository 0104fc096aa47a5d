using System;

namespace TemplateObjet
{
	// Levée par CancelCheck quand le traitement a été annulé
	public class CancelException : Exception
	{
	}
}
