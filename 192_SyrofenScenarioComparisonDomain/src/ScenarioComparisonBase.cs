/*
 * Compares two scenarios of a domain data set and records where they differ, both for alternative
 * types and for each numerical engine type's calculation options. Scenario IDs, label and notes
 * are read and written through the comparison data broker on every access, keyed by the comparison
 * ID. Results are written through the broker's result connection data broker, cast to the writer
 * interface. An alternative-type run opens a result batch, writes system-record diffs, then
 * compares each field with a comparer chosen by the data source's connection type, and finally
 * ends the batch or cancels and invalidates it. Calculation options are compared in memory and
 * written in one call. Both computations throw while results for that type still exist, so
 * invalidation must come first; derived classes supply the result connection and can hook or
 * replace the per-field steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.ScenarioComparison.Domain.DataObjects;
using Syrofen.ScenarioComparison.Domain.Engine;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.ScenarioComparison.Domain
{
	/// <summary>
	/// Base implementation for <see cref="IScenarioComparison"/> that is data store agnostic.
	/// </summary>
	public abstract class ScenarioComparisonBase : IScenarioComparison
	{
		/// <summary>
		/// Only stores the values; nothing is read from either broker until a property or method is
		/// used.
		/// </summary>
		public ScenarioComparisonBase(int id, IScenarioComparisonDataBroker scenarioComparisonDataBroker, IDomainDataSet domainDataSet)
		{
			this.id = id;
			this.scenarioComparisonDataBroker = scenarioComparisonDataBroker;
			this.domainDataSet = domainDataSet;
		}

		#region IScenarioComparison Members

		public int ComparisonID
		{
			get { return id; }
		}

		public int ScenarioID1
		{
			// Not cached: each read asks the broker again, so every method below that resolves
			// both scenarios makes fresh broker calls.
			get { return ScenarioComparisonDataBroker.GetScenarioID1(ComparisonID); }
		}

		public int ScenarioID2
		{
			get { return ScenarioComparisonDataBroker.GetScenarioID2(ComparisonID); }
		}

		public string Label
		{
			get { return ScenarioComparisonDataBroker.GetLabel(ComparisonID); }
			// Writes go straight to the broker under ComparisonID; this class keeps no copy of the
			// label or notes.
			set { ScenarioComparisonDataBroker.SetLabel(ComparisonID, value); }
		}

		public string Notes
		{
			get { return ScenarioComparisonDataBroker.GetNotes(ComparisonID); }
			set { ScenarioComparisonDataBroker.SetNotes(ComparisonID, value); }
		}

		public IScenarioComparisonResultConnection ComparisonResultConnection
		{
			get
			{
				// Created lazily through the abstract factory and then reused, so the invalidation
				// methods below reach the same instance that callers read results from.
				if (resultConnection == null)
				{
					resultConnection = NewComparisonResultConnection();
				}

				return resultConnection;
			}
		}

		/// <summary>
		/// An alternative type is included only when the two scenarios assign different
		/// alternatives to it. For example, alternatives 5 and 7 add the type's ID, while 5 and 5
		/// leave it out.
		/// </summary>
		public HmIDCollection GetAlternativeTypeIDsToCompare()
		{
			HmIDCollection alterTypeIDs = new HmIDCollection();
			IScenario scenario1 = (IScenario)DomainDataSet.ScenarioManager.Element(ScenarioID1);
			IScenario scenario2 = (IScenario)DomainDataSet.ScenarioManager.Element(ScenarioID2);

			foreach (IAlternativeType altType in DomainDataSet.DomainDataSetType().AlternativeTypes())
			{
				int altID1 = scenario1.AlternativeID(altType.Id);
				int altID2 = scenario2.AlternativeID(altType.Id);

				if (altID1 != altID2)
					alterTypeIDs.Add(altType.Id);
			}

			return alterTypeIDs;
		}

		/// <summary>
		/// Applies the same test to calculation options IDs, once for each numerical engine type,
		/// and returns engine type names rather than IDs.
		/// </summary>
		public IList<string> GetNumericalEngineTypeNamesToCompare()
		{
			List<string> typeNames = new List<string>();
			IScenario scenario1 = (IScenario)DomainDataSet.ScenarioManager.Element(ScenarioID1);
			IScenario scenario2 = (IScenario)DomainDataSet.ScenarioManager.Element(ScenarioID2);

			foreach (INumericalEngineType numericalEngineType in DomainDataSet.DomainDataSetType().NumericalEngineTypes())
			{
				int coID1 = scenario1.CalculationOptionsID(numericalEngineType.Name);
				int coID2 = scenario2.CalculationOptionsID(numericalEngineType.Name);

				if (coID1 != coID2)
					typeNames.Add(numericalEngineType.Name);
			}

			return typeNames;
		}

		public void ComputeAlternativeTypeDiffs(int alternativeTypeID, IProgressIndicator progress)
		{
			// Existing results for this alternative type must be invalidated first, otherwise a
			// localized ApplicationException is thrown before anything is written.
			if (ComparisonResultConnection.HasResultsForAlternativeType(alternativeTypeID))
			{
				throw new ApplicationException(TextManager.Current["hscd.error.AltTypeResultsNotInvalidated"]);
			}

			// A no-op indicator lets every step below call progress without null checks.
			if (progress == null)
				progress = new NullProgressIndicator();

			IScenario scenario1 = (IScenario)DomainDataSet.ScenarioManager.Element(ScenarioID1);
			IScenario scenario2 = (IScenario)DomainDataSet.ScenarioManager.Element(ScenarioID2);

			int altID1 = scenario1.AlternativeID(alternativeTypeID);
			int altID2 = scenario2.AlternativeID(alternativeTypeID);

			IAlternativeType altType = DomainDataSet.DomainDataSetType().AlternativeType(alternativeTypeID);
			FieldTypeCollection fieldTypes = altType.FieldTypes();
			FieldTypeCollection systemFieldTypes = altType.SystemRecordFieldTypes();

			// Compute comparers for each data type to be used in computing field diffs.
			IDictionary<FieldDataType, IComparer> comparerMap = new Dictionary<FieldDataType, IComparer>();
			// This manager is handed to InMemoryFieldComparer as state, and GetSystemRecordField
			// reads system record fields through it.
			IAlternativeManager altMgr = DomainDataSet.AlternativeManager(alternativeTypeID);

			// The data source is cast to IDataSourceConnection to read its connection type, which
			// picks the comparer implementation. A data source that doesn't implement that
			// interface makes the cast throw.
			IAlternativeFieldComparer alternativeFieldComparer = AlternativeFieldComparerFactory.NewComparer((ConnectionType)((IDataSourceConnection)DomainDataSet.DomainDataSetManager.DataSource).GetConnectionProperty(ConnectionProperty.ConnectionType));
			alternativeFieldComparer.Initialize(DomainDataSet);

			// Opens the result batch that the system-field diffs and every per-field write below
			// add to. EndCompareAlternativeTypeDiffs or CancelCompareAlternativeTypeDiffs later
			// closes it.
			BeginCompareAlternativeTypeDiffs(alternativeTypeID, altID1, altID2);
			CollectionFieldDifferences systemCollFieldDiffMap;
			// System record fields are compared in memory and written as a single result, and only
			// when something differs.
			FieldTypeCollection systemFieldsDifferent = ComputeSystemFieldsDifferences(systemFieldTypes, altID1, altID2, altMgr, comparerMap, out systemCollFieldDiffMap);
			WriteSystemFieldsDifferences(systemFieldsDifferent, systemCollFieldDiffMap);

			try
			{
				foreach (IFieldType fieldType in fieldTypes)
				{
					// Every field type of the alternative type is cast to IDomainElementFieldType.
					// The write steps need its AlternativeType, and the collection path needs its
					// CollectionFieldTypes.
					IDomainElementFieldType domElemFieldType = (IDomainElementFieldType)fieldType;

					// Skip collection count fields
					if (domElemFieldType.FieldDataType() == FieldDataType.Integer && domElemFieldType.Name.EndsWith("Count"))
						continue;

					// Scalar fields yield differing element IDs. Collection fields yield, for each
					// child field, the element IDs together with the differing collection indices.
					if (fieldType.FieldDataType() != FieldDataType.Collection)
					{
						CompareAlternativeTypeFieldBasic(domElemFieldType, alternativeFieldComparer, altID1, altID2, progress);
					}
					else
					{
						CompareAlternativeTypeCollectionFieldBasic(domElemFieldType, alternativeFieldComparer, altID1, altID2, progress);
					}	

					// Checked after each field. An abort raised inside the write loops returns up
					// to here, and the batch is then cancelled and invalidated instead of ended.
					if (progress.IsAborted)
					{
						CancelCompareAlternativeTypeDiffs(alternativeTypeID, null);
						return;
					}
				}

                // Reached only when every field completes; after an abort the results are cancelled
                // and the method returns early.
                EndCompareAlternativeTypeDiffs(alternativeTypeID); 
			}
			catch (Exception ex)
			{
				// Cancels the open batch and invalidates this alternative type's results before
				// the exception is rethrown.
				CancelCompareAlternativeTypeDiffs(alternativeTypeID, ex);

				throw ex;
			}
			finally
			{
				// Done is called on normal completion, on abort and on exception alike.
				if (progress != null)
					progress.Done();
			}
		}

	    

	    /// <summary>
	    /// Compares the two scenarios' calculation options for one engine type and writes the
	    /// outcome in a single broker call, with no progress reporting and no begin/end batch.
	    /// </summary>
	    public void ComputeCalculationOptionsDiffs(string numericalEngineTypeName)
		{
			if (ComparisonResultConnection.HasResultsForCalculationOptions(numericalEngineTypeName))
			{
				throw new ApplicationException(TextManager.Current["hscd.error.CalcOptionResultsNotInvalidated"]);
			}

            // The local functions declared at the end resolve each scenario, reading the scenario
            // IDs from the broker afresh.
            var cos1ID = getCalculationOptionsID(getScenario1(), numericalEngineTypeName);
		    var cos2ID = getCalculationOptionsID(getScenario2(), numericalEngineTypeName);

            var comparersByDataType = new Dictionary<FieldDataType, IComparer>();

			// Retrieve the field types
			IDomainDataSetType domainDataSetType = DomainDataSet.DomainDataSetType();
            INumericalEngineType numericalEngineType = domainDataSetType.NumericalEngineType(numericalEngineTypeName);
            FieldTypeCollection fieldTypes = numericalEngineType.FieldTypes();
            // Label and Notes are taken from the All modeling element type, so they are compared
            // together with the engine-specific fields.
            fieldTypes.Add(domainDataSetType.ModelingElementType(ModelingElementType.All).FieldType("Label"));
            fieldTypes.Add(domainDataSetType.ModelingElementType(ModelingElementType.All).FieldType("Notes"));


            var fieldTypesDifferent = new FieldTypeCollection();
            var collFieldDiffDict = new CollectionFieldDifferences();
            ICalculationOptionsManager calcOptMgr = DomainDataSet.ScenarioManager.CalculationOptionsManager(numericalEngineTypeName);

            foreach (IFieldType fieldType in fieldTypes)
            {
                // Enumerated member fields and names ending in "Count" are skipped, the same
                // filter the system-field comparison applies.
                if (fieldType.IsEnumeratedMemberField || fieldType.Name.EndsWith("Count"))
                    continue;

                // The getter GetCalculationOptionsField and calcOptMgr serve as the field source,
                // comparers are shared per data type, and the two collections passed in are the
                // ones written as the result below.
                InMemoryFieldComparer.CompareField(cos1ID, cos2ID, fieldType, GetCalculationOptionsField, calcOptMgr, comparersByDataType, fieldTypesDifferent, collFieldDiffDict);
            }

            // Results are stored under the engine type's numeric Id, which is why the invalidation
            // method maps the name to that Id.
            ScenarioComparisonResultWriterDataBroker.AddCalculationOptionsResult(ComparisonID, numericalEngineType.Id, cos1ID, cos2ID, fieldTypesDifferent, collFieldDiffDict);

		    int getCalculationOptionsID(IScenario scenario, string numericalEngineTypeName1)
		    {
                return scenario.CalculationOptionsID(numericalEngineTypeName1);
            }

            IScenario getScenario1()
            {
                return (IScenario) DomainDataSet.ScenarioManager.Element(ScenarioID1);
            }

            IScenario getScenario2()
            {
                return (IScenario)DomainDataSet.ScenarioManager.Element(ScenarioID2);
            }
        }



        #region Invalidation Methods

        public void InvalidateAlternativeTypeResultDiffs(int alternativeTypeID)
		{
            // Clears stored results through the writer broker first. Cached state is dropped only
            // when the result connection derives from ScenarioComparisonResultConnectionBase;
            // other connections get only the store-level invalidation.
            ScenarioComparisonResultWriterDataBroker.InvalidateAlternativeTypeResultDiffs(ComparisonID, alternativeTypeID);

            if (ComparisonResultConnection is ScenarioComparisonResultConnectionBase)
                ((ScenarioComparisonResultConnectionBase)ComparisonResultConnection).InvalidateAlternativeTypeResultDiffs(alternativeTypeID);
		}

		public void InvalidateCalculationOptionsTypeResultDiffs(string numericalEngineTypeName)
		{
            // The writer broker keys calculation-options results by engine type ID, so the name is
            // resolved first.
            INumericalEngineType numEngType = DomainDataSet.DomainDataSetType().NumericalEngineType(numericalEngineTypeName);
            ScenarioComparisonResultWriterDataBroker.InvalidateCalculationOptionsTypeResultDiffs(ComparisonID, numEngType.Id);

            if (ComparisonResultConnection is ScenarioComparisonResultConnectionBase)
                ((ScenarioComparisonResultConnectionBase)ComparisonResultConnection).InvalidateCalculationOptionsTypeResultDiffs(numericalEngineTypeName);
		}

		#endregion

		#endregion

		#region Overridable methods

		/// <summary>
		/// Hook for derived classes: setting skipFieldComparison to true excludes the system field,
		/// and AfterCompareSystemField then does not run for it.
		/// </summary>
		protected virtual void BeforeCompareSystemField(IFieldType fieldType, ref bool skipFieldComparison, int alternative1, int alternative2) { }
		protected virtual void AfterCompareSystemField(IFieldType fieldType) { }

		protected virtual void BeginCompareAlternativeTypeDiffs(int alternativeTypeID, int alternative1, int alternative2)
		{
			ScenarioComparisonResultWriterDataBroker.BeginAlternativeTypeResults(ComparisonID, alternativeTypeID, alternative1, alternative2);
		}

		protected virtual void EndCompareAlternativeTypeDiffs(int alternativeTypeID)
		{
			ScenarioComparisonResultWriterDataBroker.EndAlternativeTypeResults();
		}

		/// <summary>
		/// Besides cancelling the batch, this calls the same invalidation as the public method, so
		/// the store and any cached connection state for the type are both reset.
		/// </summary>
		protected virtual void CancelCompareAlternativeTypeDiffs(int alternativeTypeID, Exception ex)
		{
			ScenarioComparisonResultWriterDataBroker.CancelAlternativeTypeResults();
			InvalidateAlternativeTypeResultDiffs(alternativeTypeID);
		}

		protected virtual FieldTypeCollection ComputeSystemFieldsDifferences(FieldTypeCollection systemFieldTypes, int alternative1, int alternative2, IAlternativeManager altMgr, IDictionary<FieldDataType, IComparer> comparerMap, out CollectionFieldDifferences systemCollectionFieldsDifferentMap)
		{
			FieldTypeCollection systemFieldsDifferentResults = new FieldTypeCollection();
			systemCollectionFieldsDifferentMap = new CollectionFieldDifferences();

			foreach (IFieldType fieldType in systemFieldTypes)
			{
				if (fieldType.IsEnumeratedMemberField) continue;

				if (fieldType.Name.EndsWith("Count")) continue;

				// Reset for each field so that a skip requested for one field does not carry over
				// to the next.
				bool skipFieldComparison = false;
				BeforeCompareSystemField(fieldType, ref skipFieldComparison, alternative1, alternative2);

				if (skipFieldComparison)
					continue;

				InMemoryFieldComparer.CompareField(alternative1, alternative2, fieldType, GetSystemRecordField, altMgr, comparerMap, systemFieldsDifferentResults, systemCollectionFieldsDifferentMap);

				AfterCompareSystemField(fieldType);
			}

			return systemFieldsDifferentResults;
		}

		protected virtual void WriteSystemFieldsDifferences(FieldTypeCollection systemFieldsDifferent, CollectionFieldDifferences collectionFieldDifferences)
		{
			// && binds tighter than ||, so a write happens when either the field list or the
			// collection map is non-empty. When both are null or empty, nothing is written.
			if (systemFieldsDifferent != null && systemFieldsDifferent.Count > 0 || collectionFieldDifferences != null && collectionFieldDifferences.FieldCount > 0)
			{
				ScenarioComparisonResultWriterDataBroker.AddAlternativeTypeSystemResult(systemFieldsDifferent, collectionFieldDifferences);
			}
		}

		/// <summary>
		/// Compares the specified field and writes the IDs of the elements that have differences.
		/// </summary>
		/// <param name="fieldType">Type of the field to compare.</param>
		/// <param name="alternativeFieldComparer">Alternative field comparer.</param>
		/// <param name="progress">Progress.</param>
		protected virtual void CompareAlternativeTypeFieldBasic(IDomainElementFieldType fieldType, IAlternativeFieldComparer alternativeFieldComparer, int alternative1, int alternative2, IProgressIndicator progress)
		{
			// Each field is one task of 10 steps: two before comparing, one after, and the rest
			// from the writer. For example, 14 differing elements step every 2 (14 / 7), giving 7
			// writer steps and 10 in total.
			progress.AddTask(TextManager.Current["hscd.info.ComparingFieldTask", fieldType.AlternativeType.Label, fieldType.Label]);

			progress.IncrementTask();
			progress.BeginTask(10);
			progress.IncrementStep();
			progress.IncrementStep();

			// The comparison goes through the overridable Impl method, so derived classes can
			// replace how differing element IDs are found.
			ElementIdentifierCollection elementIdentifierCollection = CompareAlternativeTypeFieldBasicImpl(fieldType, alternativeFieldComparer, alternative1, alternative2, progress);

			progress.IncrementStep();

			WriteAlternativeTypeResultsBasic(elementIdentifierCollection, fieldType.AlternativeType.Id, fieldType, progress);

			progress.EndTask();
		}

		protected virtual ElementIdentifierCollection CompareAlternativeTypeFieldBasicImpl(IDomainElementFieldType fieldType, IAlternativeFieldComparer alternativeFieldComparer, int alternative1, int alternative2, IProgressIndicator progress)
		{
			return alternativeFieldComparer.GetElementIDsWithDifferences(fieldType, alternative1, alternative2);
		}

		/// <summary>
		/// Compares the specified collection field type and writes the element IDs and collection indices that have differences.
		/// </summary>
		/// <param name="collectionFieldType">Type of the collection field to compare.</param>
		/// <param name="alternativeFieldComparer">Alternative field comparer.</param>
		/// <param name="progress">Progress.</param>
		protected virtual void CompareAlternativeTypeCollectionFieldBasic(IDomainElementFieldType collectionFieldType, IAlternativeFieldComparer alternativeFieldComparer, int alternative1, int alternative2, IProgressIndicator progress)
		{
			// Shared by all child fields of this collection, so each element gets its
			// parent-collection row only once, however many child fields differ.
			IDictionary<int, bool> collectionFieldDiffWrittenMap = new Dictionary<int, bool>();

			foreach (IFieldType childFieldType in collectionFieldType.CollectionFieldTypes())
			{
				// Uses the same 10-step layout per child field, but with two steps after comparing
				// to match the writer's divisor of 6. For example, 12 elements step every 2,
				// giving 6 steps plus 4 for 10 in total.
				progress.AddTask(TextManager.Current["hscd.info.ComparingFieldTask", collectionFieldType.AlternativeType.Label, childFieldType.Label]);

				progress.IncrementTask();
				progress.BeginTask(10);
				progress.IncrementStep();
				progress.IncrementStep();

				IList<KeyValuePair<ElementIdentifier, IList<int>>> elementIDCollectionIdxPairs = CompareAlternativeTypeCollectionFieldBasicImpl(collectionFieldType, childFieldType, alternativeFieldComparer, alternative1, alternative2, progress);

				progress.IncrementStep();
				progress.IncrementStep();

				WriteAlternativeTypeResultsBasic(elementIDCollectionIdxPairs, collectionFieldType.AlternativeType.Id, childFieldType, collectionFieldDiffWrittenMap, progress);

				progress.EndTask();

				// Stops before the remaining child fields; ComputeAlternativeTypeDiffs then sees
				// IsAborted and cancels.
				if (progress.IsAborted)
					return;
			}
		}

		protected virtual IList<KeyValuePair<ElementIdentifier, IList<int>>> CompareAlternativeTypeCollectionFieldBasicImpl(IDomainElementFieldType collectionFieldType, IFieldType fieldType, IAlternativeFieldComparer alternativeFieldComparer, int alternative1, int alternative2, IProgressIndicator progress)
		{
			return alternativeFieldComparer.GetElementIDsWithDifferences(collectionFieldType, fieldType, alternative1, alternative2);
		}

		/// <summary>
		/// On abort this ends the task itself and stops, so the caller's own EndTask runs a second
		/// time afterwards; ComputeAlternativeTypeDiffs then cancels the results.
		/// </summary>
		protected void WriteAlternativeTypeResultsBasic(ElementIdentifierCollection elementIdentifiers, int alternativeTypeID, IFieldType fieldType, IProgressIndicator progress)
		{
			// 7 iterations so at least 7 progress updates will happen
			int step = elementIdentifiers.Count / 7;
			// With fewer than 7 elements the division yields 0, and i % 0 would throw, so every
			// element steps instead. For example, 3 elements give 3 steps.
			if (step == 0)
				step = 1;


			// An empty collection writes nothing and takes no steps.
			for (int i = 0; i < elementIdentifiers.Count; ++i)
			{
				ElementIdentifier identifier = elementIdentifiers[i];

				// Writes one result row per differing element, tagged with the scalar field type.
				ScenarioComparisonResultWriterDataBroker.AddAlternativeTypeResult(identifier.ID, identifier.ElementTypeID, fieldType);

				if (i % step == 0)
					progress.IncrementStep();

				if (progress.IsAborted)
				{
					progress.EndTask();

					return;
				}
			}
		}

		protected void WriteAlternativeTypeResultsBasic(IList<KeyValuePair<ElementIdentifier, IList<int>>> elementIdentifiers, int alternativeTypeID, IFieldType fieldType, IDictionary<int, bool> collectionFieldDiffWrittenMap, IProgressIndicator progress)
		{
			// Passes null as the index in the parent collection.
			WriteAlternativeTypeResultsBasic(elementIdentifiers, alternativeTypeID, fieldType, collectionFieldDiffWrittenMap, null, progress);
		}

		protected void WriteAlternativeTypeResultsBasic(IList<KeyValuePair<ElementIdentifier, IList<int>>> elementIdentifiers, int alternativeTypeID, IFieldType fieldType, IDictionary<int, bool> collectionFieldDiffWrittenMap, int? indexAtParentCollection, IProgressIndicator progress)
		{
			// Takes the parent collection field type from the child field itself.
			WriteAlternativeTypeResultsBasic(elementIdentifiers, alternativeTypeID, fieldType, collectionFieldDiffWrittenMap, indexAtParentCollection, fieldType.ParentCollectionFieldType, progress);
		}

		protected void WriteAlternativeTypeResultsBasic(IList<KeyValuePair<ElementIdentifier, IList<int>>> elementIdentifiers, int alternativeTypeID, IFieldType fieldType, IDictionary<int, bool> collectionFieldDiffWrittenMap, int? indexAtParentCollection, IFieldType parentCollectionFieldType, IProgressIndicator progress)
		{
			// Uses the same guard as the scalar writer, but with 6 as the divisor; a count below 6
			// steps on every element.
			int step = elementIdentifiers.Count / 6;
			if (step == 0)
				step = 1;

			for (int i = 0; i < elementIdentifiers.Count; ++i)
			{
				ElementIdentifier eltIdentifier = elementIdentifiers[i].Key;

				// The first time an element is seen, a row is written for the parent collection
				// field; the shared map keeps later child fields from writing it again.
				if (collectionFieldDiffWrittenMap.ContainsKey(eltIdentifier.ID) == false)
				{
					ScenarioComparisonResultWriterDataBroker.AddAlternativeTypeResult(eltIdentifier.ID, eltIdentifier.ElementTypeID, parentCollectionFieldType);
					collectionFieldDiffWrittenMap.Add(eltIdentifier.ID, true);
				}

				IList<int> indices = elementIdentifiers[i].Value;
				// The differing indices are then written for the child field, together with
				// indexAtParentCollection. That index is null when the call comes through the
				// shortest overload.
				ScenarioComparisonResultWriterDataBroker.AddAlternativeTypeCollectionResult(eltIdentifier.ID, eltIdentifier.ElementTypeID, fieldType, indices, indexAtParentCollection);

				if (i % step == 0)
					progress.IncrementStep();

				if (progress.IsAborted)
				{
					progress.EndTask();

					return;
				}
			}
		}

		protected IScenarioComparisonDataBroker ScenarioComparisonDataBroker
		{
			get { return scenarioComparisonDataBroker; }
		}

		protected IScenarioComparisonResultWriterDataBroker ScenarioComparisonResultWriterDataBroker
		{
			// The broker's result connection data broker is cast to the writer interface on each
			// access, so every write throws InvalidCastException if it doesn't implement that
			// interface.
			get { return (IScenarioComparisonResultWriterDataBroker)ScenarioComparisonDataBroker.ResultConnectionDataBroker; }
		}

		protected IDomainDataSet DomainDataSet
		{
			get { return domainDataSet; }
		}

		#endregion

		#region Abstract methods

		/// <summary>
		/// Called at most once per instance, from the ComparisonResultConnection getter.
		/// </summary>
		protected abstract IScenarioComparisonResultConnection NewComparisonResultConnection();

		#endregion

		#region Private Members

		private int id;
		private IDomainDataSet domainDataSet;
		private IScenarioComparisonDataBroker scenarioComparisonDataBroker;
		private IScenarioComparisonResultConnection resultConnection = null;

		/// <summary>
		/// Passed to InMemoryFieldComparer as a getter, with state cast to the manager supplied at
		/// the same call site, so each getter must be paired with its own manager type.
		/// </summary>
		private IField GetCalculationOptionsField(string name, object state)
		{
			return ((ICalculationOptionsManager)state).CalculationOptionsField(name);
		}

		private IField GetSystemRecordField(string name, object state)
		{
			return ((IAlternativeManager)state).SystemRecordField(name);
		}

		#endregion
	}
}
