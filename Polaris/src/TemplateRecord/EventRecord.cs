/*
 * Event data that carries an IBrowseRecordFormTemplate, set once in the constructor.
 */
using System;

namespace TemplateRecord
{
	public class EventRecord : EventArgs
	{
		public readonly IBrowseRecordFormTemplate Record;

		public EventRecord(IBrowseRecordFormTemplate Record)
		{
			this.Record = Record;
		}
	}
}
