/*
 * Builds an in-memory intensity–duration–frequency table for one storm event group. The table is a
 * DataTable whose duration column comes first, followed by one intensity column per return event,
 * and each column has an IField wrapper kept both in an ordered collection and in a name map. The
 * constructor creates the table and the duration field. Load then resolves the group's storm
 * events collection and runs LoadImpl, which adds a return-event column per storm event through
 * AddReturnEvent, fills duration rows through AddDuration, and passes each intensity to the
 * subclass's SetFieldValue. IsLoading is true only while Load runs, and AddDuration uses it to
 * pick its unit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Library;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.StormEvents
{
    /// <summary>
    /// Abstract base: subclasses must supply SetFieldValue. They may also override the return-event
    /// field type, the column type, labels, the intensity unit lookups and LoadImpl itself.
    /// </summary>
    public abstract class IDFCollectionFieldListManagerBase : Syrofen.Domain.ICollectionFieldListManager, Syrofen.Support.Support.IOrderedListManager, IListManager, Syrofen.Support.Support.INamable
    {
        #region ICollectionFieldListManager Members

        /// <summary>
        /// Returns the live collection rather than a copy. Position 0 holds the duration field and
        /// the return-event fields follow in the order AddReturnEvent inserted them.
        /// </summary>
        public Syrofen.Support.Support.FieldCollection SupportedFields()
        {
            return Fields;
        }

        /// <summary>
        /// Looks the field up by column name in FieldMap and returns null for any name that was
        /// never registered there.
        /// </summary>
        public Syrofen.Support.Support.IField Field(string name)
        {
            if (FieldMap.Contains(name))
                return (IField)FieldMap[name];
            return null;
        }

        /// <summary>
        /// Rows enter only through Insert or AddDuration, because both also write the duration
        /// cell; this interface entry point always throws.
        /// </summary>
        public int Add()
        {
            throw new ApplicationException("Do not use this Add() method directly.");
        }

        #endregion

        #region ICustomListManager implementation

        /// <summary>
        /// Inserts a blank row at the given view position and writes NewDuration into its duration
        /// cell, reading the value in the display unit of the minutes presentation formatter. For
        /// example, with hours displayed, a NewDuration of 2 is converted from hours into the
        /// field's storage unit. The working unit is then reset to the storage unit because the
        /// field object is shared with later reads. Returns the index it was given.
        /// </summary>
        public virtual int  Insert(int index)
        {
            DataRow dr = DataTable.NewRow();
            DataTable.Rows.InsertAt(dr, index);
            DataTable.AcceptChanges();

            //Add new duration.
            NumericFormatter durationFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Minutes)];

            IUnitizedField idfTimeField = (IUnitizedField)Field("IDFCurve_IDFTime");
            idfTimeField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(durationFormatter.DisplayUnit);
            ((IEditField)idfTimeField).SetValue(index, NewDuration);
            idfTimeField.WorkingUnitIndex = idfTimeField.StorageUnitIndex;

            DataTable.AcceptChanges();

            return index;
        }

        /// <summary>
        /// id is a position in MainDataView, not a key; the row is deleted and the change
        /// committed.
        /// </summary>
        public virtual void Delete(int id)
        {
            MainDataView.Delete(id);
            DataTable.AcceptChanges();
        }

        public virtual void Clear()
        {
        }

        #endregion

        #region DataTable Manipulation

        /// <summary>
        /// Row count as seen through MainDataView; every row index used by the fields, AddDuration
        /// and FindIndex is a position in this view.
        /// </summary>
        public int Count
        {
            get { return MainDataView.Count; }
        }

        /// <summary>
        /// Sets IsLoading for the whole load and clears it in finally, so an exception or the early
        /// return below still resets it. The storm events collection is read from a
        /// collection-valued field on the group's support element and handed to LoadImpl.
        /// </summary>
        public virtual void Load(int stormEventGroupID)
        {
            IsLoading = true;

            try
            {
                TraceLibrary.WriteLine(HmTraceLevel.Informational, this, "Load", "StormEventGroupID:  " + stormEventGroupID);

                // Group ids below 1 leave the table untouched.
                if (stormEventGroupID < 1)
                    return;

                // After this line StormEventGroupID equals the argument, and SetCurveLabel later
                // reads it.
                if (StormEventGroupID != stormEventGroupID)
                    StormEventGroupID = stormEventGroupID;

                ISupportElementManager stormEventGroupManager =
                    DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);

                IField stormEventsCollectionField = stormEventGroupManager.SupportElementField(
                    "StormEventsCollection");

                ICollectionFieldListManager stormEventsCollection =
                    (ICollectionFieldListManager)stormEventsCollectionField.GetValue(stormEventGroupID);

                LoadImpl(stormEventGroupID, stormEventGroupManager, stormEventsCollection);
            }
            finally
            {
                IsLoading = false;
            }
        }

        public int AddDuration(double duration)
        {
            // Shorthand that treats the duration as minutes.
            return AddDuration(duration, UnitConversionManager.UnitIndex.Minutes);
        }

        /// <summary>
        /// This is the legacy duration, so the <paramref name="durationUnit"/> 
        /// is expected to be set to <see cref="Syrofen.Support.Units.UnitConversionManager.UnitIndex.Minutes"/>.
        /// By default <see cref="Syrofen.Support.Units.UnitConversionManager.UnitIndex.Minutes"/> is used for this parameter.
        /// </summary>
        /// <param name="duration">Represents the legacy duration of time.</param>
        /// <param name="durationUnit"><see cref="Syrofen.Support.Units.UnitConversionManager.UnitIndex.Minutes"/> is the only supported duration.</param>
        /// <returns>Zero newly create/open <see cref="IDFCollectionFieldListManagerBase"/> row Id.</returns>
        public virtual int AddDuration(double duration, UnitConversionManager.UnitIndex durationUnit)
        {
            // The caller's unit applies only while IsLoading is true. Outside Load, durationUnit
            // is ignored and the value is read in the minutes formatter's display unit. For
            // example, AddDuration(60, Minutes) during Load stores 60 minutes, but after Load with
            // hours displayed it stores 60 hours.
            UnitConversionManager.UnitIndex localDurationIndex = durationUnit;
            //If not loading, then use the presentation's duration unit.
            if (IsLoading == false)
                localDurationIndex = UnitConversionManager.Current.UnitIndexFor(NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Minutes)].DisplayUnit);

            // AddNew appends a row to the view and EndEdit commits it. The duration write below
            // targets Count - 1, the last view position.
            DataRowView newDR = MainDataView.AddNew();
            newDR.EndEdit();

            IEditField idfTime = (IEditField)Field("IDFCurve_IDFTime");
            ((IUnitizedField) idfTime).WorkingUnitIndex = localDurationIndex;
            // Writes the duration, then restores the storage working unit in the same way as
            // Insert. The method returns that same last position.
            idfTime.SetValue(Count - 1, duration);
            ((IUnitizedField) idfTime).WorkingUnitIndex = ((IUnitizedField) idfTime).StorageUnitIndex;

            DataTable.AcceptChanges();

            return Count - 1;
        }

        /// <summary>
        /// Gets or creates the column and field for one return event. RE is a return period,
        /// optionally followed by ";" and a label. If splitting on ';' gives two tokens, the second
        /// token becomes the label verbatim; otherwise the whole string serves as both period and
        /// label. rowGuid is used only by a newly created field.
        /// </summary>
        public IField AddReturnEvent(string RE, Guid rowGuid)
        {
            string returnPeriodLocalizedString = RE;
            string idfLabel = returnPeriodLocalizedString;
            bool idfLabelAlreadyExist = false;

            if (returnPeriodLocalizedString.Contains(";"))
            {
                string[] idfTokens = StringLibrary.GetTokens(returnPeriodLocalizedString, ';');
                if (idfTokens.Length == 2)
                {
                    returnPeriodLocalizedString = idfTokens[0];
                    idfLabel = idfTokens[1];
                    idfLabelAlreadyExist = true;
                }
            }
            //Capture the storm event time path from the localized string.
            NumericFormatter formatter = null;
            formatter = StormEventLibrary.NewTimeLongFormatter();
            // Text that cannot be parsed becomes NaN, and that NaN feeds both the column name and
            // ReturnEvent below.
            double i = StringLibrary.ParseDoubleAny(returnPeriodLocalizedString, double.NaN);
            StormEventLibrary.AdjustDecimalDigits(formatter, i); // Change the formatter's decimal digits.

            // The column key is the formatted text, not the raw double, so any two periods that
            // format identically share one column and the later call returns the existing field.
            string returnEventName = "ReturnEvent" + formatter.StringFromDoubleUnit(i, Unit.Years);
            //Intensities already exist
            if (!(DataTable.Columns.Contains(returnEventName)))
            {
                //Create the dedicated "ReturnEvent" column on the first run
                DataColumn intensities = DataTable.Columns.Add(returnEventName, GetColumnDataType());

                //Create a new curveCollection value instance instead of the value from the query.
                IField curveCollection = NewIDFCollectionField(rowGuid, intensities);

                //Set the \a curveCollection's label using the storm event label.
                formatter = StormEventLibrary.NewTimeLongFormatter();
                // ReturnEvent is set to the parsed value converted from this fresh formatter's
                // display unit into years; the formatter's adjusted digits then carry into the
                // label built below.
                StormEventLibrary.AdjustDecimalDigits(formatter, ((IDFCollectionField)(object)curveCollection).ReturnEvent);
                ((IDFCollectionField)(object)curveCollection).ReturnEvent = Unit.Years.ConvertFrom(i, formatter.DisplayUnit);

                // The period is re-expressed as invariant-culture text of the stored years value
                // and parsed again in the ordering loop, and i now holds the years value used for
                // the label.
                returnPeriodLocalizedString = ((IDFCollectionField)(object)curveCollection).ReturnEvent.ToString(CultureInfo.InvariantCulture);
                i = ((IDFCollectionField)(object)curveCollection).ReturnEvent;

                // A label supplied after ";" is used as-is (null formatter); otherwise
                // SetReturnEventLabel builds a localized label with a suffix.
                if (idfLabelAlreadyExist)
                    SetReturnEventLabel(idfLabel, null, i, curveCollection);
                else
                    SetReturnEventLabel(idfLabel, formatter, i, curveCollection);

                //Sort fields by the precipitation return periods
                //Loop through the existing columns for fields ordering.
                int j = -1; // Track insertion index
                // Finds the first field, scanning from position 0, whose ReturnEvent exceeds the
                // new period; if none does, j stays -1 and the field is appended. For example,
                // with 2- and 10-year fields present, a 5-year field lands just before the 10-year
                // one, while a 25-year field goes at the end.
                for (int k = 0; k < Fields.Count; k++)
                {
                    IDFCollectionField storm = (IDFCollectionField)(object)Fields[k];
                    if (Unit.Years.ConvertFrom(StringLibrary.ParseDoubleAny(returnPeriodLocalizedString, 0.0), formatter.DisplayUnit) < storm.ReturnEvent)
                    {
                        j = k;
                        break;
                    }
                }
                //Set the new \a curveCollection's id index.
                ((IDFCollectionField)(object)curveCollection).Id = j;

                //Insert or add the \a curveCollection to the Fields collection.
                if (j == -1)
                    Fields.Add(curveCollection);
                else
                    Fields.Insert(j, curveCollection);

                //Add the new \a curveCollection field to the index mapping.
                FieldMap[intensities.ColumnName] = curveCollection;
                return curveCollection;
            }

            //If this is the second run, then just return the existing "ReturnEvent" column.
            FieldCollection fields = Columns();
            foreach (IField f in fields)
            { 
                IDFCollectionField test = (IDFCollectionField)(object)f;
                if (test.Name == returnEventName)
                    return test;
            }
            return null;
        }

        /// <summary>
        /// Returns a new collection of every field after position 0, i.e. the return-event fields
        /// without the duration field. The field objects themselves are shared with Fields.
        /// </summary>
        public FieldCollection Columns()
        {
            FieldCollection returnCollection = new FieldCollection(Fields.Count - 1);
            for(int i = 1; i < Fields.Count; i++)
                returnCollection.Add(Fields[i]);
            return returnCollection;
        }

        public string Name
        {
            get { return m_stringName; }
        }

        /// <summary>
        /// Fixed at construction; LoadImpl uses it to choose the intensity storage unit.
        /// </summary>
        public IDFStormEventTreeNodeType StormEventGroupType
        {
            get { return m_stormEventGroupType; }
        }

        public bool IsLoading
        {
            // Toggled only by Load; AddDuration reads it to decide whether to honor its unit
            // argument.
            get { return m_boolIsLoading; }
            set { m_boolIsLoading = value; }
        }

        public double NewDuration
        {
            // Duration that Insert writes into each new row, in the minutes formatter's display
            // unit.
            get { return m_doubleNewDuration; }
            set { m_doubleNewDuration = value; }
        }

        #endregion

        #region Protected Type Converter Methods

        protected int StormEventGroupID
        {
            // Set by the constructor and replaced by Load; SetCurveLabel reads it.
            get { return m_intStormEventGroupID; }
            set { m_intStormEventGroupID = value; }
        }

        protected NumericPresentationManager NumericPresentationManager
        {
            get { return m_npm; }
        }

        protected IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        protected IMessageHandler MessageHandler
        {
            get { return m_messageHandler; }
        }

        protected IUndoableActionManager UndoManager
        {
            get { return m_undoManager; }
        }

        protected DataView MainDataView
        {
            get { return m_dataView; }
        }

        protected DataTable DataTable
        {
            get { return m_dataTable;}
        }

        protected FieldCollection Fields
        {
            get { return m_fields;}
        }

        protected IDictionary FieldMap
        {
            get
            {
                // Created lazily on first access; it maps column names to their fields.
                if (m_fieldMap == null)
                    m_fieldMap = new Hashtable();
                return m_fieldMap;
            }
        }

        /// <summary>
        /// Convenience method for reporting ReturnPeriod as a localized <see cref="string"/>.
        /// </summary>
        /// <param name="returnEvent">localized string, for example, 1.5 or 2.0 format string.</param>
        /// <param name="formatter">Formatter instance used previously to extract the raw double Return period.</param>
        /// <param name="rp">HRP unit for Return Period, should look for <see cref="Unit.Years"/> conversion.</param>
        /// <param name="returnEventField"><see cref="IField"/> to store locial label.</param>
        protected virtual void SetReturnEventLabel(string returnEvent, NumericFormatter formatter, double rp, IField returnEventField)
        {
            // With a formatter, the label comes from the "ReturnPeriodWithSuffix" text and rp
            // formatted in years. A whole-number string keeps the formatter's current digits.
            // Otherwise the digits become the string length minus one, so "2.5" gives 2, and this
            // changes the caller's formatter. Without a formatter the text becomes the label
            // verbatim.
            if (formatter != null)
            {
                if (StringLibrary.IsWholeNumber(returnEvent, CultureInfo.InvariantCulture.NumberFormat))
                    returnEventField.Label = TextManager.Current[
                        "ReturnPeriodWithSuffix",
                        formatter.StringFromDoubleUnit(rp, Unit.Years)];
                else
                {
                    formatter.DecimalDigits = returnEvent.Length - 1;
                    returnEventField.Label = TextManager.Current[
                        "ReturnPeriodWithSuffix",
                        formatter.StringFromDoubleUnit(rp, Unit.Years)];
                }
            }
            else
            {
                returnEventField.Label = returnEvent;
            }
        }

        protected void InitializeDataTable()
        {
            // Must run before InitializeDefaultFields and before anything that touches DataTable,
            // MainDataView or Fields, which is why the constructor calls it first. FieldMap is not
            // reset here.
            m_dataTable = DataTableLibrary.NewIDFDataTable();
            m_dataView = new DataView(DataTable);
            m_fields = new FieldCollection();
        }

        protected void InitializeDefaultFields()
        {
            // The column is expected to come from NewIDFDataTable. The duration field must sit at
            // Fields position 0, because Columns() skips that position.
            DataColumn dataColumn = DataTable.Columns["IDFCurve_IDFTime"];

            IField field = new IDFUnitizedCollectionField(Guid.NewGuid(), dataColumn, MainDataView,
                                                          UnitConversionManager.UnitIndex.Minutes,
                                                          NumericFormatterLibrary.GetNumericFormatterName(
                                                              StandardNumericFormatters.Minutes), this);
            Fields.Add(field);
            FieldMap["IDFCurve_IDFTime"] = Fields[Fields.Count - 1];
            field.Label = TextManager.Current["DurationLabel"];
        }

        protected bool CheckTime(double time, int index)
        {
            //Get the existing "Rainfall Duration" field from the curve collection.
            IUnitizedField durationField = (IUnitizedField)Field("IDFCurve_IDFTime");
            // Reports whether the row at index holds time minutes, using precision 8 with
            // EqualsWithinPrecision. Any read failure becomes NaN, so the method returns false
            // instead of throwing. The working unit stays at minutes afterwards.
            durationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
            double cellValue = double.NaN;
            try { cellValue = durationField.GetDoubleValue(index); }
            catch { cellValue = double.NaN; }
            return ((double.IsNaN(cellValue) == false) && (MathLibrary.EqualsWithinPrecision(cellValue, time, 8)));
        }

        protected int FindIndex(double time)
        {
            //Get the existing "Rainfall Duration" field from the curve collection.
            IUnitizedField durationField = (IUnitizedField)Field("IDFCurve_IDFTime");
            // Scans the rows linearly and returns the first one whose duration in minutes matches
            // time at precision 6, or -1 if none does. Unlike CheckTime, read errors propagate
            // here.
            durationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;

            int cellIndex = -1;
            for (int i = 0; i < Count; i++)
            {
                double cellValue = durationField.GetDoubleValue(i);
                if (MathLibrary.EqualsWithinPrecision(time, cellValue, 6))
                {
                    cellIndex = i;
                    break;
                }
            }
            return cellIndex;
        }

        /// <summary>
        /// Cleans empty spaces from array of <see cref="string"/>.
        /// </summary>
        protected string[] AdjustTokens(string[] tokens)
        {
            // Keeps the tokens that are not blank after trimming but stores the untrimmed
            // originals in their original order; for example, {"a", " ", "b "} becomes {"a", "b
            // "}.
            StringCollection temp = new StringCollection();
            for (int i = 0; i < tokens.Length; i++)
            {
                if (tokens[i].Trim().Length > 0)
                    temp.Add(tokens[i]);
            }
            string[] result = new string[temp.Count];
            for (int i = 0; i < temp.Count; i++)
                result[i] = temp[i];
            return result;
        }

        protected virtual IField NewIDFCollectionField(Guid rowGuid, DataColumn dc)
        {
            // The default return-event field is unitized in cfs with a three-decimal flow
            // formatter; LoadImpl may later replace its StorageUnitIndex.
            return new IDFUnitizedCollectionField(rowGuid, dc, MainDataView,
                UnitConversionManager.UnitIndex.CubicFeetPerSecond,
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow3DecimalPlaces), this);
        }

        /// <summary>
        /// Implementations copy the intensity at row intensityIndex of the source curve field into
        /// the return-event field at duration row fieldIndex. LoadImpl calls this once per curve
        /// row, and idfReturnEventField can be null.
        /// </summary>
        protected abstract void SetFieldValue(IIDFCollectionField idfReturnEventField, IField idfIntensityField, int intensityIndex, int fieldIndex);

        protected virtual System.Type GetColumnDataType()
        {
            // Data type given to each new return-event column.
            return typeof(double);
        }

        protected virtual void SetCurveLabel(IEditField labelField, IEditField sourceField, IHmIDToObjectDictionary labels, FieldCollection fields, int i, int stormEventRowID)
        {
            // Writes into labelField at stormEventRowID a storm event label built from the
            // ReturnEvent of fields[i], the group id and the return-time presentation formatter.
            labelField.SetValue(stormEventRowID, 
                StormEventLibrary.NewStormEventLabel(labels, StormEventGroupID, labelField, ((IIDFCollectionField)fields[i]).ReturnEvent,
                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ReturnTime)], stormEventRowID, false, null));
        }

        #endregion

        #region LoadImpl() & LoadImpl() Helper Methods

        protected virtual void LoadImpl(int stormEventGroupID, ISupportElementManager stormEventGroupManager, ICollectionFieldListManager stormEventsCollection)
        {
            // Return events are read in years; the other fields are looked up once, before the
            // loop.
            IField returnEventField =
                stormEventsCollection.Field(
                    "StormEventsCollection_ReturnEvent");

            ((IUnitizedField)returnEventField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

            IField gisGuidIdField =
                stormEventsCollection.Field(
                    "StormEvent_DimensionlessCurveLibraryGUID");

            NumericFormatter returnEventFormatter = StormEventLibrary.NewTimeLongFormatter();

            IField stormIdentifierGuidField =
                stormEventsCollection.Field(
                    "StormEventsCollection_StormIdentifier");

            IField curveCollectionField =
                stormEventsCollection.Field(
                    "IDFCurve");

            // stormEventRowID points at the storm event whose curve supplies the duration rows; it
            // moves past each storm event that has no curve rows.
            int stormEventRowID = 0;
            for (int i = 0; i < stormEventsCollection.Count; i++)
            {
                //Read the guid as a \a string and convert.
                string stormEventRowKey = (string)stormIdentifierGuidField.GetValue(i);
                Guid stormEventRowGuid = Guid.Empty;
                // The Guid constructor throws on null or malformed text, and the fallback NewGuid
                // produces a different key on every load.
                try { stormEventRowGuid = new Guid(stormEventRowKey); }
                catch { stormEventRowGuid = Guid.NewGuid();}

                string returnEventForDisplay = string.Empty;
                double returnEvent = (double)returnEventField.GetValue(i);
                // Whole-number values, or a formatter that already has decimal digits, are
                // formatted as they are. Otherwise the formatter is given 2 digits temporarily and
                // restored in finally; for example, with 0 digits, 10 prints normally while 2.333
                // prints with 2 digits.
                if (StringLibrary.IsWholeNumber(returnEvent.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture.NumberFormat) || returnEventFormatter.DecimalDigits > 0)
                    returnEventForDisplay = returnEventFormatter.StringFromDoubleUnit((double)returnEventField.GetValue(i), (returnEventFormatter.DisplayUnit));
                else // Precision issues with legacy IDF return event values.
                {
                    int oldDecimalDigits = returnEventFormatter.DecimalDigits;
                    returnEventFormatter.DecimalDigits = 2;
                    try { returnEventForDisplay = returnEventFormatter.StringFromDoubleUnit(returnEvent, returnEventFormatter.DisplayUnit); }
                    finally { returnEventFormatter.DecimalDigits = oldDecimalDigits; }
                }

                string gisGuid = (string)gisGuidIdField.GetValue(i);
                // A non-empty library GUID is appended after ";", so AddReturnEvent splits it off
                // and uses it verbatim as the field label.
                if (!string.IsNullOrEmpty(gisGuid) && gisGuid.Length > 0)
                    returnEventForDisplay += ";" + gisGuid;

                //This will create new and the return event column.
                IIDFCollectionField idf = AddReturnEvent(returnEventForDisplay, stormEventRowGuid) as IIDFCollectionField;

                ICollectionFieldListManager idfCurves =
                    (ICollectionFieldListManager)curveCollectionField.GetValue(i);

                //Set duration.
                IField idfCurvesDuration =
                    idfCurves.Field(
                        "IDFCurve_IDFTime");

                //Set to legacy-only minutes.
                ((IUnitizedField)idfCurvesDuration).WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;

                //Set Intensity.
                IField idfCurveIntensity =
                    idfCurves.Field("IDFCurve_IDFIntensity");

                //Set to cfs.
                ((IUnitizedField) idfCurveIntensity).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

                //*****Populate the IDF Curve Manager.*****
                SortContextCollection contexts = new SortContextCollection();
                // Row ids are sorted by ascending duration, so AddDuration appends durations in
                // increasing order.
                contexts.Add(idfCurvesDuration, SortOrder.Ascending);
                HmIDCollection tempIds =
                    (HmIDCollection)((ISelectableManager)idfCurves).SelectElementIDs(contexts, new FilterContextCollection());
                // By default the unit field and unit index are read from the group element with
                // the group id on every pass.
                IField intensityUnitField = GetIntensityUnitField(stormEventGroupManager, stormEventsCollection);
                UnitConversionManager.UnitIndex intensityUnitIndex = GetIntensityUnitIndex(stormEventGroupID, intensityUnitField);

                // Only unitized return-event fields are adjusted. Table-equation groups store
                // intensities in the group's intensity unit and other groups use cfs, and the
                // source curve's working unit is set to the same unit.
                if (idf is IIDFUnitizedCollectionField)
                {
                    //if the table is equation IDF, then we need to set the units correctly.
                    if (StormEventGroupType == IDFStormEventTreeNodeType.TableEquation)
                    {
                        ((IIDFUnitizedCollectionField)idf).StorageUnitIndex = intensityUnitIndex;
                        ((IUnitizedField) idfCurveIntensity).WorkingUnitIndex = intensityUnitIndex;
                    }
                    else if (idf != null) 
                    {

                        ((IIDFUnitizedCollectionField)idf).StorageUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                        ((IUnitizedField)idfCurveIntensity).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                    }
                }

                for (int j = 0; j < tempIds.Count; j++)
                {
                    double duration = (double)idfCurvesDuration.GetValue(tempIds[j]);

                    // Duration rows are added only while processing storm event stormEventRowID.
                    // For example, if rows 0 and 1 have no curve rows, it advances to 2, and row
                    // 2's durations become the table rows.
                    if (i == stormEventRowID && idf != null)
                        AddDuration(duration);

                    // The curve's row id is first tried as a table position; if that row does not
                    // hold this duration, FindIndex searches for it, and if it is still missing
                    // the sorted position j is used.
                    bool durationFound = CheckTime(duration, tempIds[j]);
                    int durationIndex = j;
                    if (durationFound == false)
                    {
                        durationIndex = FindIndex(duration);
                        if (durationIndex < 0)
                            durationIndex = j;
                    }

                    SetFieldValue(idf, idfCurveIntensity, tempIds[j], durationIndex);
                }
                // A storm event with no curve rows moves the duration source to the next storm
                // event.
                if (tempIds.Count == 0)
                    stormEventRowID = i + 1;
            }
        }

        protected virtual IField GetIntensityUnitField(ISupportElementManager stormEventGroupManager, ICollectionFieldListManager stormEventsCollection)
        {
            // The default reads the table-equation intensity unit field of the group element;
            // overrides may derive it from the storm events collection instead.
            return stormEventGroupManager.SupportElementField("TableEquationType_IntensityUnit");
        }

        protected virtual UnitConversionManager.UnitIndex GetIntensityUnitIndex(int idOrIndex, IField intensityUnitField)
        {
            // Casts the stored value to UnitIndex; whether idOrIndex is an id or an index depends
            // on the field.
            return (UnitConversionManager.UnitIndex) intensityUnitField.GetValue(idOrIndex);
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Ordered field list: the duration field first, then return-event fields in the order
        /// AddReturnEvent inserted them.
        /// </summary>
        private FieldCollection m_fields;
        /// <summary>
        /// Filled lazily through FieldMap; keyed by column name.
        /// </summary>
        private IDictionary m_fieldMap;
        private DataView m_dataView;
        private DataTable m_dataTable;
        private IUndoableActionManager m_undoManager;
        private IDFStormEventTreeNodeType m_stormEventGroupType;
        private string m_stringName;
        private IMessageHandler m_messageHandler;
        private int m_intStormEventGroupID;
        private IDomainDataSet m_domainDataSet;
        private NumericPresentationManager m_npm;
        private bool m_boolIsLoading;
        private double m_doubleNewDuration;

        /// <summary>
        /// Stores its dependencies, then builds the table and the duration field in the required
        /// order. No data is loaded until Load is called, and Load replaces the stored group id.
        /// </summary>
        public IDFCollectionFieldListManagerBase(IDFStormEventTreeNodeType stormEventGroupType, 
            string name, IDomainDataSet domainDataSet, NumericPresentationManager npm, int stormEventGroupID,
            IMessageHandler messageHandler, IUndoableActionManager undoManager)
        {
            m_undoManager = undoManager;

            m_stormEventGroupType = stormEventGroupType;
            m_stringName = name;

            m_messageHandler = messageHandler;

            m_intStormEventGroupID = stormEventGroupID;
            m_domainDataSet = domainDataSet;
            m_npm = npm;

            InitializeDataTable();
            InitializeDefaultFields();
        }

        #endregion

    }
}
