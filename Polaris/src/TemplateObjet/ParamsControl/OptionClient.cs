namespace TemplateObjet.ParamsControl
{
	// Les paramètres (table parametre) des clients
	public class OptionClient
	{
		private IParamsValues _Valeurs;

		public OptionClient(IParamsValues Valeurs)
		{
			_Valeurs = Valeurs;
		}

		// Le type de carte (no_typecarte) donné à un client créé, "" sans carte
		public string CarteDefaut
		{
			// An absent parameter gives "", the same as an empty one.
			get { return _Valeurs.GetParametre("CarteDefaut") ?? ""; }
		}
	}
}
