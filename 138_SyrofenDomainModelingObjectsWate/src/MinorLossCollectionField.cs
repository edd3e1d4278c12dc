/*
 * Stores per-element lists of minor-loss entries and keeps a cached composite coefficient in sync
 * with them. A composite is the sum of quantity times the referenced support element's
 * coefficient. Each SetValue writes the new composite into the calculated-coefficient field for
 * the active alternative, except during fast-forward bulk operations.
 * BulkReComputeCachedCoefficient redoes that for every physical alternative. The alternative
 * subclass pins reads and writes to one fixed alternative id.
 */
#region Imports

using System.Data;
using System.Data.OleDb;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;

#endregion

namespace Syrofen.Domain.ModelingObjects.Water
{
	#region MinorLossCollection

	public class MinorLossCollectionField : DomainElementCollectionFieldBase
	{
		/// <summary>
		/// Support element type whose HmiMinorLossCoefficient field supplies the per-entry
		/// coefficient.
		/// </summary>
		private const int MinorLossCoefficientSupportElementTypeID = 101;

		private IField m_minorLossCoefficientFld = null;

		/// <summary>
		/// Alternative the cached composite is written to. It starts from the active scenario and
		/// can be replaced through the property or the subclass constructor.
		/// </summary>
		protected int activeAlternativeID;
		private int m_intCalculatedMinorLossFieldTypeID = 0;

		public int ActiveAlternativeID
		{
			get
			{
				return activeAlternativeID;
			}
			set
			{
				activeAlternativeID = value;
			}
		}

		public MinorLossCollectionField (IDomainDataSet domainDataSet, IFieldType fieldType, 
			IDomainElementType domainElementType, 
			IAlternativeRecordDataBroker alternativeRecordDataBroker)
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			// Resolves the active scenario's alternative of this field's alternative type at
			// construction time. Later scenario changes do not update it.
			activeAlternativeID = ((IScenario)base.DomainDataSet.ScenarioManager.Element(ActiveScenarioID())).AlternativeID(base.AlternativeType.Id);
			
		}

		public override void SetValue (int elementID, bool makeLocal, object value)
		{
			// The base write comes first, so the collection is stored even when the cached
			// composite update below is skipped.
			base.SetValue (elementID, makeLocal, value);

			// Update calculated field in Local (Result/<Alternative>) records
			if (((IDomainDataSetBulkOperations)DomainDataSet).CurrentBulkOperationState == BulkOperationType.FastForward)
			{
				return;  // We're fast-forwarding changes.  Skip cache update step
			}

			// The composite is computed from the value just written, cast to a collection list
			// manager. It is stored with the same makeLocal flag in the active alternative.
			AlternativeRecordDataBroker.SetValue(elementID, ActiveAlternativeID, CalculatedMinorLossFieldTypeID, 
				makeLocal, GetCompositeMinorLoss((ICollectionFieldListManager)value, MinorLossCoefficientField));
		}

		public void BulkReComputeCachedCoefficient()
		{
			// Every physical alternative is processed, not only the active one.
			HmIDCollection alternativeIDs = DomainDataSet.AlternativeManager("Physical").ElementIDs();

			for (int i = 0; i < alternativeIDs.Count; i++)
			{
				IField countField = DomainDataSet.FieldManager.AlternativeField(
					"MinorLossCoefficientCollectionCount", "Physical", DomainElementType.Name, alternativeIDs[i]);
				IField isLocalField = DomainDataSet.FieldManager.AlternativeField(
					"IsLocal", "Physical", DomainElementType.Name, alternativeIDs[i]);
				IField collectionField = DomainDataSet.FieldManager.AlternativeField(
					"MinorLossCoefficientCollection", "Physical", DomainElementType.Name, alternativeIDs[i]);
		
				FilterContextCollection _filterContextCollection = new FilterContextCollection();
				// Only elements local in this alternative with at least one entry are recomputed.
				// Elements with empty or inherited collections keep whatever calculated value is
				// already stored.
				_filterContextCollection.AdditionalFilterSQL = "IsLocal = True AND MinorLossCoefficientCollectionCount > 0";
				_filterContextCollection.AdditionalFilterStringToFieldsMap["MinorLossCoefficientCollectionCount"] = countField;
				_filterContextCollection.AdditionalFilterStringToFieldsMap["IsLocal"] = isLocalField;

				// The delayed id collection is disposed when the loop ends.
				using (IHmIDDelayedCollection localIds = 
					   DomainDataSet.DomainElementManager(DomainElementType.Name).SelectElementIDs(
						   new SortContextCollection(), _filterContextCollection))
				{
					for (int h = 0; h < localIds.Count; h++)
					{
						int elementID = localIds[h];
						// Written with makeLocal true, since the filter already limited the set to
						// local elements.
						AlternativeRecordDataBroker.SetValue(elementID, alternativeIDs[i], CalculatedMinorLossFieldTypeID, true,
							GetCompositeMinorLoss((ICollectionFieldListManager) collectionField.GetValue(elementID), MinorLossCoefficientField));
					}
				}
			}
		}

		protected virtual IField GetDomainElementField (string fieldName)
		{
			return DomainDataSet.FieldManager.DomainElementField(fieldName, AlternativeType.Id, DomainElementType.Id);
		}

		/// <summary>
		/// Example: rows (quantity 2, coefficient 0.5) and (quantity 1, coefficient 1.2) give 2*0.5
		/// + 1*1.2 = 2.2. An empty list yields 0.
		/// </summary>
		public static double GetCompositeMinorLoss(ICollectionFieldListManager localMinorLossesMgr, 
			IField minorLossCoefficientFld)
		{
			double dblCompositeMinorLoss = 0;
			IField quantityFld = localMinorLossesMgr.Field("MinorLossCoefficientCollection_Quantity");
			IField coefficientIDFld = localMinorLossesMgr.Field("MinorLossCoefficientCollection_MinorLossCoefficientID");
			for (int i = 0; i < localMinorLossesMgr.Count; i++)
			{
				object coefficientID = coefficientIDFld.GetValue(i);
				// Rows whose coefficient reference is not an int, such as an unset one, add
				// nothing to the sum.
				if (!(coefficientID is int))
				{
					continue;
				}

				int quantity = (int) quantityFld.GetValue(i);
				int referencedElementId = (int) coefficientID;
				double cof = (double) minorLossCoefficientFld.GetValue(referencedElementId);
				dblCompositeMinorLoss += quantity*cof;
			}
			return dblCompositeMinorLoss;
		}

		private int CalculatedMinorLossFieldTypeID
		{
			get
			{
				// Zero marks the id as not yet looked up. The first access resolves it from the
				// alternative type and caches it.
				if (m_intCalculatedMinorLossFieldTypeID == 0)
				{
					m_intCalculatedMinorLossFieldTypeID = AlternativeType.FieldType(
						"Physical_CalculatedMinorLossCoefficient").Id;
				}

				return m_intCalculatedMinorLossFieldTypeID;
			}

		}

		private IField MinorLossCoefficientField
		{
			get
			{
				if (m_minorLossCoefficientFld == null)
				{
					m_minorLossCoefficientFld = DomainDataSet.FieldManager.SupportElementField(
						"HmiMinorLossCoefficient", MinorLossCoefficientSupportElementTypeID);
				}

				return m_minorLossCoefficientFld;
			}
		}
	}

	/// <summary>
	/// A collection field bound to one given alternative. The base constructor's scenario-derived
	/// id is overwritten right after it runs.
	/// </summary>
	public class MinorLossCollectionAlternativeField : MinorLossCollectionField, IAlternativeField
	{
		public MinorLossCollectionAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, 
			IDomainElementType domainElementType, 
			IAlternativeRecordDataBroker alternativeRecordDataBroker, int alternativeID)
			: base (domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			activeAlternativeID = alternativeID;
		}

		protected override IField GetDomainElementField (string fieldName)
		{
			// Field lookups go to the pinned alternative rather than the domain-element field the
			// base class uses.
			return DomainDataSet.FieldManager.AlternativeField(fieldName, AlternativeType.Id, DomainElementType.Id, 
				ActiveAlternativeID);
		}

		protected override int AlternativeID ()
		{
			return ActiveAlternativeID;
		}

	}

	#endregion
}
