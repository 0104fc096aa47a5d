using System;

namespace TemplateObjet.ParamsControl
{
	// Contrôle dont la valeur change sans validation : il prévient par DataChanged.
	public interface IHotModifiableCtrl
	{
		/// <summary>
		/// Raised on each change, not only on validation.
		/// </summary>
		event EventHandler DataChanged;
		void SelectToCorrect();
		void OnDataChanged();
	}
}
