/*
 * Adds an edit session to a date-time domain field. BeginEdit clears the inherited pending value
 * (m_editvalue) and previous value (m_editvalueold). Ok writes the pending value to the edited
 * element, and Cancel writes the previous value back.
 */
namespace Syrofen.Water.Forms.Adapting.Components.Curves.PumpPerformance
{
	#region Using Directives

	using System;

	using Syrofen.Domain;
	using Syrofen.Domain.LibraryObjects;
	using Syrofen.Framework.Adapting;
	using Syrofen.Support.Support;

	#endregion

	public class PerformanceStudyDomainDateTimeFieldDefinition : DomainDateTimeFieldDefinition, IPerformanceStudyFieldDefinition
	{
		public string FieldName { get; private set; }

		public PerformanceStudyDomainDateTimeFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, String aname, String fieldName, Object adefaultValue)
			: base(aeditormodel, anattribute, aname, adefaultValue)
		{
			// FieldName is kept apart from aname, which goes to the base class.
			FieldName = fieldName;
		}

		#region IPerformanceStudyFieldDefinition Members

		public void Ok()
		{
			// A null pending value means nothing was set after BeginEdit, so Ok leaves the
			// attribute unchanged.
			if (m_editvalue != null)
			{
				SetAttributeValue(((IDomainElementEditorModel)this.EditorModel).ElementId, m_editvalue);
			}
		}

		public void BeginEdit()
		{
			m_editvalue = null;
			m_editvalueold = null;
		}

		public void Cancel()
		{
			// With no previous value held, Cancel has nothing to restore and writes nothing.
			if (m_editvalueold != null)
			{
				SetAttributeValue(((IDomainElementEditorModel)this.EditorModel).ElementId, m_editvalueold);
			}
		}

		#endregion
	}
}
