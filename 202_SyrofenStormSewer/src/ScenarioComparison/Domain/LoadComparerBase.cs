/*
 * Compares the load hydrographs of one element type between two alternatives and reports which
 * hydrograph points differ through a result writer callback. Subclasses supply the field names,
 * the load alternative type and the test for which load types hold hydrographs. The public method
 * walks alternative 1's load rows in ascending element ID order and moves a cursor through
 * alternative 2's rows in step. For each row it extracts the hydrograph points, compares them and
 * flushes that row's differences before moving on. It then writes which load entries of which
 * elements differed. Per-row state lives in shared fields, so the calls must run in this order.
 */
using System;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;

using Syrofen.StormSewer.ScenarioComparison.Support;

namespace Syrofen.StormSewer.ScenarioComparison.Domain
{
	/// <summary>
	/// A single hydrograph point. CollectionIndex is the point's row position in the hydrograph
	/// collection it was read from, not its position in the extracted list.
	/// </summary>
	public struct HydrographElement
	{
		public double Time;
		public double Flow;
		public int CollectionIndex;
	

		public HydrographElement(double time, double flow, int collectionIndex)
		{
			Time = time;
			Flow = flow;
			CollectionIndex = collectionIndex;

		}
	}

	public abstract class LoadComparerBase
	{
		#region Fields (19) 

		IDomainDataSet DomainDataSet;
		IScenarioComparisonResultWriterCallback m_ResultWriterCallback;

		/// <summary>
		/// Each list holds exactly one entry for the current load row.
		/// InitializeDifferencesForElement sets the list to null, and the lazy property then
		/// creates a fresh one, which is why FlushDifferences reads index 0.
		/// </summary>
		IList<KeyValuePair<ElementIdentifier, IList<int>>> m_InflowTimeDifferences;
		IList<KeyValuePair<ElementIdentifier, IList<int>>> m_InflowFlowDifferences;

		/// <summary>
		/// These alias the lists stored in the single entries above. ReportTimeDifference and
		/// ReportFlowDifference append to them.
		/// </summary>
		IList<int> m_CurrentElementTimeDifferencesReference;
		IList<int> m_CurrentElementFlowDifferencesReference;

		int m_CurrentElementId;
		/// <summary>
		/// Position of the current load row among the rows of the current element. It resets to 0
		/// when the element ID changes and is advanced by FlushDifferences.
		/// </summary>
		int m_ParentInflowIndexForCurrentElement;
		/// <summary>
		/// Holds one entry per element that has differences, listing the positions of its load rows
		/// that differed. Rows are merged only with the last entry, which relies on ascending
		/// element IDs.
		/// </summary>
		IList<KeyValuePair<ElementIdentifier, IList<int>>> m_InflowCollectionsWithDifferences;

		const int MISSING_ALTERNATIVE_RECORD = -1;
		#endregion Fields 

		#region Properties (12) 

		/// <summary>
		/// Lazy creation means that setting the field to null is enough to start a new list.
		/// </summary>
		IList<KeyValuePair<ElementIdentifier, IList<int>>> InflowTimeDifferences
		{
			get
			{
				if (m_InflowTimeDifferences == null)
				{
					m_InflowTimeDifferences = new List<KeyValuePair<ElementIdentifier, IList<int>>>();
				}

				return m_InflowTimeDifferences;

			}
		}


		IList<KeyValuePair<ElementIdentifier, IList<int>>> InflowFlowDifferences
		{
			get
			{
				if (m_InflowFlowDifferences == null)
				{
					m_InflowFlowDifferences = new List<KeyValuePair<ElementIdentifier, IList<int>>>();
				}

				return m_InflowFlowDifferences;

			}
		}

		IList<KeyValuePair<ElementIdentifier, IList<int>>> InflowCollectionsWithDifferences
		{
			get
			{
				if (m_InflowCollectionsWithDifferences == null)
				{
					m_InflowCollectionsWithDifferences = new List<KeyValuePair<ElementIdentifier, IList<int>>>();
				}

				return m_InflowCollectionsWithDifferences;

			}
		}

		IScenarioComparisonResultWriterCallback ResultWriterCallback
		{
			get { return m_ResultWriterCallback; }
		}

		protected abstract int LoadAlternativeType { get;}
		protected abstract string LoadAlternativeName { get;}
		
		protected abstract string LoadTypeFieldName { get;}
		protected abstract string HydrographCollectionFieldName { get;}
		protected abstract string HydrographCollection_HydrographIndexFieldName { get;}

		protected abstract string HydrographCollection_HydrographTimeFieldName { get;}
		protected abstract bool IsHydrographLoadType(int loadType);

		protected abstract string HydrographCollection_HydrographFlowFieldName { get;}

		protected abstract string LoadCollectionFieldName { get;}
		protected abstract string LoadCollection_HydrographIndexFieldName { get;}
		#endregion Properties 

		#region Constructors (1) 

		public LoadComparerBase(IDomainDataSet domainDataSet, IScenarioComparisonResultWriterCallback resultWriterCallback)
		{
			DomainDataSet = domainDataSet;
			m_ResultWriterCallback = resultWriterCallback;
		}

		#endregion Constructors 

		#region Methods (21) 

		// Public Methods (1) 

		public void CompareLoadHydrographsForElementType(int elementTypeId, IDomainElementFieldType collectionFieldType, int alternative1, int alternative2, IProgressIndicator progress)
		{
			// Clears the results of a previous call so that WriteInflowEntryDifferences reports
			// only this call's elements.
			m_InflowCollectionsWithDifferences = null;

			IAlternativeField baseCollectionField = DomainDataSet.FieldManager.AlternativeField(HydrographCollectionFieldName, LoadAlternativeType, elementTypeId, alternative1) as IAlternativeField;
			IAlternativeField compareToCollectionField = DomainDataSet.FieldManager.AlternativeField(HydrographCollectionFieldName, LoadAlternativeType, elementTypeId, alternative2) as IAlternativeField;

			// Both row lists are sorted by ascending ElementID. The forward-only cursor below
			// depends on that order.
			ICrossElementFieldListManager baseHydrographCrossElementManager = GetHydrographCrossElementFieldListManager(LoadAlternativeName, alternative1, elementTypeId, LoadCollectionFieldName);
			ICrossElementFieldListManager compareToHydrographCrossElementManager = GetHydrographCrossElementFieldListManager(LoadAlternativeName, alternative2, elementTypeId, LoadCollectionFieldName);

			IField baseElementIDField = baseHydrographCrossElementManager.Field("ElementID");
			IField baseLoadTypeField = baseHydrographCrossElementManager.Field(LoadTypeFieldName);
			IField baseHydrographIndexField = baseHydrographCrossElementManager.Field(LoadCollection_HydrographIndexFieldName);

			IField compareToElementIDField = compareToHydrographCrossElementManager.Field("ElementID");
			IField compareToHydrographIndexField = compareToHydrographCrossElementManager.Field(LoadCollection_HydrographIndexFieldName);
			IField compareToLoadTypeField = compareToHydrographCrossElementManager.Field(LoadTypeFieldName);

			IList<HydrographElement> alternativeHydrograph2 = null;
			int compareToElementOffset = 0;
			// Starting at 0 means the first row always runs the cursor advance.
			int previousInflowID = 0;
			m_CurrentElementId = 0;
			
			// Example with base element IDs 5, 5, 8 and compare-to IDs 5, 7, 8. The first 5
			// matches the offset 0 row, and the offset moves to 1. The second 5 finds 7 at offset
			// 1, so its points are compared against an empty list. For 8, the skip passes 7, and
			// the row matches at offset 2.
			for (int i = 0; i < baseHydrographCrossElementManager.Count;i++ )
			{
				int currentInflowID = (int)baseElementIDField.GetValue(i);

				// Skip compare-to rows whose element ID is below the current one. Because both
				// lists are sorted, the offset only ever moves forward. It is not advanced for
				// repeated rows of the same element.
				if (currentInflowID != previousInflowID)
				{
					for (;
						compareToElementOffset < compareToHydrographCrossElementManager.Count && (int)compareToElementIDField.GetValue(compareToElementOffset) < currentInflowID;
						compareToElementOffset++) 
					{
					}
				}

				// Must run before any Report call, because it creates the lists that those calls
				// append to.
				InitializeDifferencesForElement(elementTypeId, currentInflowID, collectionFieldType, progress);

				// Once the compare-to rows are used up, the remaining base rows are flushed
				// without any comparison.
				if (compareToHydrographCrossElementManager.Count > compareToElementOffset)
				{
					int alternative1LoadType = (int)baseLoadTypeField.GetValue(i);
					// When alternative 2 has no matching row, the load type test relies on
					// alternative 1's type alone.
					int alternative2LoadType = alternative1LoadType;

					int alternative1HydrographCollectionIndex = (int)baseHydrographIndexField.GetValue(i);

					ICollectionFieldListManager alternative1HydrographCollection = baseCollectionField.GetValue(currentInflowID) as ICollectionFieldListManager;
					IList<HydrographElement> alternativeHydrograph1 = GetHydrographData(alternative1HydrographCollection, alternative1HydrographCollectionIndex);

					// An empty list stands for a missing row, so every alternative 1 point is
					// reported as missing from alternative 2.
					alternativeHydrograph2 = new List<HydrographElement>();

					if ((int)compareToElementIDField.GetValue(compareToElementOffset) == currentInflowID)
					{
						int alternative2HydrographCollectionIndex = (int)compareToHydrographIndexField.GetValue(compareToElementOffset);
						alternative2LoadType = (int)compareToLoadTypeField.GetValue(compareToElementOffset);

						ICollectionFieldListManager hydrographCollection2 = compareToCollectionField.GetValue(currentInflowID) as ICollectionFieldListManager;
						alternativeHydrograph2 = GetHydrographData(hydrographCollection2, alternative2HydrographCollectionIndex);

						// The cursor advances only on a match, so several rows for one element
						// pair up one to one, in order, with the compare-to rows for that element.
						compareToElementOffset++;
					}

					if (IsHydrographLoadType(alternative1LoadType) && IsHydrographLoadType(alternative2LoadType))
					{
						CompareAndReportHydrographDifferences(elementTypeId, currentInflowID, alternativeHydrograph1, alternativeHydrograph2);
					}
				}

				// Runs for every row, including rows that were not compared, so the row position
				// stays in step with the row's place within its element.
				FlushDifferences(collectionFieldType, progress);

				previousInflowID = currentInflowID;
			}

			// Runs once after all rows have been flushed.
			WriteInflowEntryDifferences(collectionFieldType, progress);

		}

		// Private Methods (20)

		void ReportMissingHydrographDataFromAlternative1(int elementTypeId, int elementId, IList<HydrographElement> hydrographData, int startIndex)
		{
			// The data here belongs to alternative 2. NaN fills the alternative 1 side, and the
			// recorded indices are alternative 2's collection positions.
			for(int i = startIndex; i < hydrographData.Count; i++)
			{
				ReportTimeDifference(elementTypeId, elementId, hydrographData[i].CollectionIndex, double.NaN, hydrographData[i].Time);
				ReportFlowDifference(elementTypeId, elementId, hydrographData[i].CollectionIndex, double.NaN, hydrographData[i].Flow);
			}
		}

		/// <summary>
		/// The mirror case of the method above. The data belongs to alternative 1, and NaN fills
		/// the alternative 2 side.
		/// </summary>
		void ReportMissingHydrographDataFromAlternative2(int elementTypeId, int elementId, IList<HydrographElement> hydrographData, int startIndex)
		{
			for (int i = startIndex; i < hydrographData.Count; i++)
			{
				ReportTimeDifference(elementTypeId, elementId, hydrographData[i].CollectionIndex, hydrographData[i].Time, double.NaN);
				ReportFlowDifference(elementTypeId, elementId, hydrographData[i].CollectionIndex, hydrographData[i].Flow, double.NaN);
			}
		}

		/// <summary>
		/// Points are paired by their position in the lists, not by time value. Example: with 3
		/// points against 2, positions 0 and 1 are compared, and position 2 of the first list is
		/// reported as missing from alternative 2. Indices for paired points come from the first
		/// list.
		/// </summary>
		void CompareAndReportHydrographDifferences(int elementTypeId, int elementId, IList<HydrographElement> hydrographData1, IList<HydrographElement> hydrographData2)
		{
			int minLength = Math.Min(hydrographData1.Count, hydrographData2.Count);
			int maxLength = Math.Max(hydrographData1.Count, hydrographData2.Count);

			for (int i = 0; i < minLength; i++)
			{
				if (hydrographData1[i].Time != hydrographData2[i].Time)
				{
					ReportTimeDifference(elementTypeId, elementId, hydrographData1[i].CollectionIndex, hydrographData1[i].Time, hydrographData2[i].Time);
				}

				if (hydrographData1[i].Flow != hydrographData2[i].Flow)
				{
					ReportFlowDifference(elementTypeId, elementId, hydrographData1[i].CollectionIndex, hydrographData1[i].Flow, hydrographData2[i].Flow);
				}
			}

			// At most one branch can apply, because one of the two lists has exactly minLength
			// points.
			if (hydrographData1.Count > (minLength))
			{
				ReportMissingHydrographDataFromAlternative2(elementTypeId, elementId, hydrographData1, minLength);
			}
			else if (hydrographData2.Count > (minLength))
			{
				ReportMissingHydrographDataFromAlternative1(elementTypeId, elementId, hydrographData2, minLength);
			}
		}

		/// <summary>
		/// Only the collection index is kept, and the other arguments are not used here. The list
		/// must already have been created by InitializeDifferencesForElement.
		/// </summary>
		void ReportTimeDifference(int elementTypeId, int elementId, int collectionRecordIndex, double value1, double value2)
		{
			m_CurrentElementTimeDifferencesReference.Add(collectionRecordIndex);
		}

		void ReportFlowDifference(int elementTypeId, int elementId, int collectionRecordIndex, double value1, double value2)
		{
			m_CurrentElementFlowDifferencesReference.Add(collectionRecordIndex);
		}

		/// <summary>
		/// Scans every row of the collection and keeps the rows whose hydrograph index equals the
		/// requested ID, in collection order. The result is an empty list when no row matches.
		/// </summary>
		IList<HydrographElement> GetHydrographData(ICollectionFieldListManager hydrographCollection, int hydrographIdToGet)
		{

			List<HydrographElement> elementsToReturn = new List<HydrographElement>();

			IField hydrographIndexField = hydrographCollection.Field(HydrographCollection_HydrographIndexFieldName);
			IUnitizedField timeField = hydrographCollection.Field(HydrographCollection_HydrographTimeFieldName) as IUnitizedField;
			IUnitizedField flowField = hydrographCollection.Field(HydrographCollection_HydrographFlowFieldName) as IUnitizedField;


			for (int i = 0; i < hydrographCollection.Count; i++)
			{
				 int currentHydrographIndex = (int)hydrographIndexField.GetValue(i);
				 if (currentHydrographIndex == hydrographIdToGet)
				 {
					 elementsToReturn.Add(new HydrographElement(timeField.GetDoubleValue(i),
																flowField.GetDoubleValue(i),
																i));
				 }
			}

			return elementsToReturn;
		}

		ICrossElementFieldListManager
			GetHydrographCrossElementFieldListManager(string alternativeTypeName, int alternativeID,
													  int domainElementTypeID, string fieldName)
		{
			int loadAlternativeTypeID = DomainDataSet.AlternativeManager(alternativeTypeName).AlternativeType().Id;
			FilterContextCollection filterContextCollection = new FilterContextCollection();

			SortContextCollection sortContextCollection = new SortContextCollection();
			// Sorting by ElementID gives the ascending order that the cursor in
			// CompareLoadHydrographsForElementType relies on. The filter collection is left empty.
			sortContextCollection.Add(new SortContext(DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.DomainElement, domainElementTypeID), SortOrder.Ascending));

			return
				DomainDataSet.DomainElementManager(domainElementTypeID).CrossElementFieldListManager(fieldName,
										   alternativeTypeName,
										   alternativeID,
										   sortContextCollection,
										   filterContextCollection
										   );
		}

		/// <summary>
		/// Replaces the difference lists with a single fresh entry for this row.
		/// </summary>
		void InitializeDifferencesForElement(int elementTypeId, int elementId, IDomainElementFieldType collectionFieldType, IProgressIndicator progress)
		{
			m_InflowTimeDifferences = null;
			m_InflowFlowDifferences = null;
			ElementIdentifier elementIdentifier = new ElementIdentifier(elementTypeId, elementId);

			m_CurrentElementTimeDifferencesReference = new List<int>();
			m_CurrentElementFlowDifferencesReference = new List<int>();

			InflowTimeDifferences.Add(new KeyValuePair<ElementIdentifier, IList<int>>(elementIdentifier, m_CurrentElementTimeDifferencesReference));
			InflowFlowDifferences.Add(new KeyValuePair<ElementIdentifier, IList<int>>(elementIdentifier, m_CurrentElementFlowDifferencesReference));

			// Example: rows for element 5, 5, 8 get positions 0, 1, 0. The position resets only
			// when the ID changes, and the increment happens in FlushDifferences.
			if (elementId != m_CurrentElementId)
			{
				m_CurrentElementId = elementId;
				m_ParentInflowIndexForCurrentElement = 0;
			}
		}

		void FlushDifferences(IDomainElementFieldType collectionFieldType, IProgressIndicator progress)
		{
			// With a current element ID of 0 or less, nothing is written and the row position is
			// not advanced.
			if (m_CurrentElementId > 0)
			{
				// Index 0 is the only entry, the one created for this row.
				if (InflowTimeDifferences[0].Value.Count > 0 || InflowFlowDifferences[0].Value.Count > 0)
				{
					IDictionary<int, bool> inflowTimeFilter = new Dictionary<int, bool>();
					IFieldType hydrographTimeFieldType = collectionFieldType.CollectionFieldType(HydrographCollection_HydrographTimeFieldName);
					ResultWriterCallback.WriteAlternativeResults(InflowTimeDifferences, collectionFieldType.AlternativeType.Id, hydrographTimeFieldType, inflowTimeFilter, m_ParentInflowIndexForCurrentElement, progress);

					IDictionary<int, bool> inflowFlowFilter = new Dictionary<int, bool>();
					IFieldType hydrographFlowFieldType = collectionFieldType.CollectionFieldType(HydrographCollection_HydrographFlowFieldName);
					ResultWriterCallback.WriteAlternativeResults(InflowFlowDifferences, collectionFieldType.AlternativeType.Id, hydrographFlowFieldType, inflowFlowFilter, m_ParentInflowIndexForCurrentElement, progress);

					ElementIdentifier currentElementIdentifier = InflowTimeDifferences[0].Key;
					// A new entry is added only when the last entry belongs to a different element
					// ID. Rows of the same element therefore gather into one list of positions.
					if ((InflowCollectionsWithDifferences.Count == 0) || 
						InflowCollectionsWithDifferences[InflowCollectionsWithDifferences.Count - 1].Key.ID != currentElementIdentifier.ID)
					{
						InflowCollectionsWithDifferences.Add(new KeyValuePair<ElementIdentifier, IList<int>>(currentElementIdentifier, new List<int>()));
					}

					InflowCollectionsWithDifferences[InflowCollectionsWithDifferences.Count - 1].Value.Add(m_ParentInflowIndexForCurrentElement);
				}

				// Advances even when there were no differences, so the position always counts the
				// element's load rows.
				m_ParentInflowIndexForCurrentElement++;
			}
		}

		/// <summary>
		/// Writes two results. First the list of elements with differences under the parent load
		/// collection field type, then each element's differing row positions under the hydrograph
		/// collection field type. Both calls happen even when the lists are empty.
		/// </summary>
		void WriteInflowEntryDifferences(IDomainElementFieldType collectionFieldType, IProgressIndicator progress)
		{
			IFieldType parentCollectionFieldType = collectionFieldType.AlternativeType.FieldType(LoadCollectionFieldName);
			IFieldType hydrographCollectionFieldType = collectionFieldType.AlternativeType.FieldType(HydrographCollectionFieldName);

			ElementIdentifierCollection elementsWithDifferences = new ElementIdentifierCollection();
			foreach (KeyValuePair<ElementIdentifier, IList<int>> keyvaluepair in InflowCollectionsWithDifferences)
			{
				elementsWithDifferences.Add(keyvaluepair.Key);
			}

			ResultWriterCallback.WriteAlternativeResults(elementsWithDifferences, collectionFieldType.AlternativeType.Id, parentCollectionFieldType, progress);

			IDictionary<int, bool> parentInflowHydrographFilter = new Dictionary<int, bool>();
			ResultWriterCallback.WriteAlternativeResults(InflowCollectionsWithDifferences, collectionFieldType.AlternativeType.Id, hydrographCollectionFieldType, parentInflowHydrographFilter, null, parentCollectionFieldType, progress);
		}


		#endregion Methods 
	}
}
