using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AvForm;
using TemplateRecord;

namespace Listes
{
	// La fiche de suppression qu'une liste nomme par TypeFormSaisie : elle n'a pas de fenêtre, elle supprime les lignes (DeleteRecord)
	public class BrowseDeleteFormTemplate : IBrowseRecordFormTemplate
	{
		public virtual VForm CreateRecordWindow(Form Owner)
		{
			// There is no window: callers get null.
			return null;
		}

		public virtual void SetBrowseContext(object Data)
		{
		}

		public virtual void LoadData(object Reference, bool Clone, string Options)
		{
		}

		public virtual bool GetIfRecordValidated()
		{
			// With both false, no record counts as validated and the form is not called again.
			return false;
		}

		public virtual bool GetIfWantToBeRecalled()
		{
			return false;
		}

		public virtual object GetActiveReference()
		{
			return null;
		}

		public List<long> TagSelect { get; } = new List<long>();

		public virtual void SetAgainFlag(bool Again)
		{
		}

		/// <summary>
		/// Override this to delete. The base does nothing and never calls WhenFinishCall.
		/// </summary>
		public virtual void DeleteRecord(object[] reference, object[] Quarantaine, EventHandler WhenFinishCall)
		{
		}
	}
}
