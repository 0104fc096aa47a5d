/*
 * Edits the XML arguments of a database clean-up task and implements ICronConfControl, so
 * EditionTache can host it in place of its raw text box. The constructor first fills a checked
 * list with the base's collections. LoadFromString must come after it: it parses the XML into
 * _Args, ticks the listed collections and copies the other options into the checkboxes, numeric
 * fields and filter box. SaveToString copies the controls back into the same _Args and serializes
 * it. The CheckedChanged handlers enable each dependent input only while its checkbox is ticked.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Windows.Forms;

using CronDesigner.CronDesign;
using Polaris;
using RepGestionSQL;
using TemplateObjet;
using VegaControl;
using solreVo;

namespace CleanBase
{
	public partial class CleanOptions : VUserControl, ICronConfControl
	{
		/// <summary>
		/// Kept between LoadFromString and SaveToString, so any CronArgsTFS property this control
		/// never assigns keeps its loaded value when saved.
		/// </summary>
		private CronArgsTFS _Args = null;

		public CleanOptions()
		{
			InitializeComponent();
			// Items are KeyValuePair of collection number and label: the list shows Value, while
			// the Key is what gets saved.
			checkedListCollections.DisplayMember = "Value";

			// Les collections de la base, les plus anciennes en tête
			if (Utilisateur.Courant != null)
			{
				// The list stays empty when there is no current user; LoadFromString then adds
				// every saved collection by its number.
				using (DbConnection connexion = Utilisateur.Courant.Connexion())
				{
					// Each label is followed by its start date in parentheses, or stands alone
					// when date_debut is null. Collections without a date sort first.
					SQLDirectReader reader = new SQLDirectReader(connexion, "SELECT no_collection, libelle || COALESCE(to_char(date_debut, ' (DD/MM/YYYY)'), '') FROM collection ORDER BY date_debut NULLS FIRST, no_collection");
					reader.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
					{
						while (SqlDataResult.DataReader.Read())
						{
							checkedListCollections.Items.Add(new KeyValuePair<string, string>(SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetString(1)));
						}
					};
					reader.Execute(null);
				}
			}
		}

		public void LoadFromString(string XML)
		{
			// A null or empty string yields a default CronArgsTFS, as for a new task.
			if (XML != "" && XML != null)
			{
				_Args = SerializableXml<CronArgsTFS>.LoadFromXMLWithError(XML) as CronArgsTFS;
			}
			else
			{
				_Args = new CronArgsTFS();
			}

			foreach (string no in _Args.ListeDesCollection)
			{
				// A saved number that no longer matches a listed collection is added with the
				// number as its label, so it stays ticked and is saved again.
				int index = _IndexCollection(no);
				if (index < 0)
				{
					index = checkedListCollections.Items.Add(new KeyValuePair<string, string>(no, no));
				}
				checkedListCollections.SetItemChecked(index, true);
			}

			// Setting Checked raises the handlers below only when the value changes; they enable
			// or disable the matching dependent inputs.
			checkBoxArticle.Checked = _Args.TraitementArticle;
			checkBoxRelicat.Checked = _Args.RelicatCde;
			checkBoxTableArticle.Checked = _Args.TraitementTableArticle;
			checkBoxBon.Checked = _Args.TraitementBon;
			numericMoisBon.PrendValeur(_Args.MoisBon);
			checkBoxCarteP.Checked = _Args.TraitementCarteP;
			numericMoisCarteP.PrendValeur(_Args.MoisCarteP);
			checkBoxBarres.Checked = _Args.Barres;
			numericMoisBarres.PrendValeur(_Args.MoisBarres);
			checkBoxHistorique.Checked = _Args.Historique;
			numericAnnee.PrendValeur(_Args.Annee);
			checkBoxPhoto.Checked = _Args.Photo;
			checkBoxClient.Checked = _Args.TraiementClient;
			textBoxFiltreClient.Text = _Args.FiltreXMLClient;
			checkBoxResync.Checked = _Args.GeneralResyncAfterTraitment;
		}

		public void PostData(string NoProfil)
		{
			return;
		}

		public string SaveToString()
		{
			if (_Args == null)
			{
				_Args = new CronArgsTFS();
			}

			// A fresh list, so collections unticked since loading drop out rather than piling up.
			_Args.ListeDesCollection = new List<string>();
			foreach (KeyValuePair<string, string> collection in checkedListCollections.CheckedItems)
			{
				_Args.ListeDesCollection.Add(collection.Key);
			}

			_Args.TraitementArticle = checkBoxArticle.Checked;
			_Args.RelicatCde = checkBoxRelicat.Checked;
			_Args.TraitementTableArticle = checkBoxTableArticle.Checked;
			_Args.TraitementBon = checkBoxBon.Checked;
			// Value is decimal and the cast drops any fraction.
			_Args.MoisBon = (int)numericMoisBon.Value;
			_Args.TraitementCarteP = checkBoxCarteP.Checked;
			_Args.MoisCarteP = (int)numericMoisCarteP.Value;
			_Args.Barres = checkBoxBarres.Checked;
			_Args.MoisBarres = (int)numericMoisBarres.Value;
			_Args.Historique = checkBoxHistorique.Checked;
			_Args.Annee = (int)numericAnnee.Value;
			_Args.Photo = checkBoxPhoto.Checked;
			_Args.TraiementClient = checkBoxClient.Checked;
			_Args.FiltreXMLClient = textBoxFiltreClient.Text;
			_Args.GeneralResyncAfterTraitment = checkBoxResync.Checked;

			return _Args.ToXml();
		}

		/// <summary>
		/// Linear search on the item Key; returns -1 when no item has that number.
		/// </summary>
		private int _IndexCollection(string No)
		{
			for (int i = 0; i < checkedListCollections.Items.Count; i++)
			{
				if (((KeyValuePair<string, string>)checkedListCollections.Items[i]).Key == No)
				{
					return i;
				}
			}
			return -1;
		}

		private void checkBoxArticle_CheckedChanged(object sender, System.EventArgs e)
		{
			// Disabling the box does not clear it: SaveToString still writes its Checked value.
			checkBoxRelicat.Enabled = checkBoxArticle.Checked;
		}

		private void checkBoxBon_CheckedChanged(object sender, System.EventArgs e)
		{
			numericMoisBon.Enabled = checkBoxBon.Checked;
		}

		private void checkBoxCarteP_CheckedChanged(object sender, System.EventArgs e)
		{
			numericMoisCarteP.Enabled = checkBoxCarteP.Checked;
		}

		private void checkBoxBarres_CheckedChanged(object sender, System.EventArgs e)
		{
			numericMoisBarres.Enabled = checkBoxBarres.Checked;
		}

		private void checkBoxHistorique_CheckedChanged(object sender, System.EventArgs e)
		{
			numericAnnee.Enabled = checkBoxHistorique.Checked;
		}

		private void checkBoxClient_CheckedChanged(object sender, System.EventArgs e)
		{
			textBoxFiltreClient.Enabled = checkBoxClient.Checked;
		}
	}
}
