/*
 * Keeps a storm event group's intensity-duration-frequency table in step with the
 * StormEventsCollection record stored on the storm event group support element. The table has one
 * row per duration and one column per return period. Row edits through AddDuration, Insert and
 * Delete call Commit, which rewrites the stored collection from the table, unless a bulk flag
 * (AddingRange, DeletingRange, IsLoading or BatchEdit) holds it back so one Commit can follow at
 * the end. The validation methods check typed return periods and durations against the existing
 * columns and rows. The table can also be filled by importing a delimited text file or an InRoads
 * file, or by computing intensities from Hydro35 volumes, UK flood estimation coefficients or a
 * table equation.
 */
using System;
using System.Globalization;
using System.IO;
using System.Collections;
using System.Text;
using System.Collections.Specialized;

using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Support.Components.Rainfall;
using Syrofen.StormSewer.Library.StormEvents;

namespace Syrofen.StormSewer.Support.StormEvents
{
   #region IDFCollectionFieldListManager


    public class IDFCollectionFieldListManager : IDFCollectionFieldListManagerBase, IIDFCollectionFieldListManager
    {
        #region Public Construction

        public IDFCollectionFieldListManager(
            IDFStormEventTreeNodeType stormEventGroupType,
            string name,
            IDomainDataSet domainDataSet,
            NumericPresentationManager npm,
            int stormEventGroupID,
            IMessageHandler messageHandler,
            IUndoableActionManager undoManager)
            :
            base(stormEventGroupType, name, domainDataSet, npm, stormEventGroupID, messageHandler, undoManager)
        {
        }
        #endregion

        #region Public Interface

        /// <summary>
        /// Validates with showMessage set, so an invalid entry both warns and throws
        /// ApplicationException; the caller gets no message back.
        /// </summary>
        public void HandleReturnPeriodValidation(string text)
        {
            HandleReturnPeriodValidation(text, true);
        }

        /// <summary>
        /// Returns an empty string when the text is valid, otherwise the message for the last
        /// problem found. With showMessage true the first problem throws instead, so an empty
        /// return then means success. Checks run in order: missing text, unparsable number, a
        /// return period already used by a column, then a negative value. With showMessage false, a
        /// negative value's message replaces a duplicate's.
        /// </summary>
        public string HandleReturnPeriodValidation(string text, bool showMessage)
        {
            string validationError = string.Empty;
            if (text == null || (text != null && text.Length == 0))
            {
                validationError = TextManager.Current["InvalidReturnPeriod"];
                if (showMessage)
                {
                    if (MessageHandler != null)
                    {
                        MessageHandler.ShowWarning(validationError);
                    }
                    // The throw sits inside the showMessage check, so with showMessage false an
                    // empty entry just returns the message.
                    throw new ApplicationException(validationError);
                }
            }
            else
            {
                // ParseDoubleAny is given NaN as its fallback, so NaN marks text that did not
                // parse as a number.
                double eventValue = StringLibrary.ParseDoubleAny(text,double.NaN);
                if (double.IsNaN(eventValue))
                {
                    validationError = TextManager.Current["InvalidReturnPeriod"];
                    if (MessageHandler != null)
                    {
                        if(showMessage)
                            MessageHandler.ShowWarning(validationError);
                    }
                    if (showMessage)
                        throw new ApplicationException(TextManager.Current["InvalidReturnPeriod"]);
                }
                else
                {
                    // The entry is read in the long-time formatter's display unit and converted to
                    // years, the unit each column's ReturnEvent is compared in. For example, if
                    // that display unit is years, typing 10 gives 10 and matches a column whose
                    // ReturnEvent is 10.
                    NumericFormatter returnFormatter = StormEventLibrary.NewTimeLongFormatter();
                    double valueInYears = Unit.Years.ConvertFrom(eventValue, returnFormatter.DisplayUnit);

                    FieldCollection fields = Columns();
                    for (int i = 0; i < fields.Count; i++)
                    {
                        IDFUnitizedCollectionField idfField = (IDFUnitizedCollectionField)fields[i];
                        // This test uses exact equality on the converted value, unlike the
                        // precision-based check in HandleDurationValidation.
                        if (idfField.ReturnEvent == valueInYears)
                        {
                            validationError = TextManager.Current["DuplicateReturnPeriod",
                                returnFormatter.StringFromDoubleUnit(eventValue, returnFormatter.DisplayUnit),
                                returnFormatter.DisplayUnit.Label];
                            if (MessageHandler != null)
                            {
                                // When messages are suppressed and a handler exists, the first
                                // duplicate ends the loop. With no handler and showMessage false,
                                // the loop keeps running but only writes the same message again.
                                if (!showMessage)
                                    break;
                                MessageHandler.ShowWarning(validationError);
                            }
                            if (showMessage)
                                throw new ApplicationException(validationError);
                        }
                    }
                    // The negative check runs after the duplicate scan and throws without calling
                    // ShowWarning.
                    if (valueInYears < 0)
                    {
                        validationError = TextManager.Current["ReturnEventNegative",
                            returnFormatter.StringFromDoubleUnit(eventValue, returnFormatter.DisplayUnit)];
                        if (showMessage)
                            throw new ApplicationException(validationError);
                    }
                }
            }

            return validationError;
        }

        /// <summary>
        /// Validates with showMessage set, so a bad duration warns and throws rather than returning
        /// a message.
        /// </summary>
        public void HandleDurationValidation(string text)
        {
            HandleDurationValidation(text, true);
        }

        /// <summary>
        /// Returns an empty string for a valid duration, otherwise the last message found. With
        /// showMessage true, each problem warns through MessageHandler when one is set and then
        /// throws. A duration is refused while the table has no return-period columns, so columns
        /// must exist before rows are validated.
        /// </summary>
        public string HandleDurationValidation(string text, bool showMessage)
        {
            string validationError = string.Empty;
            if (text == null || (text != null && text.Length == 0))
            {
                validationError = TextManager.Current["InvalidDuration"];
                if (showMessage)
                {
                    if (MessageHandler != null)
                    {
                        MessageHandler.ShowWarning(validationError);
                    }
                    throw new ApplicationException(validationError);
                }
            }
            else
            {
                double newDuration = StringLibrary.ParseDoubleAny(text, double.NaN);
                if (double.IsNaN(newDuration))
                {
                    validationError = TextManager.Current["InvalidDuration"];
                    if (showMessage)
                    {
                        if (MessageHandler != null)
                        {
                            MessageHandler.ShowWarning(validationError);
                        }
                        throw new ApplicationException(validationError);
                    }
                }
                else if (Columns().Count == 0)
                {
                    validationError = TextManager.Current["NoReturnEventsDefined"];
                    if (showMessage)
                    {
                        if (MessageHandler != null)
                        {
                            MessageHandler.ShowWarning(validationError);
                        }
                        throw new ApplicationException(validationError);
                    }
                }
                else
                {
                    // Durations are typed in the short-time formatter's display unit. For example,
                    // with a display unit of hours, 0.5 becomes 30 minutes before the comparison.
                    NumericFormatter timeShortFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Short)];
                    
                    // We have to compare our result in minutes in the data store's unit of choice...
                    
                    double newDurationInMinutes = Unit.Minutes.ConvertFrom(newDuration, timeShortFormatter.DisplayUnit);

                    IUnitizedField idfDurationField = (IUnitizedField)Field("IDFCurve_IDFTime");
                    // Reading the duration column in minutes puts both sides of the comparison in
                    // the same unit. The working unit stays at minutes after this method; Commit
                    // and NewDurationInserted set their own unit before they read the field.
                    idfDurationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;

                    for (int i = 0; i < Count; i++)
                    {
                        double duration = idfDurationField.GetDoubleValue(i);
                        // Duplicates use EqualsWithinPrecision with a precision argument of 6
                        // rather than the exact match used for return periods, so minute values
                        // that came through unit conversion can still match.
                        if (MathLibrary.EqualsWithinPrecision(duration, newDurationInMinutes, 6))
                        {
                            // The message formats the stored row value, held in minutes, through
                            // the formatter, not the text as typed.
                            validationError = TextManager.Current["DuplicateDuration",
                                timeShortFormatter.StringFromDoubleUnit(duration, Unit.Minutes),
                                timeShortFormatter.DisplayUnit.Label];
                            if (showMessage)
                            {
                                if (MessageHandler != null)
                                {
                                    MessageHandler.ShowWarning(validationError);
                                }
                                throw new ApplicationException(validationError);
                            }
                            else
                                break;
                        }
                    }
                    // As with return periods, the negative test comes after the duplicate scan, so
                    // its message wins when showMessage is false.
                    if (newDurationInMinutes < 0)
                    {
                        validationError = TextManager.Current["DurationNegiative",
                            timeShortFormatter.StringFromDoubleUnit(newDurationInMinutes, Unit.Minutes)];
                        if (showMessage)
                        {
                            if (MessageHandler != null)
                            {
                                MessageHandler.ShowWarning(validationError);
                            }
                            throw new ApplicationException(validationError);
                        }
                    }
                }
            }

            return validationError;
        }
        
        /// <summary>
        /// Adds the row through the base class, then writes the whole table back with Commit.
        /// Commit is skipped while AddingRange or IsLoading marks a bulk fill that commits once at
        /// its end. The returned index is whatever the base class reports for the new row.
        /// </summary>
        public override int AddDuration(double duration, UnitConversionManager.UnitIndex durationUnit)
        {
            int index=base.AddDuration(duration, durationUnit);
            if (!AddingRange && !IsLoading)
                Commit();
            return index;
        }

        /// <summary>
        /// Finds where a new duration belongs, assuming rows are in ascending duration order. The
        /// duration is taken in the minutes formatter's display unit, the unit AddDuration writes it in. Returns (true, index of the first
        /// larger row), or (false, -1) when the value belongs at the end. For example, with rows 5,
        /// 10 and 15 and a new value of 12, the result is (true, 2).
        /// </summary>
        public Pair NewDurationInserted(double duration)
        {
            IField duration_minsField= Field("IDFCurve_IDFTime");
            UnitConversionManager.UnitIndex savedDurationWorkingUnitIndex;
            // The field's working unit is switched for the scan and restored in the finally block,
            // so callers keep the unit they had set, even if a read throws.
            savedDurationWorkingUnitIndex = ((IUnitizedField)duration_minsField).WorkingUnitIndex;
            try
            {
                NumericFormatter timeShort=NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Minutes)];
                ((IUnitizedField)duration_minsField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(timeShort.DisplayUnit);

                int index = -1;
                for (int i = 0; i < Count; i++ )
                {
                    double durationRow = (double)duration_minsField.GetValue(i);
                    // The test is a strict less-than, so a value equal to a row does not stop the
                    // scan. With rows 5, 10 and 15, a new 10 fails against 5 and 10 and stops at
                    // 15, giving (true, 2).
                    if (duration < durationRow)
                    {
                        index = i;
                        break;
                    }
                }

                // No larger row means the value belongs after every row, reported as (false, -1);
                // an empty table gives the same result.
                if (index == -1)
                {
                    return new Pair(false, index);
                }
                else
                {
                    return new Pair(true, index);
                }
            }
            finally
            {
                ((IUnitizedField)duration_minsField).WorkingUnitIndex = savedDurationWorkingUnitIndex;
            }
        }

        /// <summary>
        /// Insert is held back by AddingRange alone, whereas AddDuration also holds back while
        /// IsLoading.
        /// </summary>
        public override int Insert(int index)
        {
            int newIndex=base.Insert(index);
            if(!AddingRange)
                Commit();
            
            return newIndex;
        }

        /// <summary>
        /// Each single delete rewrites the stored collection. Setting DeletingRange around a run of
        /// deletes holds these commits back, as the compute methods do.
        /// </summary>
        public override void Delete(int id)
        {
            base.Delete(id);
            if(!DeletingRange)
                Commit();
        }

        /// <summary>
        /// Removes every return-period column and then every duration row, each from the last index
        /// down, so the indices still to be visited stay valid as entries go. Clear does not set
        /// DeletingRange, so each row removal goes through Delete and commits unless BatchEdit is
        /// set or the group ID is below 1.
        /// </summary>
        public override void Clear()
        {
            int fieldCount = Columns().Count;
            for (int i = fieldCount - 1; i >= 0; i--)
            {
                RemoveReturnEvent(i);
            }
            for (int i = Count - 1; i > -1; i--)
            {
                RemoveDuration(i);
            }
        }

        /// <summary>
        /// Removes one return-period column from three places: the data table column named from its
        /// ReturnEvent, the field map, and the stored StormEventsCollection record on the group.
        /// The stored record is taken to sit at the same index as the column.
        /// </summary>
        public void RemoveReturnEvent(int index)
        {
            FieldCollection columns = Columns();
            IIDFUnitizedCollectionField columnToDelete = (IIDFUnitizedCollectionField)columns[index];
            // The column name uses the ReturnEvent written with the invariant culture, so a return
            // period of 2.5 maps to ReturnEvent2.5 whatever the user's decimal separator.
            string fieldName = "ReturnEvent" + columnToDelete.ReturnEvent.ToString(CultureInfo.InvariantCulture);
            MainDataView.Table.Columns.Remove (fieldName);
            FieldMap.Remove(fieldName);
            ISupportElementManager eventSE = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            IEditField idfCollectionField = (IEditField)eventSE.SupportElementField("StormEventsCollection");
            ICollectionFieldListManager idfCollectionFieldList =
                (ICollectionFieldListManager)idfCollectionField.GetValue(StormEventGroupID);

            // An index outside the stored collection skips the record delete, but the column is
            // still removed locally.
            if (index > -1 && index < idfCollectionFieldList.Count)
            {
                idfCollectionFieldList.Delete(index);
            }

            // Maintain consistency between object store change and supportElement change.
            idfCollectionField.SetValue(StormEventGroupID, idfCollectionFieldList);
            // Fields carries one entry ahead of the return-period columns, so column index i is
            // Fields entry i+1.
            Fields.RemoveAt(index+1);
        }
        
        /// <summary>
        /// Deletes the row at that position through Delete, so it commits unless DeletingRange is
        /// set.
        /// </summary>
        public void RemoveDuration(int index)
        {
            Delete(index);
        }

        /// <summary>
        /// Writes the current table into the group's StormEventsCollection. It creates one record
        /// per return-period column, each with its own nested IDFCurve collection that holds one
        /// duration and intensity pair per table row. Durations are written in hours and
        /// intensities in inches per hour, whatever the display units. Nothing happens while
        /// BatchEdit is set or before the group has an ID of 1 or more.
        /// </summary>
        public void Commit()
        {
            if (BatchEdit)
                return;
            if (StormEventGroupID < 1)
                return;
            TraceLibrary.WriteLine(HmTraceLevel.Verbose, this, "Commit");

            // Extract the iDuration field from the record so that we have a proxy of how
            // many records (state) we have in the list.
            IField idfDurationField = Field("IDFCurve_IDFTime");
            ((IUnitizedField)idfDurationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
            // The collection value read here is edited in place and written back at the end,
            // either through an undoable action or directly.
            ISupportElementManager seManager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            IEditField idfCollectionField = (IEditField)seManager.SupportElementField("StormEventsCollection");
            ICollectionFieldListManager idfCollectionFieldList = (ICollectionFieldListManager)idfCollectionField.GetValue(StormEventGroupID);
            IEditField dimensionlessCurveField = idfCollectionFieldList.Field("StormEvent_DimensionlessCurveLibraryGUID") as IEditField;
            // Normally every stored record is deleted and rebuilt from the columns. With
            // SavingResults set, the existing records are kept and record i is overwritten by
            // column i, so the stored collection must already hold at least as many records as
            // there are columns.
            if (SavingResults == false)
            {
                while (idfCollectionFieldList.Count > 0)
                {
                    idfCollectionFieldList.Delete(0);
                }
            }
            IEditField idfReturnEventField = (IEditField)idfCollectionFieldList.Field("StormEventsCollection_ReturnEvent");
            ((IUnitizedField)idfReturnEventField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

            IEditField stormEventTypeField = (IEditField)idfCollectionFieldList.Field("StormEventType");
            IEditField stormIdentifierField = (IEditField)idfCollectionFieldList.Field("StormEventsCollection_StormIdentifier");
            IEditField labelField = (IEditField)idfCollectionFieldList.Field("StormEventsCollection_Label");

            // Push the stormEventGroupType onto the element manager.
            IEditField idfTypeField = (IEditField)seManager.SupportElementField("StormEventGroupType");
            // The group type is written on every commit, even when the table has no columns.
            idfTypeField.SetValue(StormEventGroupID, (int)StormEventGroupType);

            // Get the labels for the curves
            IField labelsField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, (int)SupportElementType.StormEventGroup);
            // Labels for every storm event group are fetched once here and passed to SetCurveLabel
            // for each record.
            IHmIDToObjectDictionary labelDictionary = (IHmIDToObjectDictionary)labelsField.GetValues();
                
            FieldCollection dataFields = Columns();
            for (int i = 0; i < dataFields.Count; i++)
            {
                IUnitizedField field = (IUnitizedField)dataFields[i];
                int recordIndex=-1;
                if (SavingResults == false)
                {
                    recordIndex = idfCollectionFieldList.Add();
                }
                else
                {
                    recordIndex = i;
                }

                stormEventTypeField.SetValue(recordIndex, (int)IDFStormEventTreeNodeType.IdfTable);
                // ReturnEvent is written in years, the working unit set on this field above.
                idfReturnEventField.SetValue(recordIndex, ((IIDFUnitizedCollectionField)dataFields[i]).ReturnEvent);
                SetCurveLabel(labelField, dimensionlessCurveField, labelDictionary, dataFields, i, recordIndex);

                IIDFUnitizedCollectionField idfField = (IIDFUnitizedCollectionField)dataFields[i];
                // The column's Guid is stored as text, linking the stored record back to this
                // column.
                stormIdentifierField.SetValue(recordIndex ,idfField.Guid.ToString());

                IEditField idfCurveField = (IEditField)idfCollectionFieldList.Field("IDFCurve");

                IField iDFCurveCountField = idfCollectionFieldList.Field("IDFCurveCount");

                ICollectionFieldListManager idfCurveCollection = (ICollectionFieldListManager)idfCurveField.GetValue(recordIndex);

                IEditField idfTimeField = (IEditField)idfCurveCollection.Field("IDFCurve_IDFTime");
                IEditField idfIntensityField = (IEditField)idfCurveCollection.Field("IDFCurve_IDFIntensity");

                ((IUnitizedField)idfTimeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                ((IUnitizedField)idfIntensityField).WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;

                // Setting the column to inches per hour makes GetDoubleValue below return
                // intensities in the unit the nested intensity field was set to, so values copy
                // across without conversion.
                field.WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;
                
                // Clear the collection for our durations.
                while (idfCurveCollection.Count > 0)
                {
                    // Even with SavingResults, the nested curve rows are always deleted and
                    // rebuilt, so a record reused by index still gets fresh duration rows.
                    idfCurveCollection.Delete(0);
                }

                // Row j of the table becomes row j of every nested curve, so all return periods
                // share the same durations. For example, rows of 5 and 10 minutes are written as
                // about 0.0833 and 0.1667 hours.
                for (int j = 0; j < Count; j++)
                {
                    double duration = (double)idfDurationField.GetValue(j);
                    double intensity = field.GetDoubleValue(j);
                    int idurationIndex = idfCurveCollection.Add();
                    
                    idfTimeField.SetValue(idurationIndex, duration);
                    idfIntensityField.SetValue(idurationIndex, intensity);
                }

                idfCurveField.SetValue(recordIndex, idfCurveCollection);
                int idfCurveCount = (int)iDFCurveCountField.GetValue(recordIndex);
            }

            // With an undo manager, the write-back goes through UndoableSupportFieldModifiedAction
            // so it can be undone; otherwise the collection is set on the field directly.
            if(UndoManager!=null)
            {
                UndoableSupportFieldModifiedAction action =
                    new UndoableSupportFieldModifiedAction(
                        (int)SupportElementType.StormEventGroup,
                        StormEventGroupID,
                        idfCollectionField,
                        idfCollectionFieldList,
                        DomainDataSet);

                action.DoAction(UndoManager);
            }
            else
            {
                idfCollectionField.SetValue(StormEventGroupID, idfCollectionFieldList);    
            }
        }

        /// <summary>
        /// Fills the table from Hydro35 element volumes. Element i supplies the 2-year and 100-year
        /// volumes for durations 5, 15 and 60, so hydro35 must have at least three elements in that
        /// order. Missing return periods and durations are then blended from these, volumes are
        /// turned into intensities, and the results are written into the first five rows of each
        /// column.
        /// </summary>
        public void ComputeHydro35(Hydro35ElementManager hydro35)
        {
            FieldCollection idfFields = Columns();
            // With no return-period columns there is nothing to write, so the method returns
            // before reading hydro35.
            if (idfFields.Count == 0)
                return;
            double[] durations=new double[]{5,15,60};
            double[] returnEvents=new double[]{2,100};

            // volumes is keyed by a Pair of (return period, duration). Each lookup builds a new
            // Pair, so the lookups depend on Pair comparing equal by its two values.
            IDictionary volumes = new Hashtable();
            
            for(int i=0;i<durations.Length;i++)
            {
                double duration=durations[i];
                for(int ri=0;ri<returnEvents.Length;ri++)
                {
                    double returnEvent=returnEvents[ri];
                    Pair p=new Pair(returnEvent,duration);
                    // ri picks the volume: 0 reads TwoYrVolume and 1 reads HundredYrVolume,
                    // matching the order of returnEvents.
                    switch(ri)
                    {
                        case 0:
                            volumes[p]=((Hydro35Element)hydro35.Elements()[i]).TwoYrVolume;
                            break;
                        case 1:
                            volumes[p]=((Hydro35Element)hydro35.Elements()[i]).HundredYrVolume;
                            break;
                    }
                }
            }

            double[] returnEvents2=new double[]{10,30};
            // Durations 10 and 30 are not supplied, so each is a weighted sum of two known
            // durations for the same return period. Keys 10.1 and 10.2, or 30.1 and 30.2, hold the
            // source duration and its weight, and the values of returnEvents2 fill the duration
            // slot of the new key. For example, with V(2,15)=0.5 and V(2,5)=0.3, V(2,10) =
            // 0.59*0.5 + 0.41*0.3 = 0.418.
            IDictionary rainGauge=new Hashtable();
            rainGauge[10.1]=new Pair(15.0,0.59);
            rainGauge[10.2]=new Pair(5.0,0.41);
            rainGauge[30.1]=new Pair(60.0,0.49);
            rainGauge[30.2]=new Pair(15.0,0.51);
            for(int ri=0;ri<returnEvents.Length;ri++)
            {
                double returnEvent=returnEvents[ri];
                for (int i = 0; i < returnEvents2.Length; i++)
                {
                    double returnEvent2 = returnEvents2[i];
                    Pair returnPair1 = (Pair) rainGauge[returnEvent2 + 0.1];
                    Pair returnPair2 = (Pair) rainGauge[returnEvent2 + 0.2];
                    Pair pair1 = new Pair(returnEvent, (double) returnPair1.First);
                    Pair pair2 = new Pair(returnEvent, (double) returnPair2.First);
                    volumes[new Pair(returnEvent, returnEvent2)] = (double) returnPair1.Second*(double) volumes[pair1] + (double) returnPair2.Second*(double) volumes[pair2];
                }

            }
        
            double[] durations2=new double[]{5,10,15,30,60};
            double[] extraDurations=new double[]{5,10,25,50};
            // Return periods 5, 10, 25 and 50 are built the same way from the 100-year and 2-year
            // volumes at the same duration; the values of extraDurations fill the return-period
            // slot of the key. For example, with V(100,5)=1.0 and V(2,5)=0.4, V(5,5) = 0.278*1.0 +
            // 0.674*0.4 = 0.5476.
            IDictionary temporalPattern=new Hashtable();
            temporalPattern[5.1]=new Pair(100.0,0.278);
            temporalPattern[5.2]=new Pair(2.0,0.674);
            temporalPattern[10.1]=new Pair(100.0,0.449);
            temporalPattern[10.2]=new Pair(2.0,0.496);
            temporalPattern[25.1]=new Pair(100.0,0.669);
            temporalPattern[25.2]=new Pair(2.0,0.293);
            temporalPattern[50.1]=new Pair(100.0,0.835);
            temporalPattern[50.2]=new Pair(2.0,0.146);
            // This stage runs after the previous one, so the 100-year and 2-year volumes for
            // durations 10 and 30 already exist when durations2 reaches them.
            for(int di=0;di<durations2.Length;di++)
            {
                double duration=durations2[di];
                for(int i=0;i<extraDurations.Length;i++)
                {
                    double duration1=extraDurations[i];
                    Pair durationPair1 = (Pair)temporalPattern[duration1 + 0.1];
                    Pair durationPair2 = (Pair)temporalPattern[duration1 + 0.2];
                    volumes[new Pair(duration1, duration)] = (double) durationPair1.Second*(double) volumes[new Pair((double) durationPair1.First, duration)] +
                                                             (double) durationPair2.Second*(double) volumes[new Pair((double) durationPair2.First, duration)];
                }
            }
            
            IDictionaryEnumerator enumerator=volumes.GetEnumerator();
            IDictionary intensities=new Hashtable();
            while(enumerator.MoveNext())
            {
                Pair p=(Pair) enumerator.Key;
                // Each volume is divided by the duration in its key and then scaled by 60. For
                // example, a volume of 0.5476 over 5 gives 0.10952, then 6.5712.
                double intensity=(double) enumerator.Value/(double) p.Second;
                intensity*= 60.0; // Convert In / Min to In / Hour
                intensities[enumerator.Key]=intensity;
            }

            // Store the intensities into the IDF Collection
            IDictionary idfSeries=new Hashtable();
            // idfSeries gives each column's return period by position: column 0 is 2, then 5, 10,
            // 25, 50 and 100. The columns must be in that order, and a seventh column would find
            // no entry here.
            idfSeries[0]=2.0;
            idfSeries[1]=5.0;
            idfSeries[2]=10.0;
            idfSeries[3]=25.0;
            idfSeries[4]=50.0;
            idfSeries[5]=100.0;
            
            FieldCollection idfFields2 = Columns();

            for(int di=0;di<durations2.Length;di++)
            {
                double duration=durations2[di];
                for (int fi = 0; fi < idfFields2.Count; fi++)
                {
                    double returnEvent = (double)idfSeries[fi];
                    Pair intensityPair = new Pair(returnEvent,duration);
                    // Row di is written as duration durations2[di], so rows 0 to 4 are taken to
                    // hold 5, 10, 15, 30 and 60.
                    double intensity=(double) intensities[intensityPair];
                    ((IEditField)idfFields2[fi]).SetValue(di, intensity);
                }
            }
        }

        #endregion

        #region Importer Implementations

        /// <summary>
        /// Clears the table, commits the empty state outside test runs, names the group after the
        /// file and hands parsing to InRoadsIDFFile, whose result is returned. The table is cleared
        /// even if parsing then fails.
        /// </summary>
        public bool ImportInRoadsIDFFile(string filename)
        {
            // Clear our our InformationFieldManager.
            Clear();

            if(!TestUnitPermission.IsTestUnitRunning())
                Commit();

            InRoadsIDFFile idfFile = new InRoadsIDFFile(DomainDataSet);
            
            //Set Group Label equal to File Name
            IEditField LabelFM= DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, (int)SupportElementType.StormEventGroup) as IEditField;
            // The label is the file name without folder or extension, so storm.idf becomes storm.
            LabelFM.SetValue(StormEventGroupID, Path.GetFileNameWithoutExtension(filename));
            
            return idfFile.Parse(filename,this);
        }

        /// <summary>
        /// Imports a delimited text table: the first line holds the return periods, and each later
        /// line holds a duration followed by one intensity per return period. Returns true only
        /// when at least one data row was read and Commit was called. Errors opening the file, and
        /// any exception while parsing, return false. An empty file returns false before the table
        /// is cleared.
        /// </summary>
        public virtual bool ImportTextFile(string fileName)
        {
            bool ret=false;
            try
            {
                // The file is opened read-only while others may still read it, and is decoded as
                // ASCII.
                using (FileStream stream = new FileStream(fileName,FileMode.Open ,FileAccess.Read,  FileShare.Read))
                {
                    using (StreamReader sr = new StreamReader(stream, Encoding.ASCII))
                    {
                        try
                        {
                            string line = sr.ReadLine();
                            if (line != null)
                            {
                                // Clear our our InformationFieldManager.
                                Clear();

                                if (!TestUnitPermission.IsTestUnitRunning())
                                    Commit();

                                // BatchEdit and AddingRange stop AddDuration and Commit from
                                // rewriting the stored collection on every row. Both are cleared
                                // before the single Commit at the end, and again in finally if
                                // parsing stops early.
                                BatchEdit = true;
                                AddingRange = true;

                                bool hasCommas = false;
                                // Commas are searched from the first character up to, but not
                                // including, the last, so a comma only at position 0 or at the end
                                // does not count. Without commas the line is split on tabs. An
                                // empty first line makes the count negative, and the exception
                                // this raises returns false through the catch below.
                                hasCommas = line.IndexOf(",", 0, line.Length -1) > 0;

                                char separator = ' ';
                                if (hasCommas)
                                    separator = ',';
                                else
                                    separator = '\t';

                                string[] tokens = line.Split(new char[] { separator });
                                StringCollection returnEvents = new StringCollection();
                                // Each separated token is split again on spaces, and every piece
                                // that parses as a number becomes a return period. For example,
                                // the header Duration,2,10,100 gives 2, 10 and 100, and a
                                // tab-separated header of Min, 2 yr and 10 yr gives 2 and 10.
                                for (int outer = 0; outer < tokens.Length; outer++)
                                {
                                    string token = tokens[outer];
                                    string[] moreTokens = token.Split(new char[] { ' ' });
                                    for (int inner = 0; inner < moreTokens.Length; inner++)
                                    {
                                        double returnEvent = StringLibrary.ParseDoubleAny(moreTokens[inner],double.NaN);
                                        if (!double.IsNaN(returnEvent))
                                            returnEvents.Add(moreTokens[inner]);
                                    }
                                }

                                // Returns false here only when a test run has no data set; the
                                // finally block still clears the bulk flags.
                                if( TestUnitPermission.IsTestUnitRunning() && DomainDataSet == null )
                                    return false;

                                ISupportElementManager seManager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
                                IEditField idfCollectionField = (IEditField)seManager.SupportElementField("StormEventsCollection");
                                ICollectionFieldListManager idfCollectionFieldList =(ICollectionFieldListManager)idfCollectionField.GetValue(StormEventGroupID);

                                IEditField stormEventTypeField = (IEditField)idfCollectionFieldList.Field("StormEventType");
                                IEditField stormIdentiferField = (IEditField)idfCollectionFieldList.Field("StormEventsCollection_StormIdentifier");
                                IEditField returnEventField = (IEditField)idfCollectionFieldList.Field("StormEventsCollection_ReturnEvent");
                                ((IUnitizedField)returnEventField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

                                // Add the return events to our collection.
                                for (int i = 0; i < returnEvents.Count; i++)
                                {
                                    // Each return period gets a stored record with a fresh GUID.
                                    // The same GUID, read back from the record as a string, is
                                    // passed to AddReturnEvent, so the new column and the record
                                    // share an identifier.
                                    int indexOfAdd=idfCollectionFieldList.Add();
                                    stormIdentiferField.SetValue(indexOfAdd,Guid.NewGuid());
                                    AddReturnEvent(returnEvents[i], new Guid((string)stormIdentiferField.GetValue(indexOfAdd)));

                                    stormEventTypeField.SetValue(indexOfAdd,(int)IDFStormEventTreeNodeType.IdfTable);
                                    // The return period is parsed again with 0 as the fallback,
                                    // though every string here already parsed as a number.
                                    returnEventField.SetValue(indexOfAdd,StringLibrary.ParseDoubleAny(returnEvents[i],0));
                                }

                                idfCollectionField.SetValue(StormEventGroupID,idfCollectionFieldList);

                                // We read the information again in order to get the new set the information
                                // fields for
                                FieldCollection returnEventFields = Columns();
                                IEditField durationField=(IEditField) Field("IDFCurve_IDFTime");
                                // Durations in the file are read in the short-time formatter's
                                // display unit and intensities in the rain-depth formatter's
                                // display unit. The return-period columns are switched to inches
                                // per hour only after a successful read.
                                NumericFormatter shortDuration=NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Short)];
                                ((IUnitizedField)durationField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(shortDuration.DisplayUnit);

                                NumericFormatter rainDepthFormatter=NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RainDepth)];
                                for(int i=0;i<returnEventFields.Count;i++)
                                    ((IUnitizedField) returnEventFields[i]).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(rainDepthFormatter.DisplayUnit);
                                
                                line = sr.ReadLine();

                                int rowCtr = 0;
                                // Reading stops at end of file or at the first blank line;
                                // anything after a blank line is ignored.
                                while (line != null && line.Length > 0)
                                {
                                    tokens = line.Split(new char[] { separator });
                                    tokens = AdjustTokens(tokens);
                                    
                                    if (tokens.Length > 0)
                                    {
                                        double duration = StringLibrary.ParseDoubleAny(tokens[0].Trim(),double.NaN);
                                        // A row whose duration will not parse adds no row and
                                        // is skipped without advancing rowCtr.
                                        if (double.IsNaN(duration))
                                        {
                                            line = sr.ReadLine();
                                            continue;
                                        }
                                        // rowCtr advances only for rows that were added, so it
                                        // indexes this file line's row as long as AddDuration
                                        // appends at the end.
                                        AddDuration(duration);
                                        for (int outer = 1; outer < tokens.Length; outer++)
                                        {
                                            // Token k, counting from 1, goes to return-period
                                            // column k-1. A cell that does not parse is left unset
                                            // and does not stop the import.
                                            double intensity = StringLibrary.ParseDoubleAny(tokens[outer].Trim(),double.NaN);
                                            if(!double.IsNaN(intensity))
                                                ((IEditField)returnEventFields[outer-1]).SetValue(rowCtr, intensity);
                                        }

                                        ret = true;
                                    }
                                    else
                                    {
                                        // An empty token array ends the import with false, even if
                                        // earlier rows were read.
                                        ret = false;
                                        break;
                                    }

                                    rowCtr++;
                                    line = sr.ReadLine();
                                }

                                // Start the convertion process for all information fields
                                if (ret)
                                {
                                    for(int i=0;i<returnEventFields.Count;i++)
                                        ((IUnitizedField) returnEventFields[i]).WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;
                                }

                                // The flags must be cleared before Commit, because Commit returns
                                // at once while BatchEdit is set.
                                BatchEdit = false;
                                AddingRange = false;

                                if (ret)
                                {
                                    Commit();
                                    ret = true;
                                }
                            }
                        }
                        catch
                        {
                            // Any exception while reading or storing rows is reported only as
                            // false; rows added before it stay in the table.
                            ret=false;
                        }
                        finally
                        {
                            BatchEdit = false;
                            AddingRange = false;
                            sr.Close();
                        }
                    }
                }
            }
            catch(IOException ex)
            {
                // Errors opening the file, such as a missing file, are traced and give false.
                TraceLibrary.WriteLine(HmTraceLevel.Verbose, this, "ImportTextFile", ex);
                ret=false;
            }

            return ret;
        }

        public bool ImportTBLFile (string fileName)
        {
            bool success = false;
            return success;
        }

        #endregion

        private bool m_boolAddingRange;
        /// <summary>
        /// Set during bulk adds. While true, AddDuration and Insert skip their per-row Commit.
        /// </summary>
        public bool AddingRange
        {
            get { return m_boolAddingRange; }
            set { m_boolAddingRange = value; }
        }
        /// <summary>
        /// While true, Delete skips its per-row Commit; callers set it around a run of deletes.
        /// </summary>
        public bool DeletingRange
        {
            get { return m_boolDeletingRange; }
            set { m_boolDeletingRange = value; }
        }
        private bool m_boolDeletingRange;
        
        /// <summary>
        /// While true, Commit returns without writing; ImportTextFile sets it for the length of the
        /// parse.
        /// </summary>
        public bool BatchEdit
        {
            get
            {
                return m_boolBatchEdit;
            }

            set
            {
                m_boolBatchEdit = value;
            }
        }
        private bool m_boolBatchEdit;

        #region IDFCollectionFieldListManagerBase
        /// <summary>
        /// Copies the value at intensityIndex of idfIntensityField into row fieldIndex of the
        /// return-period column, and skips the write when there is no column. The value is unboxed
        /// as a double, so the source field must hold doubles.
        /// </summary>
        protected override void SetFieldValue(IIDFCollectionField idfReturnEventField, IField idfIntensityField, int intensityIndex, int fieldIndex)
        {
        
            double value = (double)idfIntensityField.GetValue(intensityIndex);
            if (idfReturnEventField != null)
            {
                idfReturnEventField.SetValue(fieldIndex, value);
            }
        }
        #endregion

        /// <summary>
        /// When true, Commit keeps the stored records and overwrites them by column index instead
        /// of deleting and rebuilding them.
        /// </summary>
        public bool SavingResults
        {
            get { return m_boolSavingResults; }
            set { m_boolSavingResults = value; }
        }
        private bool m_boolSavingResults;

        /// <summary>
        /// Rebuilds the table for the UK flood estimation method. It loads the group, reads the six
        /// coefficients C, d1, d2, d3, e and f, replaces the rows with 19 durations in hours, and
        /// fills every cell with depth divided by duration before one final Commit.
        /// </summary>
        public void ComputeFloodEstimationHandbookUK(int stormEventGroupID)
        {
            this.Load(stormEventGroupID);
            ISupportElementManager seManager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            IUnitizedField coField = seManager.SupportElementField("FloodEstimationHandbookUKType_C") as IUnitizedField;
            IUnitizedField d1Field = seManager.SupportElementField("FloodEstimationHandbookUKType_d1") as IUnitizedField;
            IUnitizedField d2Field = seManager.SupportElementField("FloodEstimationHandbookUKType_d2") as IUnitizedField;
            IUnitizedField d3Field = seManager.SupportElementField("FloodEstimationHandbookUKType_d3") as IUnitizedField;
            IUnitizedField eField = seManager.SupportElementField("FloodEstimationHandbookUKType_e") as IUnitizedField;
            IUnitizedField fField = seManager.SupportElementField("FloodEstimationHandbookUKType_f") as IUnitizedField;

            double c = coField.GetDoubleValue(stormEventGroupID);
            double d1 = d1Field.GetDoubleValue(stormEventGroupID);
            double d2 = d2Field.GetDoubleValue(stormEventGroupID);
            double d3 = d3Field.GetDoubleValue(stormEventGroupID);
            double e = eField.GetDoubleValue(stormEventGroupID);
            double f = fField.GetDoubleValue(stormEventGroupID);

            double[] extraReturnEvents = new double[] { 1.58, 5, 10, 20, 25, 30, 50, 75, 100 };
            double[] durations = new double[] {0.5, 1, 2, 3, 4, 6, 8 ,10,12,16,24,36,48,72,96,120,144,168,192 };

            // Adjust the return events
            IEditField idfCollectionField = (IEditField)seManager.SupportElementField("StormEventsCollection");
            ICollectionFieldListManager idfCollectionFieldList = (ICollectionFieldListManager)idfCollectionField.GetValue(stormEventGroupID);
            IEditField returnEventField = (IEditField)idfCollectionFieldList.Field("StormEventsCollection_ReturnEvent");

            ((IUnitizedField)returnEventField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

            FieldCollection fields;
            
            // A Fields count of 1 means no return-period columns are loaded. In that case an empty
            // stored collection is first seeded with the nine default return periods, and the
            // table is reloaded. When columns are already present, the return periods are read
            // back from the stored records, in years, instead.
            if(Fields.Count==1)
            {
                IEditField stormEventTypeField = (IEditField)idfCollectionFieldList.Field("StormEventType");
                IEditField stormIdentifierField = (IEditField)idfCollectionFieldList.Field("StormEventsCollection_StormIdentifier");
                if (idfCollectionFieldList.Count==0)
                {
                    for (int i = 0; i < extraReturnEvents.Length; i++)
                    {
                        int indexOfAdd=idfCollectionFieldList.Add();
                        stormEventTypeField.SetValue(indexOfAdd,(int)IDFStormEventTreeNodeType.IdfTable);
                        stormIdentifierField.SetValue(indexOfAdd,Guid.NewGuid());
                        returnEventField.SetValue(indexOfAdd,extraReturnEvents[i]);
                    }
                    idfCollectionField.SetValue(stormEventGroupID,idfCollectionFieldList);
                }

                Load(stormEventGroupID);
            }else
            {
                extraReturnEvents = new double[idfCollectionFieldList.Count];
                for (int i = 0; i < idfCollectionFieldList.Count; i++)
                {
                    double retVal = (double)returnEventField.GetValue(i);
                    extraReturnEvents[i] = retVal;
                }
            }

            // Durations are removed with DeletingRange set, so each Delete skips its commit. The
            // finally block clears the flag and commits the emptied table once.
            DeletingRange = true;
            try
            {
                while (this.Count > 0)
                    RemoveDuration(0);
            }
            finally
            {
                DeletingRange = false;
                Commit();
            }

            try
            {
                // IsLoading stops AddDuration from committing after each of the 19 rows.
                IsLoading = true;
                for (int i = 0; i < durations.Length; i++)
                {
                    this.AddDuration(durations[i], UnitConversionManager.UnitIndex.Hours);
                }
            }
            finally
            {
                IsLoading=false;
            }

            fields = Columns();
            // Column k takes return period extraReturnEvents[k], so the columns must be in the
            // same order as these return periods and at least as many.
            for (int currentReturnEvent = 0; currentReturnEvent < extraReturnEvents.Length; currentReturnEvent++)
            {
                double currentReturnEvent2 = extraReturnEvents[currentReturnEvent];

                for (int currentDuration = 0; currentDuration < durations.Length; currentDuration++)
                {
                    double depth = StormEventGroupLibrary.ComputeFloodEstimationUKDepth(c, d1, d2, d3, e, f, durations[currentDuration], currentReturnEvent2);
                    // Intensity is depth over duration in hours. The mm/h working unit means the
                    // value is read as millimetres per hour, and StorageUnitIndex makes the column
                    // keep it in inches per hour. For example, a depth of 20 over 0.5 h is written
                    // as 40 mm/h.
                    double intensity = depth /durations[currentDuration] ;
                    IEditField field=(IEditField)fields[currentReturnEvent];
                    ((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.UnitIndex.MilliMetersPerHour;
                    ((IIDFUnitizedCollectionField)field).StorageUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;
                    field.SetValue(currentDuration, intensity);
                }
            }
            Commit();
        }

        /// <summary>
        /// Fills the table from intensity = co * T^m / (c + t)^n, with T the return period and t
        /// the duration in the equation's duration unit. Nothing happens unless both the duration
        /// and intensity units are set. The values are written into this manager's fields, and the
        /// method itself does not call Commit.
        /// </summary>
        public void ComputeTableEquation(int stormEventGroupID)
        {
            ISupportElementManager seManager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);

            IField coField = seManager.SupportElementField("TableEquationType_CoeffA");
            IField cField = seManager.SupportElementField("TableEquationType_CoeffB");
            IField mField = seManager.SupportElementField("TableEquationType_ExponM");
            IField nField = seManager.SupportElementField("TableEquationType_ExponN");
            IField durationUnitField = seManager.SupportElementField("TableEquationType_DurationUnit");
            IField intensityUnitField = seManager.SupportElementField("TableEquationType_IntensityUnit");

            if (IsTableEquationValid(durationUnitField, intensityUnitField, stormEventGroupID))
            {
                UnitConversionManager.UnitIndex durationUnitIndex = 
                    (UnitConversionManager.UnitIndex) durationUnitField.GetValue(stormEventGroupID);
                UnitConversionManager.UnitIndex intensityUnitIndex = 
                    (UnitConversionManager.UnitIndex) intensityUnitField.GetValue(stormEventGroupID);

                double co = (double) coField.GetValue(stormEventGroupID);
                double c = (double) cField.GetValue(stormEventGroupID);
                double m = (double) mField.GetValue(stormEventGroupID);
                double n = (double) nField.GetValue(stormEventGroupID);
                
                double[] extraReturnEvents = new double[] {2, 3, 5, 10, 25, 50, 100, 200, 500};
                double[] durations = new double[] {5,10,15,20,30,40,50,60,80,100,120  };

                // Adjust the return events
                FieldCollection fields;

                // Fewer than ten Fields entries means fewer than nine return-period columns. In
                // that case an empty stored collection is seeded with the nine default return
                // periods, and the table is reloaded.
                if(Fields.Count<10)
                {
                    IEditField idfCollectionField = (IEditField)seManager.SupportElementField("StormEventsCollection");
                    ICollectionFieldListManager idfCollectionFieldList = (ICollectionFieldListManager)idfCollectionField.GetValue(stormEventGroupID);
                    IEditField returnEventField = (IEditField)idfCollectionFieldList.Field("StormEventsCollection_ReturnEvent");
                    ((IUnitizedField)returnEventField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

                    IEditField stormEventTypeField = (IEditField)idfCollectionFieldList.Field("StormEventType");
                    IEditField stormIdentifierField = (IEditField)idfCollectionFieldList.Field("StormEventsCollection_StormIdentifier");
                    if (idfCollectionFieldList.Count == 0)
                    {
                        for (int i = 0; i < extraReturnEvents.Length; i++)
                        {
                            int indexOfAdd = idfCollectionFieldList.Add();
                            stormEventTypeField.SetValue(indexOfAdd, (int)IDFStormEventTreeNodeType.IdfTable);
                            stormIdentifierField.SetValue(indexOfAdd, Guid.NewGuid());
                            returnEventField.SetValue(indexOfAdd, extraReturnEvents[i]);
                        }
                        idfCollectionField.SetValue(stormEventGroupID, idfCollectionFieldList);
                    }

                    Load(stormEventGroupID);
                }

                // Unlike the flood estimation method, the finally block here only clears
                // DeletingRange and does not commit.
                DeletingRange = true;
                try
                {
                    while (this.Count > 0)
                        RemoveDuration(0);
                }
                finally
                {
                    DeletingRange = false;
                }

                try
                {
                    IsLoading = true;
                    for (int i = 0; i < durations.Length; i++)
                    {
                        // The 11 durations are added in minutes; IsLoading keeps AddDuration from
                        // committing each one.
                        this.AddDuration(durations[i], UnitConversionManager.UnitIndex.Minutes);
                    }
                }
                finally
                {
                    IsLoading = false;
                }

                fields = Columns();
                for (int j = 0; j < extraReturnEvents.Length; j++)
                {
                    double currentReturnEvent = extraReturnEvents[j];
                    for (int i = 0; i < durations.Length; i++)
                    {
                        // Each duration is converted from minutes into the equation's duration
                        // unit before use. For example, with hours as that unit, 30 minutes
                        // becomes 0.5.
                        double duration = UnitConversionManager.Current.UnitAt(durationUnitIndex).ConvertFrom(durations[i], Unit.Minutes);
                        // For example, with co=100, m=0.2, c=10, n=0.8, T=10 and t=5, intensity =
                        // 100*1.585 / 15^0.8, or about 158.5/8.73, which is about 18.2 in the
                        // equation's intensity unit.
                        double intensity = co * Math.Pow(currentReturnEvent, m) / Math.Pow((c + duration), n); 

                        // Column j must hold return period extraReturnEvents[j], so nine columns
                        // in the default order are expected. Values are written in the equation's
                        // intensity unit and stored in inches per hour.
                        IEditField field=(IEditField)fields[j];
                        ((IUnitizedField)field).WorkingUnitIndex = intensityUnitIndex;
                        ((IIDFUnitizedCollectionField)field).StorageUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;
                        field.SetValue(i, intensity);
                    }
                }
            }
        }

    #region Protected Members

        /// <summary>
        /// Answers true if both the duration unit and the intensity unit of the
        /// Table Equation are set.
        /// </summary>
        private bool IsTableEquationValid(IField durationUnitField, IField intensityUnitField, int stormEventGroupID)
        {
            int durationUnit = (int)durationUnitField.GetValue(stormEventGroupID);
            int intensityUnit = (int)intensityUnitField.GetValue(stormEventGroupID);

            // A unit index of 0 or below counts as not set.
            return (durationUnit > 0) && (intensityUnit > 0);
        }

    #endregion
    
    }

    #endregion
}
