/*
 * Edits a dimensionless rainfall curve as a two-column table of depth against time. The time
 * column comes from one of two in-memory time fields held by the base class, hour-based or
 * synthetic unitless, chosen by the owning rainfall dictionary's TimeDataType value.
 * InitializeFieldDefinitions seeds both fields' start and step from the dictionary, and the column
 * and graph methods lay out the grid and chart from the same choice. ChangeIncrement resamples the
 * whole curve to a new start and step, rebuilding every row. Each method reads TimeDataType
 * afresh, so they agree only while it is unchanged between calls.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewer.EditorModel.EngineeringLibrary.Rainfall;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall
{
    public class DimensionlessRainfallDictionaryCollectionTableEditorModel : RainfallDictionaryCollectionTableEditorModelBase
    {
        #region Constructors

        /// <summary>
        /// Sets the flag before calling both initializers itself, because they do nothing while
        /// IsInitialized is false, and the time fields and dictionary editor model they read are
        /// stored only by the base constructor's body.
        /// </summary>
        public DimensionlessRainfallDictionaryCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, IDictionary adictionaryTimeFields, RainfallDictionaryEngineeringLibraryElementEditorModel aeditormodelRainfallDictionary)
            : base(aicflm, stringName, anpm, adictionaryTimeFields, aeditormodelRainfallDictionary)
        {
            IsInitialized = true;
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// This method when called, will take the time step at the specified starting point and increment every row to a 
        /// new starting time and then going by a new step.  It will also either interpolated the values or trim them
        /// depending on how the step is changed.
        /// </summary>
        /// <param name="adoubleStart">The new hours value of the start</param>
        /// <param name="adoubleIncrement">The new increment time in hours</param>
        /// <param name="adoubleEnd">The new ending time</param>
        /// <param name="adoublePreviousStart">The previous hours value of the start</param>
        /// <param name="adoublePreviousIncrement">The previous increment time in hours</param>
        /// <param name="adoublePreviousEnd">The previous ending time</param>
        public override void ChangeIncrement(double adoubleStart, double adoubleIncrement, double adoubleEnd, double adoublePreviousStart, double adoublePreviousIncrement, double adoublePreviousEnd)
        {
            // Depths are read in unitless working units, and the dictionary's values are copied
            // into a double array; ArrayList.ToArray throws if any stored value is not a boxed
            // double.
            IField iField = CollectionFieldListManager.Field("DimensionlessDepth");
            ((IUnitizedField)iField).WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
            IDictionary iDictDepth = iField.GetValues();
            IList iListDepth = new ArrayList(iDictDepth.Values);
            double[] depthValues = (double[])((ArrayList)iListDepth).ToArray(typeof(double));

            // Depths and times are sorted separately, so the i-th smallest depth is paired with
            // the i-th smallest time; rows stay aligned only while depth never decreases as time
            // increases.
            Array.Sort(depthValues);

            // TimeDataType picks which in-memory time field supplies the current times: Time means
            // the hour-based field, and any other value means the synthetic unitless one.
            IBindingFieldDefinition iBindingRainfallDictDef = RainfallDictionaryEditorModel.BindingFieldDefinitionNamed("TimeDataType");
            IDictionary iDictTime = null;

            //Get the current time data
            if ((DimensionlessRainfallCurveType)iBindingRainfallDictDef.Value == DimensionlessRainfallCurveType.Time)
            {
                iDictTime = TimeField.GetValues();
            }
            else
            {
                iDictTime = SyntheticTimeField.GetValues();
            }
            
            double[] timeValues = (double[])(new ArrayList(iDictTime.Values).ToArray(typeof(double)));
            Array.Sort(timeValues);

            double[] newTimeValues;
            double[] newDepthValues;
            
            // The previous increment, the new start, increment and end, and the sorted arrays
            // drive the resampling, which returns newTimeValues and newDepthValues as parallel
            // arrays.
            TimeSeriesLibrary.ChangeTimeStep(adoublePreviousIncrement, adoubleIncrement, adoubleStart, adoubleEnd, timeValues, depthValues, out newTimeValues, out newDepthValues);

            // Every existing row index is collected and then removed, so the table is empty before
            // new rows go in; for example, with Count 3 the list holds 0, 1 and 2.
            IList ilistRows = new ArrayList(Count);

            //Put all the indices of the object we have to remove into an IList
            for (int i = 0; i < Count; i++)
            {
                ilistRows.Add(i);
            }

            //Remove all the elements 
            RemoveIndices(ilistRows);

            //Reset the step and start times as well as clear time field.
            TimeField.Clear();
            // Both time fields are cleared, but only the one chosen by TimeDataType gets the new
            // start, the new step and a value count equal to the number of resampled times.
            SyntheticTimeField.Clear();

            if ((DimensionlessRainfallCurveType)iBindingRainfallDictDef.Value == DimensionlessRainfallCurveType.Time)
            {
                TimeField.Start = adoubleStart;
                TimeField.Step = adoubleIncrement;
                TimeField.SetValues(SetValuesOperation.Set, newTimeValues.Length);
            }
            else
            {
                SyntheticTimeField.Start = adoubleStart;
                SyntheticTimeField.Step = adoubleIncrement;
                SyntheticTimeField.SetValues(SetValuesOperation.Set, newTimeValues.Length);
            }

            //Put in new values
            BeginBatchEdit();
            // Rows are added inside one batch edit. The loop runs over the depth array and uses
            // the same index into the time array, so both resampled arrays must have the same
            // length.
            for (int i = 0; i < newDepthValues.Length; i++)
            {
                // The value order, depth then time, matches the order in which
                // InitializeFieldDefinitions adds the definitions: depth first, the time
                // definition second.
                BatchAddNew(new object[]{newDepthValues[i], newTimeValues[i]});

                if ((DimensionlessRainfallCurveType)iBindingRainfallDictDef.Value == DimensionlessRainfallCurveType.Time)
                {
                    // Each time value is also written into the active time field at the row index,
                    // so the field backing the time column holds the resampled value for that row.
                    TimeField.SetValue(i, newTimeValues[i]);
                }
                else
                {
                    SyntheticTimeField.SetValue(i, newTimeValues[i]);
                }  
            }
            EndBatchEdit();
        }
        #endregion Methods

        #region Properties

        /// <summary>
        /// Repeats the base class's false; rows are paired with time field values by index, which
        /// is the order ChangeIncrement writes them in.
        /// </summary>
        public override bool SupportsSorting
        {
            get
            {
                return false;
            }
        }
        #endregion Properties

        #region Protected Methods
        /// <summary>
        /// The guard makes any call before IsInitialized is true a no-op. When it does run,
        /// existing definitions are cleared first, so a later call rebuilds them rather than adding
        /// duplicates.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            if (IsInitialized)
            {
            FieldDefinitions.Clear();

            // Depth is always added first, with the IDF formatter and multiple-value setting
            // switched off.
            IEditField iEditField = (IEditField)CollectionFieldListManager.Field("DimensionlessDepth");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, iEditField, iEditField.Name,
                iEditField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.IDF)]));
            ((UnitizedDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            // Start and step are loaded from the dictionary only when its editor model is
            // positioned on an element; otherwise all four start and step values fall back to 0.
            if (RainfallDictionaryEditorModel != null && RainfallDictionaryEditorModel.Position > ElementEditorModelBase.NO_POSITION)
            {
                //Need to convert back to the real values since in the library they are stored
                //differently than in clients.
                IField iField = (IField)TimeFields["StartTime"];
                ((IUnitizedField)iField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                // Both real-time values are read for the dictionary's current ElementId after
                // their working unit is set to hours.
                IField iField2 = (IField)TimeFields["IncrementTime"];
                ((IUnitizedField)iField2).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                // Hours are kept as read, so a fractional start or step in hours is preserved.
                TimeField.Start = (double)iField.GetValue(RainfallDictionaryEditorModel.ElementId);
                TimeField.Step = (double)iField2.GetValue(RainfallDictionaryEditorModel.ElementId);

                //Need to convert back to the real values since in the library they are stored
                //differently than in clients.
                IField iField3 = (IField)TimeFields["StartDimTime"];
                ((IUnitizedField)iField3).WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
                // The synthetic start and increment are read as unitless values for the same
                // element, separately from the hour-based pair.
                IField iField4 = (IField)TimeFields["DimIncrement"];
                ((IUnitizedField)iField4).WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;
                SyntheticTimeField.Start = (double)iField3.GetValue(RainfallDictionaryEditorModel.ElementId);
                SyntheticTimeField.Step = (double)iField4.GetValue(RainfallDictionaryEditorModel.ElementId);
            }
            else
            {
                TimeField.Start = 0;
                TimeField.Step = 0;
                SyntheticTimeField.Start = 0;
                SyntheticTimeField.Step = 0;
            }      
       
            // Only one of the two time definitions is added, chosen by the same TimeDataType test
            // that ChangeIncrement uses.
            IBindingFieldDefinition iBindingRainfallDictDef = RainfallDictionaryEditorModel.BindingFieldDefinitionNamed("TimeDataType");
            
            //Because the time step/realtime may change because it's not bound to this there are kind of 'virtual fields' 
            //That are created to use.
            if ((DimensionlessRainfallCurveType)iBindingRainfallDictDef.Value == DimensionlessRainfallCurveType.Time)
            {
                // Times are shown with the rainfall duration formatter and marked read-only, so
                // the grid does not offer them for direct editing.
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, TimeField, TimeField.Name, TimeField.DefaultValue,
                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RainfallDuration)]));
                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            }
            else
            {
                // The synthetic definition is registered under TimeField's name rather than its
                // own, so a lookup by TimeField.Name finds whichever time definition is present.
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, SyntheticTimeField, TimeField.Name, SyntheticTimeField.DefaultValue,
                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DimensionlessTime)]));
                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            }
            }
        }

        protected override void InitializeColumnDefinitions()
        {
            if (IsInitialized)
            {
            // The lookup by TimeField.Name works in both modes because of how the synthetic
            // definition is named. The time column is placed before depth even though depth was
            // defined first.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(TimeField.Name), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DimensionlessDepth"), 15));
            }
        }
        
        /// <summary>
        /// Builds a two-series graph with time on the bottom axis and depth on the right axis.
        /// </summary>
        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            IGraphFieldDefinition[] iGraphFields = new IGraphFieldDefinition[2];

            IBindingFieldDefinition iBindingRainfallDictDef = RainfallDictionaryEditorModel.BindingFieldDefinitionNamed("TimeDataType");

            if ((DimensionlessRainfallCurveType)iBindingRainfallDictDef.Value == DimensionlessRainfallCurveType.Time)
            {
                // The time series and its formatter follow the same TimeDataType test as the
                // table, so the graph plots whichever time field the table shows.
                iGraphFields[0] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), TimeField,
                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RainfallDuration)]);
            }
            else
            {
                iGraphFields[0] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), SyntheticTimeField,
                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DimensionlessTime)]);
            }
            
            // Depth is plotted from the collection's DimensionlessDepth field with the IDF
            // formatter, the same formatter its table column uses.
            iGraphFields[1] = new UnitizedGraphFieldDefinition(AxisType.RightAxis, NewGenericCollectionGraphModel(), (IUnitizedField)CollectionFieldListManager.Field("DimensionlessDepth"),
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.IDF)]);

            return iGraphFields;
        }
        #endregion Protected Methods
    }
}
