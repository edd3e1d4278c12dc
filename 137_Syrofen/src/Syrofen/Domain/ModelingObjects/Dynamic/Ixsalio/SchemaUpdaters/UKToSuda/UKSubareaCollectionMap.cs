/*
 * Turns each row of a source modified-rational catchment collection into a row of a target
 * element's subarea collection. Each row copies antecedent wetness, surface intended to drain,
 * soil index and area, and also gets its share of the element's total area as a percentage.
 * SetPostSchemaUpdateDataSet must run first, since it binds the hydrologic alternative fields and
 * the scaled area field that SetCollection reads. SetCollection then selects the hydrologic
 * alternative and computes the total area into shared state. It walks the source rows, writes the
 * filled collection back and sets the area definition type.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.UKToSuda
{
    public class UKSubareaCollectionMap : Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support.DynamicAlternatorCollectionFieldMap
    {
        #region Private Data Members
        private const int SUBAREA_ELEMENT_TYPE = 6;
        private const int HYDROLOGIC_ALTERNATIVE_TYPE = 7;
        private const int NO_ALTERNATIVE_ID = 0;

        private IDomainDataSet _PostSchemaUpdateDataSet;

        private IAlternativeField _AreaDefTypeField;
        private IAlternativeField _UseScaledAreaField;
        private IField _ScaledAreaField;
        private IAlternativeField _UserDefinedAreaField;
        /// <summary>
        /// Total area of the element being filled. FindArea sets it at the start of each
        /// SetCollection call, and it is the denominator of every row's percentage.
        /// </summary>
        private double _CurrentArea;

        private ICollectionFieldListManager _SourceCollection;
        private ICollectionFieldListManager _TargetCollection;
        #endregion
        #region Constructors

        public UKSubareaCollectionMap()
            : base("ModifiedRationalCatchmentCollection", "SubareaCollection")
        { }
        #endregion

        public void SetPostSchemaUpdateDataSet(IDomainDataSet dataSet)
        {
            _PostSchemaUpdateDataSet = dataSet;
            InitializePostDevelopedFields();

            // This domain element field is not an alternative field, so SetHydAltID does not
            // switch it; its working unit is fixed to square feet below.
            _ScaledAreaField = _PostSchemaUpdateDataSet.FieldManager.DomainElementField(
                "HMIGeometryScaledArea",
                1, 
                SUBAREA_ELEMENT_TYPE);

            // Field needed for the retrieval of the scaled area.
            ((IUnitizedField)_ScaledAreaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet;
        }

        protected void InitializePostDevelopedFields()
        {
            _AreaDefTypeField = GetAlternativeField("AreaDefinitionType");

            _UseScaledAreaField = GetAlternativeField("Hydrologic_UseScaledArea");

            _UserDefinedAreaField = GetAlternativeField("Hydrologic_Area");
        }

        protected IAlternativeField GetAlternativeField(string fieldName)
        {
            return (IAlternativeField)_PostSchemaUpdateDataSet.FieldManager.AlternativeField(fieldName,
                HYDROLOGIC_ALTERNATIVE_TYPE,
                SUBAREA_ELEMENT_TYPE,
                NO_ALTERNATIVE_ID);
        }

        /// <summary>
        /// Picks the area per element: the scaled geometry area when the use-scaled flag is true,
        /// otherwise the user-entered hydrologic area. Both are read under the alternative last set
        /// by SetHydAltID.
        /// </summary>
        private void FindArea(int elementID)
        {
            if ((bool)_UseScaledAreaField.GetValue(elementID))
            {
                _CurrentArea = (double)_ScaledAreaField.GetValue(elementID);
            }
            else
            {
                _CurrentArea = (double)_UserDefinedAreaField.GetValue(elementID);
            }
        }
        #region Overrides

        public override void SetCollection(ICollectionFieldListManager fromCollection, IField collectionField, int toElementID)
        {
            int origCount = fromCollection.Count;
            // An empty source collection leaves the target collection and the area definition type
            // untouched.
            if (origCount <= 0)
            {
                return;
            }
            // The hydrologic alternative is taken from the collection field, so area reads and the
            // area definition write follow the same alternative as the collection.
            SetHydAltID(((IAlternativeField)collectionField).ActiveAlternativeID);
            FindArea(toElementID);
            _SourceCollection = fromCollection;
            _TargetCollection = (ICollectionFieldListManager)collectionField.GetValue(toElementID);
            for (int index = 0; index < origCount; index++)
            {
                // Each pass appends a target row and then writes by the source row's index, so the
                // written rows follow the source order.
                _TargetCollection.Add();
                MapValue(index, 
                    "ModifiedRationalCatchmentCollection_AntecedentWetness",
                    "SubareaCollection_AntecedentWetness");

                MapValue(index,
                    "ModifiedRationalCatchmentCollection_SurfaceIntendedToDrain",
                    "SubareaCollection_SurfaceIntendedToDrain");

                MapValue(index, 
                    "SoilIndex",
                    "UKSoilIndex");

                object mcArea = MapValue(index,
                    "ModifiedRationalCatchmentCollection_Area",
                    "SubareaCollection_Area");

                // Row percentage of the total; a row area of 250 on an element totalling 1000
                // gives 100 * 250 / 1000 = 25.
                SetCollectionValue(index,
                    "SubareaCollection_PercentOfTotalArea", 
                    100 * (double)mcArea / _CurrentArea);
            }
            ((IEditField)collectionField).SetValue(toElementID, _TargetCollection);
            ((IEditField)_AreaDefTypeField).SetValue(toElementID, 1);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Points the three alternative fields at the given hydrologic alternative so later reads
        /// and writes use it. Overrides can add more fields.
        /// </summary>
        protected virtual void SetHydAltID(int hydID)
        {
            _UserDefinedAreaField.ActiveAlternativeID = hydID;
            _UseScaledAreaField.ActiveAlternativeID = hydID;
            _AreaDefTypeField.ActiveAlternativeID = hydID;
        }

        /// <summary>
        /// Returns the copied value so the caller can reuse it, as SetCollection does with the area
        /// for the percentage.
        /// </summary>
        private object MapValue(int index, string sourceFieldName, string targetFieldName)
        {
            IField sourceField = _SourceCollection.Field(sourceFieldName);
            object val = sourceField.GetValue(index);
            SetCollectionValue(index, targetFieldName, val);
            return val;
        }

        private void SetCollectionValue(int index, string targetFieldName, object val)
        {
            IEditField targetField = (IEditField)_TargetCollection.Field(targetFieldName);
            targetField.SetValue(index, val);
        }

        #endregion

    }
}
