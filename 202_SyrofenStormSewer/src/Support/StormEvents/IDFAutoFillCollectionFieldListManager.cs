using System;
using System.Data;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Library.StormEvents;

namespace Syrofen.StormSewer.Support.StormEvents
{
    /// <summary>
    /// Grid of yes/no flags with the same return-event columns and duration rows as IDFCollection,
    /// used to choose which intensities get copied into design storm calculations.
    /// </summary>
    public class IDFAutoFillCollectionFieldListManager : IDFCollectionFieldListManagerBase, IIDFAutoFillCollectionFieldListManager
    {
        #region Constructors

        /// <summary>
        /// Constructor for IDFAutoFillCollectionFieldListManager.
        /// </summary>
        /// <param name="idfCollection">IDF Data collection to get data from (Columns=return events, Rows=durations)</param>
        /// <param name="npm">Unit Conversion manager to use for creating the AutoFill data.</param>
        /// <param name="domainDataSet">Domain data set containing the field information</param>
        /// <param name="stormEventGroupID">The ID of the Storm Event Group that is represented by the IDF data</param>
        public IDFAutoFillCollectionFieldListManager(IIDFCollectionFieldListManager idfCollection, 
            NumericPresentationManager npm, int stormEventGroupID, IDomainDataSet domainDataSet)
            : base(idfCollection.StormEventGroupType, "IDFAutoFillCollectionFieldListManager", domainDataSet, npm, stormEventGroupID, null, null)
        {
            // IDFCollection must be assigned before Load runs, because LoadImpl reads its columns,
            // rows and time field.
            IDFCollection = idfCollection;
            Load(stormEventGroupID);
        }
        
        #endregion

        #region ICollectionFieldListManager Members

        /// <summary>
        /// Loads field list manager based on the storm event design group.
        /// </summary>
        /// <param name="stormEventGroupID">ID of the storm event design group.</param>
        public override void Load(int stormEventGroupID)
        {
            LoadImpl(stormEventGroupID);
        }

        /// <summary>
        /// Subdivides a list manager and returns the indices that pass the filtered values.
        /// </summary>
        /// <param name="sortContextCollection">Collection of sorters.</param>
        /// <param name="filterContextCollection">Collection of filters.</param>
        /// <returns></returns>
        public IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection,
            FilterContextCollection filterContextCollection)
        {
            FilterSortLibrary filterSortLibrary = new FilterSortLibrary();
            return filterSortLibrary.SelectElementIDsWithDataView(filterContextCollection, sortContextCollection);
        }

        /// <summary>
        /// This grid is neither filtered by query nor read through a data reader.
        /// </summary>
        public void Validate(FilterContextCollection filterContextCollection)
        {
            throw new NotSupportedException();
        }

        public IFieldCollectionDataReader GetDataReader(string queryName, FieldTypeCollection fields, System.Collections.IDictionary parametersMap)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IIDFAUtoFillCollectionFieldListManager Members

        /// <summary>
        /// Gets the IDF Data constructed by the user. This data is placed in the IDF panel for editing.
        /// </summary>
        public IIDFCollectionFieldListManager IDFCollection { get; private set; }

        #endregion

        #region Protected methods
        /// <summary>
        /// Sets the field values for the elements in the list manager.  These are the true/false values if the element should be copied into
        /// the corresponding iDF setting in the IDF intensity panel for design storm group calculations.
        /// </summary>
        /// <param name="idfReturnEventField">The element's return event field to set to false</param>
        /// <param name="idfIntensityField">The element's intensity field to read from</param>
        /// <param name="intensityIndex">the index of the data within the intensity values array</param>
        /// <param name="fieldIndex">the index of the field withing the returnEvent field (row index)</param>
        protected override void SetFieldValue(IIDFCollectionField idfReturnEventField, 
            IField idfIntensityField, int intensityIndex, int fieldIndex)
        {
            // Every flag starts unchecked; the intensity arguments are ignored because this grid
            // holds only booleans.
            idfReturnEventField.SetValue(fieldIndex, false);
        }

        /// <summary>
        /// Creates a new IIDFCollectionField with an initial value of false.
        /// </summary>
        /// <param name="rowGuid">The row guid of the field to find.</param>
        /// <param name="dc">The data column in the main data table that stores the values for this field.</param>
        /// <returns>The new IIDFCollectionfield with all pointers set.</returns>
        protected override IField NewIDFCollectionField(Guid rowGuid, DataColumn dc)
        {
            // The default of false is what GetValue returns for a cell still holding DBNull, so an
            // unset flag reads as unchecked.
            return new IDFCollectionField(rowGuid, dc, MainDataView, FieldDataType.Boolean, false, this);
        }

        /// <summary>
        /// Gets the data type for the data columns for the DataView
        /// </summary>
        /// <returns></returns>
        protected override Type GetColumnDataType()
        {
            return typeof(bool);
        }

        /// <summary>
        /// Sets the label for an individual curve directly to field values
        /// </summary>
        /// <param name="labelField">label field to receive value</param>
        /// <param name="sourceField">source field to receive value</param>
        /// <param name="labels">collection of labels from the IDF domain layer.</param>
        /// <param name="fields">collection of source fields</param>
        /// <param name="i">index of the field currently getting the label</param>
        /// <param name="stormEventRowID">ID of the currently edited group</param>
        protected override void SetCurveLabel(IEditField labelField, IEditField sourceField, IHmIDToObjectDictionary labels, 
            FieldCollection fields, int i, int stormEventRowID)
        {
            // Australian rainfall groups show the field's own label in both the source and label
            // cells, skipping the base labelling.
            if(StormEventGroupType == IDFStormEventTreeNodeType.AustralianRainfall)
            {
                //this logic is to get rid of the pound signs for the NRFA Australian boolean value in the IDF grid. (Otherwise they 
                //would look they have a return period of 100 years.)
                sourceField.SetValue(i, fields[i].Label);
                labelField.SetValue(i, fields[i].Label);
                return;
            }
            base.SetCurveLabel(labelField, sourceField, labels, fields, i, stormEventRowID);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Loads the the general structure - the fields and the data layout from 
        /// the collection and updates the IDF Data constructed by the user.
        /// </summary>
        /// <param name="stormEventGroupID">StormEventGroupID to read Fields from (IDFAutoFill)</param>
        private void LoadImpl(int stormEventGroupID)
        {
            // IsLoading stays true for the whole build and is reset in finally, so an early return
            // or exception cannot leave it set.
            IsLoading = true;
            try
            {
                // IDs below 1 load nothing, which leaves the grid empty.
                if (stormEventGroupID < 1)
                    return;
                
                if(StormEventGroupID != stormEventGroupID)
                    StormEventGroupID = stormEventGroupID;
            
                // The storm event group record is fetched through support element manager 105's
                // "StormEventsCollection" field by group ID.
                ISupportElementManager sem = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
                IField field = sem.SupportElementField("StormEventsCollection");
                ICollectionFieldListManager group = (ICollectionFieldListManager)field.GetValue(stormEventGroupID);

                IField dimensionlessCurveField = group.Field("StormEvent_DimensionlessCurveLibraryGUID");
                // ========= Collect data for grid data ==========
                NumericFormatter formatter = StormEventLibrary.NewTimeLongFormatter();
                IEditField IDFTimeField = Field("IDFCurve_IDFTime") as IEditField;
                ((IUnitizedField) IDFTimeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;

                // The domain time field is switched to the time unit index so GetDoubleValue below
                // returns durations in that unit when AddDuration receives them.
                IUnitizedField IDFTimeFieldDomain = IDFCollection.Field("IDFCurve_IDFTime") as IUnitizedField;
                IDFTimeFieldDomain.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;

                FieldCollection fieldCollection = IDFCollection.Columns();

                for(int col = 0; col < fieldCollection.Count; col++)
                {
                    IIDFCollectionField field1 = fieldCollection[col] as IIDFCollectionField;
                    Guid guid = field1.Guid;
                    double returnEvent = field1.ReturnEvent;
                    string col1 = String.Empty;

                    // Whole-number return events, or any formatter with decimals already set, use
                    // the formatter as it is. Fractional events under a zero-decimal formatter are
                    // forced to 2 decimals, so 2.33 is not rounded to 2 and does not clash with
                    // another column's header.
                    if (StringLibrary.IsWholeNumber(returnEvent.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture.NumberFormat) || 
                        formatter.DecimalDigits > 0)
                    {
                        col1 = formatter.StringFromDoubleUnit(returnEvent, formatter.DisplayUnit);    
                    }
                    else
                    {
                        int decimalPlaces = formatter.DecimalDigits;
                        formatter.DecimalDigits = 2;
                        try
                        {
                            col1 = formatter.StringFromDoubleUnit(returnEvent, formatter.DisplayUnit);    
                        }
                        finally 
                        { 
                            // Restores the shared formatter's precision even if formatting throws,
                            // so later columns keep the original setting.
                            formatter.DecimalDigits = decimalPlaces;
                        }
                    }

                    // The dimensionless curve is read by column position, which assumes the
                    // group's curve entries are in the same order as IDFCollection's columns.
                    String curveName = (String)dimensionlessCurveField.GetValue(col);

                    // A header built from a return event and a curve looks like "10;CurveName".
                    // Without a curve it is only the formatted return event.
                    if(!String.IsNullOrEmpty(curveName) && curveName.Length > 0)
                        col1 += ";" + curveName;
                    
                    IIDFCollectionField newReturnEventField = AddReturnEvent(col1, guid) as IIDFCollectionField;

                    for(int row = 0; row < IDFCollection.Count; row++)
                    {
                        int durationIndex = row;
                        // Duration rows are created only while filling the first column. Later
                        // columns reuse the row index, so every column must have the same row
                        // count and order.
                        if(col == 0)
                            durationIndex = AddDuration(IDFTimeFieldDomain.GetDoubleValue(row), UnitConversionManager.UnitIndex.Minutes);
                        newReturnEventField.SetValue(durationIndex, false);
                    }
                }
            }
            finally
            {   
                IsLoading = false;
            }
        }
        #endregion
    }
}
