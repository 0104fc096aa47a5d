using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Windows.Forms;
using AvForm;
using LienSGBDM;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier;

namespace TemplateRecord
{
	// La fiche d'un objet métier, ouverte par une liste : créé (CreationMetier) ou lu (ModificationMetier) puis montré (DataLoaded) ;
	// Enregistrer le prépare (PrepareData), le contrôle (CheckData) et le sauvegarde. La suppression met les lignes en quarantaine ou les en sort.
	public class RecordMetier : UserControl, IBrowseRecordFormTemplate
	{
		/// <summary>
		/// Null for a creation and for a clone until it is saved.
		/// </summary>
		protected object _Reference;
		protected ToolTip vToolTip = new ToolTip();
		private CMetier _Metier;
		private DescriptionTable _TableSchema;
		private bool _Validee;
		private bool _Again;
		private Form _Proprietaire;
		private VForm _Fenetre;

		protected virtual string GetSQLTableName()
		{
			return "";
		}

		protected virtual string GetTitleOnCreate()
		{
			return "";
		}

		protected virtual string GetTitleOnUpdate()
		{
			return "";
		}

		protected virtual void OnOpeningCreation()
		{
		}

		protected virtual CMetier CreationMetier()
		{
			return null;
		}

		protected virtual CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
		{
			return null;
		}

		protected virtual void DataLoaded(object LoadedData)
		{
		}

		protected virtual void PrepareData()
		{
		}

		protected virtual bool CheckData()
		{
			return true;
		}

		// La description de la table de la fiche (longueurs des colonnes)
		public DescriptionTable TableSchema
		{
			get
			{
				// Loaded once on first use; in design mode or with no current user it stays null
				// and is tried again on the next access.
				if (_TableSchema == null && !Parametre.Params.DesignMode && Polaris.Utilisateur.Courant != null)
					_TableSchema = ((SqlConnectionsPool)new ContexteFrontEnd(null).Pool).BaseSchema.ReturnObject(GetSQLTableName());
				return _TableSchema;
			}
		}

		public string Titre { get; private set; } = "";

		// La fenêtre de la fiche ; LoadData la montre au-dessus de Owner
		public VForm CreateRecordWindow(Form Owner)
		{
			_Proprietaire = Owner;
			// Kept so LoadData can show it; LoadData before CreateRecordWindow shows no window.
			return _Fenetre = new FenetreFiche(this);
		}

		public void SetBrowseContext(object Context)
		{
		}

		public void LoadData(object Reference, bool Clone, string Options)
		{
			// Null and empty both mean creation.
			_Reference = Convert.ToString(Reference) == "" ? null : Reference;
			if (_Reference == null)
			{
				_Metier = CreationMetier();
				// DataLoaded runs before OnOpeningCreation, so the creation hook sees the filled
				// fields.
				DataLoaded(_Metier);
				OnOpeningCreation();
				Titre = GetTitleOnCreate();
			}
			else
			{
				_Metier = ModificationMetier(new SQLDirectReader(SGBDM.ListeConnexions, ""));
				if (Clone)
				{
					// The reference is cleared so the copy is handled as a creation from here on.
					_Metier.DevientCopie();
					_Reference = null;
				}
				DataLoaded(_Metier);
				Titre = Clone ? GetTitleOnCreate() : GetTitleOnUpdate();
			}
			_Fenetre?.ShowOwned(_Proprietaire);
		}

		// Enregistre la fiche ; faux si ses données sont refusées (les erreurs sont montrées sur leurs zones)
		public bool Enregistre()
		{
			// PrepareData runs first so CheckData sees the prepared values; a refusal saves
			// nothing and leaves _Validee unchanged.
			PrepareData();
			if (!CheckData())
				return false;
			_Metier.Sauvegarde(new ContexteFrontEnd(null));
			_Validee = true;
			return true;
		}

		public bool GetIfRecordValidated()
		{
			return _Validee;
		}

		public bool GetIfWantToBeRecalled()
		{
			return _Again;
		}

		public void SetAgainFlag(bool Again)
		{
			_Again = Again;
		}

		public object GetActiveReference()
		{
			// After a creation the object's key stands in for the reference; an empty string when
			// there is no object.
			return _Reference ?? _Metier?.Cle ?? "";
		}

		public List<long> TagSelect { get; } = new List<long>();

		public void DeleteRecord(object[] Nos, object[] Quarantaines, EventHandler Apres)
		{
			Instructions instructions = new Instructions();
			for (int i = 0; i < Nos.Length; i++)
				instructions.Add(new InstructionQuarantaine(GetSQLTableName(), Convert.ToString(Nos[i]), Convert.ToString(Quarantaines[i]) == "0" ? TypeQuarantaine.Quarantaine : TypeQuarantaine.Restauration));
			using (DbConnection connexion = SGBDM.ListeConnexions.GetConnection())
				Replicateur.Applique(connexion, instructions);
			Apres?.Invoke(this, EventArgs.Empty);
		}
	}
}
