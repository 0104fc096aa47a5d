using LienSGBDM.UIs;

namespace AvTextBox
{
	// Zone de saisie d'un numéro de téléphone.
	public class AvPhone : SchemaTextBox
	{
		public long? NoPays { get; set; }

		public string Number
		{
			get { return Text; }
			// Null becomes empty text.
			set { Text = value ?? ""; }
		}
	}
}
