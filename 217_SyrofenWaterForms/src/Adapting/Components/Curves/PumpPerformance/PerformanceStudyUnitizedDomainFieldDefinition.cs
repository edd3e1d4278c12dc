/*
 * Gives a unitized domain field an edit session, with its NumericFormatter passed through to the
 * base class. BeginEdit clears the inherited pending and previous values. Ok writes the pending
 * value to the current element, and Cancel writes back the previous value.
 */
namespace Syrofen.Water.Forms.Adapting.Components.Curves.PumpPerformance
{
	#region Using Directives

	using System;

	using Syrofen.Domain;
	using Syrofen.Domain.LibraryObjects;
	using Syrofen.Framework.Adapting;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;

	#endregion

	public class PerformanceStudyUnitizedDomainFieldDefinition : UnitizedDomainFieldDefinition, IPerformanceStudyFieldDefinition
	{
		public string FieldName { get; private set; }

		#region Class Members

		public PerformanceStudyUnitizedDomainFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, String aname, String fieldName, Object adefaultValue, NumericFormatter aformatter)
			: base(aeditormodel, anattribute, aname, adefaultValue, aformatter)
		{
			FieldName = fieldName;
		}

		#endregion

		#region IPerformanceStudyFieldDefinition Members

		public void Ok()
		{
			// Ok is a no-op when no value was set after BeginEdit.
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
			// Cancel is a no-op when no previous value was held, so the attribute stays as it is.
			if (m_editvalueold != null)
			{
				SetAttributeValue(((IDomainElementEditorModel)this.EditorModel).ElementId, m_editvalueold);
			}
		}

		#endregion
	}
}
