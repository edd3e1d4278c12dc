/*
 * Supplies an enumerated member whose new fields are bound to whichever alternative the active
 * scenario picks for the stored alternative type. The constructor keeps the field manager and
 * alternative type id, and NewField reads both each time it makes a field.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
	internal sealed class GenericDomainElementEnumeratedMember : EnumeratedMemberBase
	{
		public GenericDomainElementEnumeratedMember(
			IEnumeratedTypeMember enumeratedTypeMember,
			IField parentAttribute, int elementTypeId, int alternativeTypeId,
			IFieldManager fieldManager)
			: base(enumeratedTypeMember, parentAttribute, elementTypeId)
		{
			_fieldManager = fieldManager;
			_alternativeTypeId = alternativeTypeId;
		}

		protected override IField NewField(string fieldTypeName)
		{
			IScenarioManager sm = FieldManager.DomainDataSet.ScenarioManager;
			// The active scenario is read on every call, so a field made after the active scenario
			// changes binds to that scenario's alternative.
			int activeAlternativeId = ((IScenario)sm.Element(sm.ActiveScenarioID)).AlternativeID(AlternativeTypeID);
			return FieldManager.AlternativeField(fieldTypeName, AlternativeTypeID,
				ElementTypeID, activeAlternativeId);
		}

		private IFieldManager FieldManager
		{
			get { return _fieldManager; }
		}

		private IFieldManager _fieldManager;

		private int AlternativeTypeID
		{
			get { return _alternativeTypeId; }
		}

		private int _alternativeTypeId;
	}
}
