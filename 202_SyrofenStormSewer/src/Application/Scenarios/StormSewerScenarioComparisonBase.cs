/*
 * Adapts the generic scenario comparison to storm sewer data by changing which alternative fields
 * are compared and which differences are kept. Roughness fields are compared only when the project
 * friction method matches the field, and their differences are then filtered to one element type.
 * That element type sits in a shared field: it is set before the base comparison, applied when
 * CompareAlternativeTypeFieldBasicImpl returns its differences, and cleared in a finally block.
 * Design rise tables are skipped unless both alternatives use table constraints, and storm event
 * differences are limited to elements using local rainfall in both alternatives. The two
 * hydrograph collections are compared per supporting element type by dedicated comparers that
 * receive this object as their result-writer callback.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.ScenarioComparison.Domain.DataObjects;
using Syrofen.ScenarioComparison.Domain.Engine;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewer.ScenarioComparison.Domain;
using Syrofen.StormSewer.ScenarioComparison.Support;

namespace Syrofen.StormSewer.Application.Scenarios
{
	public abstract class StormSewerScenarioComparisonBase : ScenarioComparisonBase, IScenarioComparisonResultWriterCallback
	{
		#region Fields

        /// <summary>
        /// This is the element type ID that kept differences must have, with 0 meaning no
        /// filtering. ResetFilter returns it to 0, so a filter set for one roughness field does not
        /// carry into later comparisons.
        /// </summary>
        protected int m_DomainElementTypeToFilterOn;

        public StormSewerScenarioComparisonBase(int id, IScenarioComparisonDataBroker scenarioComparisonDataBroker, IDomainDataSet domainDataSet)
			: base(id, scenarioComparisonDataBroker, domainDataSet)
		{ }

		#endregion
		
		#region Public Methods

        /// <summary>
        /// The three WriteAlternativeResults overloads implement the result-writer callback by
        /// forwarding unchanged to the matching inherited WriteAlternativeTypeResultsBasic
        /// overload; this one also passes the parent collection field type.
        /// </summary>
        public void WriteAlternativeResults(IList<KeyValuePair<ElementIdentifier, IList<int>>> elementIdentifiers, int alternativeTypeID, IFieldType fieldType, IDictionary<int, bool> collectionFieldDiffWrittenMap, int? indexAtParentCollection, IFieldType parentCollectionFieldType, IProgressIndicator progress)
        {
            WriteAlternativeTypeResultsBasic(elementIdentifiers, alternativeTypeID, fieldType, collectionFieldDiffWrittenMap, indexAtParentCollection, parentCollectionFieldType, progress);
        }

        public void WriteAlternativeResults(IList<KeyValuePair<ElementIdentifier, IList<int>>> elementIdentifiers, int alternativeTypeID, IFieldType fieldType, IDictionary<int, bool> collectionFieldDiffWrittenMap, int? indexAtParentCollection, IProgressIndicator progress)
        {
            WriteAlternativeTypeResultsBasic(elementIdentifiers, alternativeTypeID, fieldType, collectionFieldDiffWrittenMap, indexAtParentCollection, progress);
        }

		public void WriteAlternativeResults(ElementIdentifierCollection elementIdentifiers, int alternativeTypeID, IFieldType fieldType, IProgressIndicator progress)
		{
            WriteAlternativeTypeResultsBasic(elementIdentifiers, alternativeTypeID, fieldType, progress);
        }

		#endregion

        #region protected Methods

        /// <summary>
        /// Result connections are generic ones built from this comparison's ID, the broker's result
        /// connection data broker and the domain data set.
        /// </summary>
        protected override IScenarioComparisonResultConnection NewComparisonResultConnection()
        {
            return new GenericScenarioComparisonResultConnection(ComparisonID, ScenarioComparisonDataBroker.ResultConnectionDataBroker, DomainDataSet);
        }

        /// <summary>
        /// Maps each of the four roughness field names to its friction method and passes that
        /// method as both the gravity and the pressure method. Any other name falls through
        /// untouched, leaving skipFieldComparison as it was.
        /// </summary>
        protected virtual void CompareRoughnessFields(IDomainElementFieldType fieldType, IAlternativeFieldComparer alternativeFieldComparer, int alternative1, int alternative2, IProgressIndicator progress, ref bool skipFieldComparison)
        {
            switch (fieldType.Name)
            {
                case "Physical_ManningsN":
                    SetupRoughnessComparison(FrictionMethodTypeEnum.Manning, FrictionMethodTypeEnum.Manning, fieldType, alternativeFieldComparer, alternative1, alternative2, progress, ref skipFieldComparison);
                    break;
                case "Physical_DarcyWeisbachE":
                    SetupRoughnessComparison(FrictionMethodTypeEnum.DarcyWeisbach, FrictionMethodTypeEnum.DarcyWeisbach, fieldType, alternativeFieldComparer, alternative1, alternative2, progress, ref skipFieldComparison);
                    break;
                case "Physical_HazenWilliamsC":
                    SetupRoughnessComparison(FrictionMethodTypeEnum.HazenWilliams, FrictionMethodTypeEnum.HazenWilliams, fieldType, alternativeFieldComparer, alternative1, alternative2, progress, ref skipFieldComparison);
                    break;
                case "Physical_KuttersN":
                    SetupRoughnessComparison(FrictionMethodTypeEnum.Kutter, FrictionMethodTypeEnum.Kutter, fieldType, alternativeFieldComparer, alternative1, alternative2, progress, ref skipFieldComparison);
                    break;
            }
        }

        protected override void CompareAlternativeTypeFieldBasic(IDomainElementFieldType fieldType, IAlternativeFieldComparer alternativeFieldComparer, int alternative1, int alternative2, IProgressIndicator progress)
        {
            try
            {               
                // The flag starts false, so every field other than the four roughness fields goes
                // straight to the base comparison.
                bool skipFieldComparison = false;
                switch (fieldType.Name)
                {
                    case "Physical_ManningsN":
                    case "Physical_DarcyWeisbachE":
                    case "Physical_HazenWilliamsC":
                    case "Physical_KuttersN":
                        CompareRoughnessFields(fieldType, alternativeFieldComparer, alternative1, alternative2, progress, ref skipFieldComparison);
                        break;
                }

                if (!skipFieldComparison)
                {
                    base.CompareAlternativeTypeFieldBasic(fieldType, alternativeFieldComparer, alternative1, alternative2, progress);
                }
            }
            finally
            {
                // This runs even when the comparison throws, so the element type filter set by
                // SetupRoughnessComparison is cleared before the next field.
                ResetFilter();
            }
        }

        protected override void CompareAlternativeTypeCollectionFieldBasic(IDomainElementFieldType collectionFieldType, IAlternativeFieldComparer alternativeFieldComparer, int alternative1, int alternative2, IProgressIndicator progress)
        {
            // The two hydrograph collections bypass the supplied field comparer and are compared
            // per supporting element type; every other collection uses the base comparison.
            switch (collectionFieldType.Name)
            {
                case "InflowHydrographList":
                    CompareInflowHydrographs(collectionFieldType, alternative1, alternative2, progress);
                    break;
                case "SanitaryInflowHydrographCurve":
                    CompareSanitaryLoadHydrographs(collectionFieldType, alternative1, alternative2, progress);
                    break;
                default:
                    base.CompareAlternativeTypeCollectionFieldBasic(collectionFieldType, alternativeFieldComparer, alternative1, alternative2, progress);
                    break;
            }
        }
       
        protected override void BeforeCompareSystemField(IFieldType fieldType, ref bool skipFieldComparison, int alternative1, int alternative2)
        {
            // Each rise table is paired with the constraint type field that decides whether the
            // table is used; other system fields go to the base check unchanged.
            switch (fieldType.Name)
            {
                case "SystemVelocityVersusRiseTable":
                    CheckIfDesignTablesShouldBeCompared("SystemVelocityConstraintsType", alternative1, alternative2, ref skipFieldComparison);
                    break;
                case "SystemCoverVersusRiseTable":
                    CheckIfDesignTablesShouldBeCompared("SystemCoverConstraintsType", alternative1, alternative2, ref skipFieldComparison);
                    break;
                case "SystemSlopeVersusRiseTable":
                    CheckIfDesignTablesShouldBeCompared("SystemSlopeConstraintType", alternative1, alternative2, ref skipFieldComparison);
                    break;
                case "SystemPercentFullVersusRiseTable":
                    CheckIfDesignTablesShouldBeCompared("SystemPercentFullConstraintType", alternative1, alternative2, ref skipFieldComparison);
                    break;
                default:
                    break;
            }
            if (!skipFieldComparison)
            {
                base.BeforeCompareSystemField(fieldType, ref skipFieldComparison, alternative1, alternative2);
            }
            // The filter is cleared after every system field check, whether or not the base check
            // ran.
            ResetFilter();
        }

        protected override ElementIdentifierCollection CompareAlternativeTypeFieldBasicImpl(IDomainElementFieldType fieldType, IAlternativeFieldComparer alternativeFieldComparer, int alternative1, int alternative2, IProgressIndicator progress)
        {
            // Differences from the base comparison are filtered in place, and the same collection
            // is returned.
            ElementIdentifierCollection differences = base.CompareAlternativeTypeFieldBasicImpl(fieldType, alternativeFieldComparer, alternative1, alternative2, progress);
            FilterDifferences(differences, fieldType, alternative1, alternative2);
            return differences;
        }

        /// <summary>
        /// Pressure roughness is never checked by default, so without an override
        /// SetupRoughnessComparison either filters to conduits or skips the field.
        /// </summary>
        protected virtual bool CheckIfPressureRoughnessFieldShouldBeChecked(FrictionMethodTypeEnum frictionMethodToBeCompared)
        {
            return false;
        }

        protected virtual bool CheckIfGravityRoughnessFieldShouldBeChecked(FrictionMethodTypeEnum frictionMethodToBeCompared)
        {
            // The project's HmFrictionMethod value is read for the data set's own ID and cast to
            // the enum. The field is checked only when that value equals the method tied to the
            // roughness field.
            IField frictionMethodField = DomainDataSet.FieldManager.DomainDataSetField("HmFrictionMethod");
            FrictionMethodTypeEnum frictionMethodTypeEnum = (FrictionMethodTypeEnum)frictionMethodField.GetValue(DomainDataSet.Id);

            return frictionMethodTypeEnum == frictionMethodToBeCompared;
        }

        protected void FilterDifferences(ElementIdentifierCollection differences, IFieldType fieldType, int alternative1, int alternative2)
        {
            // Any positive element type removes differences of other types. The loop runs
            // backwards so RemoveAt shifts only entries already visited; for example, with three
            // entries, removing index 2 and then 1 leaves index 0 untouched.
            if (m_DomainElementTypeToFilterOn > 0)
            {
                for (int i = differences.Count - 1; i >= 0; i--)
                {
                    if (differences[i].ElementTypeID != m_DomainElementTypeToFilterOn)
                    {
                        differences.RemoveAt(i);
                    }
                }
            }

            if (fieldType.Name == "RainfallRunoff_StormEventID")
            {
                FilterLocalStorms(differences, alternative1, alternative2);
            }
        }

        /// <summary>
        /// By default no element types support inflow, so the hydrograph loops run zero times
        /// unless a subclass supplies types. Sanitary loads default to the same set.
        /// </summary>
        protected virtual HmIDCollection GetElementTypesThatSupportInflow() { return new HmIDCollection(); }

        protected virtual HmIDCollection GetElementTypesThatSupportSanitaryLoads() { return GetElementTypesThatSupportInflow(); }
               
        #endregion

        #region Private Methods

        private void CheckIfDesignTablesShouldBeCompared(string fieldname, int alternative1, int alternative2, ref bool skipFieldComparison)
        {
            IAlternativeManager domainAlternativeManager = DomainDataSet.AlternativeManager(41);

            // The same named system field is read once with each alternative ID to get both
            // constraint types.
            IField constFieldAlt1 = domainAlternativeManager.SystemRecordField(fieldname);
            Syrofen.Calculations.GVFSolver.Design.ConstraintType constType1 = (Syrofen.Calculations.GVFSolver.Design.ConstraintType)constFieldAlt1.GetValue(alternative1);

            IField constFieldAlt2 = domainAlternativeManager.SystemRecordField(fieldname);
            Syrofen.Calculations.GVFSolver.Design.ConstraintType constType2 = (Syrofen.Calculations.GVFSolver.Design.ConstraintType)constFieldAlt2.GetValue(alternative2);

            // Tables are compared only when both alternatives use the Table constraint type;
            // if either uses another type the table is skipped.
            if (constType1 != Syrofen.Calculations.GVFSolver.Design.ConstraintType.Table || 
                constType2 != Syrofen.Calculations.GVFSolver.Design.ConstraintType.Table)
            {
                skipFieldComparison = true;
            }
        }

        private void SetupRoughnessComparison(FrictionMethodTypeEnum frictionMethodToBeCompared, FrictionMethodTypeEnum pressureFrictionMethodToBeCompared, IDomainElementFieldType fieldType, IAlternativeFieldComparer alternativeFieldComparer, int alternative1, int alternative2, IProgressIndicator progress, ref bool skipComparison)
        {
            // There are four outcomes: both checks true compares every element with no filter,
            // only the gravity check filters to conduits, only the pressure check filters to
            // pressure pipes, and neither skips the field. For example, with HmFrictionMethod set
            // to Manning and the default pressure check, Physical_KuttersN is skipped while
            // Physical_ManningsN is compared for conduits only.
            bool checkRoughnessField = CheckIfGravityRoughnessFieldShouldBeChecked(frictionMethodToBeCompared);
            bool checkPressureRoughnessField = CheckIfPressureRoughnessFieldShouldBeChecked(pressureFrictionMethodToBeCompared);

            if (checkPressureRoughnessField && checkRoughnessField)
            {
                return;
            }
            if (checkRoughnessField)
            {
                SetDomainElementTypeToFilterOn((int)DomainElementType.ConduitElementManager);
            }
            else if (checkPressureRoughnessField)
            {
                SetDomainElementTypeToFilterOn((int)DomainElementType.PressurePipeElementManager);
            }
            else
            {
                skipComparison = true;
            }
        }

        private void CompareInflowHydrographs(IDomainElementFieldType collectionFieldType, int alternative1, int alternative2, IProgressIndicator progress)
        {
            HmIDCollection supportedElementTypes = GetElementTypesThatSupportInflow();
            for (int i = 0; i < supportedElementTypes.Count; i++)
            {
                // A new comparer is created for each supported element type and given the data set
                // and this object as the callback that writes its results.
                InflowComparer inflowComparer = new InflowComparer(DomainDataSet, this);
                inflowComparer.CompareLoadHydrographsForElementType(supportedElementTypes[i], collectionFieldType, alternative1, alternative2, progress);
            }
        }

        private void CompareSanitaryLoadHydrographs(IDomainElementFieldType collectionFieldType, int alternative1, int alternative2, IProgressIndicator progress)
        {
            HmIDCollection supportedElementTypes = GetElementTypesThatSupportSanitaryLoads();
            for (int i = 0; i < supportedElementTypes.Count; i++)
            {
                SanitaryLoadComparer sanitaryLoadComparer = new SanitaryLoadComparer(DomainDataSet, this);
                sanitaryLoadComparer.CompareLoadHydrographsForElementType(supportedElementTypes[i], collectionFieldType, alternative1, alternative2, progress);
            }
        }

        private void SetDomainElementTypeToFilterOn(int elementType)
        {
            m_DomainElementTypeToFilterOn = elementType;
        }

        private void ResetFilter()
        {
            m_DomainElementTypeToFilterOn = 0;
        }
        
        private void FilterLocalStorms(ElementIdentifierCollection differences, int alternative1, int alternative2)
        {
            // The local rainfall flag is read for each alternative, and each whole value
            // dictionary is fetched once so every difference can be looked up by element ID.
            IField localStormField1 = DomainDataSet.FieldManager.AlternativeField("RainfallRunoff_UseLocalRainfall", 10, 6, alternative1);
            IField localStormField2 = DomainDataSet.FieldManager.AlternativeField("RainfallRunoff_UseLocalRainfall", 10, 6, alternative2);

            IHmIDToObjectDictionary valuesOfField1 = (IHmIDToObjectDictionary)localStormField1.GetValues();
            IHmIDToObjectDictionary valuesOfField2 = (IHmIDToObjectDictionary)localStormField2.GetValues();
            
            for (int i = differences.Count - 1; i >= 0; i--)
            {
                bool containsField1 = (bool)valuesOfField1[differences[i].ID];
                bool containsField2 = (bool)valuesOfField2[differences[i].ID];

                // A storm event difference is kept only when the element uses local rainfall in
                // both alternatives and is dropped if either flag is false. The loop runs
                // backwards so removals do not skip entries.
                if (!containsField1 || !containsField2)
                {
                    differences.RemoveAt(i);
                }
            }      
        }

        #endregion
    }
}
