using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AvForm;

namespace TemplateRecord
{
	// La fiche qu'une liste ouvre par le nom de son type (TypeFormSaisie)
	public interface IBrowseRecordFormTemplate
	{
		VForm CreateRecordWindow(Form Owner);
		void SetBrowseContext(object Context);
		/// <summary>
		/// A null or empty Reference means creation; Clone loads the object and then treats it as
		/// new.
		/// </summary>
		void LoadData(object Reference, bool Clone, string Options);
		bool GetIfRecordValidated();
		bool GetIfWantToBeRecalled();
		object GetActiveReference();
		List<long> TagSelect { get; }
		void SetAgainFlag(bool Again);
		void DeleteRecord(object[] Nos, object[] Quarantaines, EventHandler Apres);
	}
}
