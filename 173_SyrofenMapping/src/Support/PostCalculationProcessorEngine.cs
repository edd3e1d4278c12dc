/*
 * Computes a statistic over a window of time-variant results for each target element and writes it
 * into an output field, using the element's Set, Add, Subtract, Multiply or Divide operation.
 * CalculateAndStoreResults first runs a fixed series of checks; each failure raises ProcessFailed
 * with a message from the optional callback and returns the matching ErrorCode. It then expands
 * the element types that both fields support into concrete standard types, resolves a per-type
 * output field, and aligns that field's working unit to the input's. Next it loops over the
 * elements, reporting progress and honouring a cancel flag that CancelProcess sets. While reading
 * results it turns off time-step translation on the result connection and restores it in a finally
 * block.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Mapping.Support
{
    public class PostCalculationProcessorEngine : IProcessInProgress, IDisposable, INamable, ILabeled
    {
        /// <summary>
        /// Success is zero, and every other value names the single check that stopped the run
        /// before any value was written.
        /// </summary>
        public enum ErrorCode
        {
            Success = 0,
            InvalidDomainDataSet,
            InvalidInputField,
            InvalidOutputField,
            NoTargetElements,
            InvalidStartTime,
            InvalidStopTime,
            StartTimeGreaterThanStopTime,
            NoCommonSupportedElementTypes,
            InputOutputDifferentDimensions
        }

        /// <summary>
        /// May be null, in which case every failure message is an empty string.
        /// </summary>
        private GetErrorCodeMessageDelegate m_getErrorCodeMessageDelegate;

        public delegate string GetErrorCodeMessageDelegate(ErrorCode errorCode);

        /// <summary>
        /// Raised once for a failed validation, or once before an exception is rethrown; the args
        /// carry only a message.
        /// </summary>
        public event ExceptionEventHandler ProcessFailed;

        public event EventHandler ProcessUpdated;

        public event EventHandler ProcessFinished;

        public event EventHandler ProcessStarted;


        #region Constructors
        /// <summary>
        /// Without a message callback, ProcessFailed events carry empty messages.
        /// </summary>
        public PostCalculationProcessorEngine()
            : this(null)
        {
            
        }

        public PostCalculationProcessorEngine(GetErrorCodeMessageDelegate getErrorCodeMessageDelegate)
        {
            m_getErrorCodeMessageDelegate = getErrorCodeMessageDelegate;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Reset at the start of every run and checked once per element before that element is
        /// processed.
        /// </summary>
        private bool m_cancelled;

        public bool AllowCancel
        {
            get { return true; }
        }

        private int m_progressValue;

        /// <summary>
        /// Holds a percentage during a run; it is set to 99 for clean-up, to 100 at completion, and
        /// back to 0 after a successful run.
        /// </summary>
        public int ProgressValue
        {
            get { return m_progressValue; }
            set { m_progressValue = value; }
        }

        private string m_progressDescription = string.Empty;

        public string ProgressDescription
        {
            get { return m_progressDescription; }
            set { m_progressDescription = value; }
        }

        public string Name
        {
            get { return "PostCalculationProcessorEngine"; }
        }

        public bool Cancelled
        {
            get { return m_cancelled; }
        }

        public string Label
        {
            get { return TextManager.Current["pcpe.Label"]; }
        }
        #endregion

        #region Public Methods
        public void Dispose()
        {
        }

		/// <summary>
		/// Requires element, a data set with results for scenarioId, and timeStepsInSeconds
		/// covering at least the stop index. affectedElements is always assigned, and stays empty
		/// when a check fails. A cancelled run stops processing, keeps the values already written,
		/// and still returns Success with only the elements handled so far, so callers must read
		/// Cancelled to tell the two cases apart.
		/// </summary>
		public ErrorCode CalculateAndStoreResults(int scenarioId, PostCalculationProcessorElement element, IDomainDataSet domainDataSet, double[] timeStepsInSeconds, out SelectionSetItemCollection affectedElements)
		{
            this.ProgressDescription = TextManager.Current["pcpe.Initializing"];
            this.ProgressValue = 0;
            this.m_cancelled = false;

            // Started fires before validation, so a failing run raises ProcessStarted and then
            // ProcessFailed.
            this.OnProcessStarted();
            this.OnProcessUpdated();

            // Assigned before the try block so that the out parameter is set on every return path.
            affectedElements = new SelectionSetItemCollection();

            try
			{
                #region Check Properties
                if (domainDataSet == null)
				{

                    this.OnProcessFailed(this.GetErrorCodeMessage(ErrorCode.InvalidDomainDataSet));
					return ErrorCode.InvalidDomainDataSet;
				}

                // The input must be a time-variant result field that already has results for this
                // scenario; otherwise there is nothing to reduce.
                IResultTimeVariantField inField = element.InputField as IResultTimeVariantField;
				if ((inField == null) || (!inField.HasResults(scenarioId)))
				{

                    this.OnProcessFailed(this.GetErrorCodeMessage(ErrorCode.InvalidInputField));
					return ErrorCode.InvalidInputField;
				}

                // Only checked as a domain field here; the per-type field that is actually written
                // is resolved later and must also be editable.
                IDomainField outField = element.OutputField as IDomainField;
                if (outField == null)
                {
                    this.OnProcessFailed(this.GetErrorCodeMessage(ErrorCode.InvalidOutputField));
                    return ErrorCode.InvalidOutputField;
                }

                HmIDCollection elementIds = element.ElementIDs;
				if ((elementIds == null) || (elementIds.Count <= 0))
				{

                    this.OnProcessFailed(this.GetErrorCodeMessage(ErrorCode.NoTargetElements));
					return ErrorCode.NoTargetElements;
				}

                // Both values are indices into timeStepsInSeconds; start equal to stop is allowed
                // and gives a one-step window.
                int startTimeIndex = element.StartTime;
                int stopTimeIndex = element.StopTime;

                if (startTimeIndex < 0)
                {
                    this.OnProcessFailed(this.GetErrorCodeMessage(ErrorCode.InvalidStartTime));
                    return ErrorCode.InvalidStartTime;
                }

                 if (stopTimeIndex < 0)
                {
                    this.OnProcessFailed(this.GetErrorCodeMessage(ErrorCode.InvalidStopTime));
                    return ErrorCode.InvalidStopTime;
                }

                if (startTimeIndex > stopTimeIndex)
                {
                    this.OnProcessFailed(this.GetErrorCodeMessage(ErrorCode.StartTimeGreaterThanStopTime));
                    return ErrorCode.StartTimeGreaterThanStopTime;
                }

                // Because start is not greater than stop, this bound also covers start; with 5
                // time steps, a stop index of 4 is the highest accepted.
                if ((timeStepsInSeconds == null) || (stopTimeIndex >= timeStepsInSeconds.Length))
                {
                    this.OnProcessFailed(this.GetErrorCodeMessage(ErrorCode.InvalidStopTime));
                    return ErrorCode.InvalidStopTime;
                }

                // The dimension check only runs when both fields carry units; otherwise the run
                // continues with no unit check.
                IUnitizedField inUnitizedField = inField as IUnitizedField;
                IUnitizedField outUnitizedField = outField as IUnitizedField;
                if ((inUnitizedField != null) && (outUnitizedField != null))
                {
                    Unit inUnit = UnitConversionManager.Current.UnitAt(inUnitizedField.WorkingUnitIndex);
                    Unit outUnit = UnitConversionManager.Current.UnitAt(outUnitizedField.WorkingUnitIndex);

                    if (inUnit.Dimension != outUnit.Dimension)
                    {
                        this.OnProcessFailed(this.GetErrorCodeMessage(ErrorCode.InputOutputDifferentDimensions));
                        return ErrorCode.InputOutputDifferentDimensions;
                    }
                }

                IHmIDToObjectDictionary concreteElementTypesToInput;
                IHmIDToObjectDictionary concreteElementTypesToOutput;
                // Keys are the concrete element type IDs that both fields support, with null
                // values. The two out maps give the input and output field for each type. This
                // call can already change the output field's working unit, before any element is
                // processed.
                IHmIDToObjectDictionary commonElementTypes = this.GetCommonSupportedElementTypeIDsAndFieldInstances(inField, outField, domainDataSet, out concreteElementTypesToInput, out concreteElementTypesToOutput);

                if (commonElementTypes.Count <= 0)
                {
                    this.OnProcessFailed(this.GetErrorCodeMessage(ErrorCode.NoCommonSupportedElementTypes));
                    return ErrorCode.NoCommonSupportedElementTypes;
                }

                PostCalculationProcessorElement.PostCalculationProcessorStatisticType statisticType = element.GetStatisticType();
                PostCalculationProcessorElement.PostCalculationProcessorOperation operation = element.GetOperation();

                // Copies only the seconds inside the window, so timeSteps[0] belongs to
                // startTimeIndex; for start 2 and stop 4 it holds entries 2, 3 and 4 of the source
                // array.
                double[] timeSteps = new double[stopTimeIndex - startTimeIndex + 1];
                for (int i = startTimeIndex, j = 0; i <= stopTimeIndex; i++, j++)
                {
                    timeSteps[j] = timeStepsInSeconds[i];
                }

                IHmIDToObjectDictionary idToElementTypeIdDictionary = domainDataSet.DomainElementTypeIDs();
                // Collects the processed IDs under their element type ID, one ID collection per
                // type.
                IHmIDToObjectDictionary affectedIDsDictionary = new HmIDToObjectHashtable(elementIds.Count);

                for (int i = 0; i < elementIds.Count; i++)
                {
                    // The counter shown is the zero-based index of the element about to be
                    // processed.
                    this.ProgressDescription = TextManager.Current["pcpe.ProcessingElements", i.ToString(), elementIds.Count.ToString()];
                    this.ProgressValue = MathLibrary.ComputePercentage(i, elementIds.Count);
                    this.OnProcessUpdated();
                    // A cancel request takes effect here, between elements, and leads into
                    // clean-up rather than out of the method.
                    if (this.Cancelled)
                    {
                        break;
                    }

                    // If the target list holds an ID twice, that element is computed, written and
                    // recorded twice, so Add or Multiply would be applied twice.
                    int id = elementIds[i];

                    // IDs of zero or below, deleted elements, elements with no type entry, and
                    // types outside the common set are skipped silently and left out of
                    // affectedElements.
                    if (id > 0 && domainDataSet.Exists(id))
                    {

                        object elementTypeIdAsObject = idToElementTypeIdDictionary[id];

                        if (elementTypeIdAsObject != null)
                        {
                            int elementTypeId = (int)elementTypeIdAsObject;
                            if (commonElementTypes.Contains(elementTypeId))
                            {
                                IResultTimeVariantField inputField = concreteElementTypesToInput[elementTypeId] as IResultTimeVariantField;
                                IEditField outputField = concreteElementTypesToOutput[elementTypeId] as IEditField;

                                // An element is skipped when its type's output field is not
                                // editable.
                                if ((inputField != null) && (outputField != null))
                                {
                                    // val is NaN when the window held no usable values; it still
                                    // goes through the operation and is written, and the element
                                    // is recorded.
                                    double val = this.GetCalculatedStatistic(domainDataSet, id, inputField, statisticType, startTimeIndex, stopTimeIndex, scenarioId, timeSteps);
                                    this.WriteOutValueUsingOperation(val, id, outputField, operation);
                                    this.AddElementToDictionary(elementTypeId, id, affectedIDsDictionary); //record the id, typeid.                        
                                }
                            }
                        }
                    }
                }

                this.ProgressDescription = TextManager.Current["pcpe.CleanUp"];
                this.ProgressValue = 99;
                this.OnProcessUpdated();

                // Turns the type-to-ID-collection map into one SelectionSetItem per element type.
                IHmIDToObjectDictionaryEnumerator idEnumerator = affectedIDsDictionary.GetEnumerator();
                while (idEnumerator.MoveNext())
                {
                    affectedElements.Add(new SelectionSetItem(idEnumerator.Int32Key, (HmIDCollection)idEnumerator.Value));
                }

                this.ProgressDescription = TextManager.Current["pcpe.Completed"];
                this.ProgressValue = 100;
                this.OnProcessUpdated();

                // Finished fires before the progress fields are cleared, so handlers still see the
                // Completed text and a value of 100.
                this.OnProcessFinished();

                this.ProgressDescription = string.Empty;
                this.ProgressValue = 0;
                return ErrorCode.Success;
                #endregion
			}
			catch (Exception e)
			{
                // Listeners receive the exception message, and the exception is still rethrown to
                // the caller.
                OnProcessFailed(e);
				throw;
			}
		}

		/// <summary>
		/// Has an event-handler signature so it can be wired directly to a cancel event; it only
		/// sets the flag, which is read before the next element.
		/// </summary>
		public void CancelProcess(Object sender, EventArgs e)
		{
            m_cancelled = true;
		}
        #endregion Public Methods

        protected void OnProcessFailed(string message)
        {
            if (ProcessFailed != null)
            {
                ProcessFailed(this, new ExceptionEventArgs(message));
            }
        }

        protected void OnProcessFailed(Exception e)
        {
            OnProcessFailed(e.Message);
        }


        protected void OnProcessUpdated()
        {
            if (ProcessUpdated != null)
            {
                ProcessUpdated(this, EventArgs.Empty);
            }
        }

        protected void OnProcessFinished()
        {
            if (ProcessFinished != null)
            {
                ProcessFinished(this, EventArgs.Empty);
            }
        }

        protected void OnProcessStarted()
        {
            if (ProcessStarted != null)
            {
                ProcessStarted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Falls back to an empty string when no callback was supplied.
        /// </summary>
        protected string GetErrorCodeMessage(ErrorCode errorCode)
        {
            if (this.GetErrorCodeMessageCallback != null)
            {
                return this.GetErrorCodeMessageCallback(errorCode);
            }
            else
            {
                return string.Empty;
            }
        }

        private GetErrorCodeMessageDelegate GetErrorCodeMessageCallback
        {
            get { return m_getErrorCodeMessageDelegate; }
        }

        /// <summary>
        /// Expands the supported types of both fields into concrete types and keeps the types they
        /// share. For each shared type it stores the input field itself, and the output field
        /// looked up for that type. It then aligns the output's working unit to the input's.
        /// Overload resolution picks the IResultTimeVariantField version for field1 and the
        /// IDomainElementField version for field2.
        /// </summary>
        private IHmIDToObjectDictionary GetCommonSupportedElementTypeIDsAndFieldInstances(IResultTimeVariantField field1, IDomainField field2, IDomainDataSet domainDataSet, out IHmIDToObjectDictionary field1Map, out IHmIDToObjectDictionary field2Map)
        {
            field1Map = new HmIDToObjectHashtable();
            field2Map = new HmIDToObjectHashtable();

			// field1 is reached through IDomainField to get its field type, which must be a result
			// field type.
			IResultFieldType field1Type = (IResultFieldType)((IDomainField)field1).FieldType;
			IDomainElementFieldType field2Type = (IDomainElementFieldType)field2.FieldType;

            HmIDCollection typeIds1 = field1Type.SupportedDomainElementTypeIDs();
            typeIds1 = GetConcreteElementTypeIDs(typeIds1, domainDataSet);

            HmIDCollection typeIds2 = field2Type.SupportedDomainElementTypeIDs();
            typeIds2 = GetConcreteElementTypeIDs(typeIds2, domainDataSet);

            IHmIDToObjectDictionary commonTypeIds = GetCommonElementTypeIDs(typeIds1, typeIds2);

            var commonTypeIdEnumerator = commonTypeIds.GetEnumerator();
            while (commonTypeIdEnumerator.MoveNext())
            {
                IField f1 = this.GetFieldForElementType(commonTypeIdEnumerator.Int32Key, field1, domainDataSet);
                field1Map[commonTypeIdEnumerator.Int32Key] = f1;

                IField f2 = this.GetFieldForElementType(commonTypeIdEnumerator.Int32Key, (IDomainElementField)field2, domainDataSet);
                field2Map[commonTypeIdEnumerator.Int32Key] = f2;

                this.AlignUnitsIfApplicable(f1, f2);
            }

            return commonTypeIds;
        }

        /// <summary>
        /// Returns the standard types among the given type IDs and all of their descendant types,
        /// in depth-first order.
        /// </summary>
        private HmIDCollection GetConcreteElementTypeIDs(HmIDCollection elementTypeIDs, IDomainDataSet domainDataSet)
        {
            HmIDCollection collection = new HmIDCollection(elementTypeIDs.Count);
            IDomainDataSetType dataSetType = domainDataSet.DomainDataSetType();

            for (int i = 0; i < elementTypeIDs.Count; i++)
            {
                this.GetConcreteElementTypeIDs(elementTypeIDs[i], dataSetType, collection);
            }

            return collection;
        }

        /// <summary>
        /// Adds the type itself if it is a standard type, then recurses into its subtypes; a
        /// non-standard parent with two standard subtypes therefore contributes only the two
        /// subtypes.
        /// </summary>
        private void GetConcreteElementTypeIDs(int parentTypeId, IDomainDataSetType domainDataSetType, HmIDCollection concreteTypes)
        {
            IDomainElementType domainElementType = domainDataSetType.DomainElementType(parentTypeId);

            if (domainElementType.IsStandardType)
            {
                concreteTypes.Add(parentTypeId);
            }

            HmIDCollection subTypeIds = domainElementType.SubElementTypes();

            if (subTypeIds != null)
            {
                for (int i = 0; i < subTypeIds.Count; i++)
                {
                    this.GetConcreteElementTypeIDs(subTypeIds[i], domainDataSetType, concreteTypes);
                }
            }
        }

        /// <summary>
        /// Used as a set: keys are the IDs from the first list that also appear in the second, and
        /// the values are null.
        /// </summary>
        private IHmIDToObjectDictionary GetCommonElementTypeIDs(HmIDCollection elementTypes1, HmIDCollection elementTypes2)
        {

            IHmIDToObjectDictionary collection = new HmIDToObjectHashtable(elementTypes1.Count);
            for (int i = 0; i < elementTypes1.Count; i++)
            {
                if (elementTypes2.Contains(elementTypes1[i]))
                {
                    collection[elementTypes1[i]] = null;
                }
            }

            return collection;
        }

        /// <summary>
        /// The element type and data set are not used; the same input field serves every element
        /// type.
        /// </summary>
        private IField GetFieldForElementType(int elementTypeId, IResultTimeVariantField field, IDomainDataSet domainDataSet)
        {
            return field;
        }

        /// <summary>
        /// Finds the output field with the same name and alternative that belongs to the given
        /// element type.
        /// </summary>
        private IField GetFieldForElementType(int elementTypeId, IDomainElementField field, IDomainDataSet domainDataSet)
        {
            return domainDataSet.FieldManager.DomainElementField(field.Name, field.AlternativeType.Id, elementTypeId);
        }

        /// <summary>
        /// Reads the element's value at every index from start to stop, skipping null and NaN. Each
        /// kept value is paired with its time in seconds, and reading stops early once the engine
        /// has no more time steps. With no usable values it returns NaN; otherwise it reduces the
        /// values with the chosen statistic.
        /// </summary>
        private double GetCalculatedStatistic(IDomainDataSet domainDataSet, int elementId, IResultTimeVariantField field, PostCalculationProcessorElement.PostCalculationProcessorStatisticType statisticType, int startTimeIndex, int stopTimeIndex, int scenarioId, double[] timeStepsInSeconds)
        {
            var values = new DoubleCollection(stopTimeIndex - startTimeIndex + 1);
            var valueTimes = new DoubleCollection(stopTimeIndex - startTimeIndex + 1);

            // The engine is chosen by the data set type's main engine name; a composite engine is
            // replaced by the engine active for this scenario, together with its result
            // connection.
            INumericalEngine engine = domainDataSet.NumericalEngine(domainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
            IResultDataConnection resultConnectionType = engine.ResultDataConnection;
            if (engine is ICompositeNumericalEngine)
            {
                engine = ((ICompositeNumericalEngine)engine).GetActiveNumericalEngine(scenarioId);
                resultConnectionType = engine.ResultDataConnection;
            }

            bool useHydrologicTimeSteps = false;
            bool useReportingTimeSteps = false;

            //switch off time step translation so that the requested indices refer to the scenario's own
            //computed time steps, also for a non-active scenario or one that 'is translating time steps'.
            try
            {
                // The two flags are saved before being switched off, and the finally block puts
                // them back even if reading a value throws.
                if (resultConnectionType is ITranslatingTimeStepsResultDataConnection)
                {
                    ITranslatingTimeStepsResultDataConnection translatingConnection = (ITranslatingTimeStepsResultDataConnection)engine.ResultDataConnection;
                    useHydrologicTimeSteps = translatingConnection.UseHydrologicTimeSteps;
                    useReportingTimeSteps = translatingConnection.UseReportingHydraulicTimeSteps;

                    translatingConnection.UseHydrologicTimeSteps = false;
                    translatingConnection.UseReportingHydraulicTimeSteps = false;
                }

                // Only the length is used, as an upper bound on the indices that can be read.
                double[] engineTimeSteps = resultConnectionType.TimeStepsInSeconds(scenarioId);

                for (int i = startTimeIndex; i <= stopTimeIndex; i++)
                {
                    if (engineTimeSteps.Length == 0)
                    {
                        break;
                    }

                    // For example, an engine with 3 time steps and a window of 2 to 4 reads only
                    // index 2.
                    if (i >= engineTimeSteps.Length)
                    {
                        break;
                    }

                    object valueAsObject = field.GetValue(elementId, scenarioId, i);

                    if (valueAsObject != null)
                    {
                        double val = (double)valueAsObject;
                        if (!double.IsNaN(val))
                        {
                            values.Add(val);
                            // i - startTimeIndex converts the absolute index into an offset within
                            // the window; for start 2 and i = 3 it picks timeSteps[1]. Values and
                            // times stay aligned even when entries are skipped.
                            valueTimes.Add(timeStepsInSeconds[i - startTimeIndex]);
                        }
                    }
                }
            }
            finally
            {
                if (resultConnectionType is ITranslatingTimeStepsResultDataConnection)
                {
                    ITranslatingTimeStepsResultDataConnection translatingConnection = (ITranslatingTimeStepsResultDataConnection)engine.ResultDataConnection;
                    translatingConnection.UseHydrologicTimeSteps = useHydrologicTimeSteps;
                    translatingConnection.UseReportingHydraulicTimeSteps = useReportingTimeSteps;
                }
            }

            if (values.Count > 0)
            {
                switch (statisticType)
                {
                    case PostCalculationProcessorElement.PostCalculationProcessorStatisticType.Maximum:
                        //get max val.
                        return this.GetMaximumValue(values);

                    case PostCalculationProcessorElement.PostCalculationProcessorStatisticType.TimeWeightedMean:
                        //get time weighted mean val.
                        return this.GetTimeWeightedMeanValue(values, valueTimes.ToArray());

                    case PostCalculationProcessorElement.PostCalculationProcessorStatisticType.Minimum:
                        //get minimum val.
                        return this.GetMinimumValue(values);

                    case PostCalculationProcessorElement.PostCalculationProcessorStatisticType.StandardDeviation:
                        //get std-dev val.
                        return this.GetStandardDeviationValue(values);

                    case PostCalculationProcessorElement.PostCalculationProcessorStatisticType.Sum:
                        //get sum val.
                        return this.GetSumValue(values);

                    case PostCalculationProcessorElement.PostCalculationProcessorStatisticType.SimpleMean:
                        //get simple mean val.
                        return this.GetSimpleMeanValue(values);

                    case PostCalculationProcessorElement.PostCalculationProcessorStatisticType.None:
                    default:
                        // Returns the earliest usable value in the window.
                        return values[0];
                }
            }

            return double.NaN;
        }

        private double GetMaximumValue(DoubleCollection values)
        {
            return MathLibrary.Max(values.ToArray());
        }

        /// <summary>
        /// Left-rectangle weighting: each value is weighted by the time until the next value, so
        /// the last value contributes nothing, and the total is divided by the span from the first
        /// to the last time. For values 2, 4, 6 at 0, 10, 30 s the result is (2*10 + 4*20) / 30,
        /// about 3.33.
        /// </summary>
        private double GetTimeWeightedMeanValue(DoubleCollection values, double[] timeStepsInSeconds)
        {
            // With a single value or a single time there is no interval to weight, so the first
            // value is returned.
            if ((values.Count == 1) || (timeStepsInSeconds.Length <= 1))
            {
                return values[0];
            }

            double timeWeightedSum = 0;
            // Pairs values with times by position; the caller passes one time per collected value.
            for (int i = 1; i < values.Count; i++)
            {
                timeWeightedSum += (values[i - 1] * (timeStepsInSeconds[i] - timeStepsInSeconds[i - 1]));
            }

            return (timeWeightedSum) / (timeStepsInSeconds[timeStepsInSeconds.Length - 1] - timeStepsInSeconds[0]);
        }

        /// <summary>
        /// The caller only calls this with at least one value, so the divisor is never zero.
        /// </summary>
        private double GetSimpleMeanValue(DoubleCollection values)
        {
            double sum = 0;
            for (int i = 0; i < values.Count; i++)
            {
                sum += values[i];
            }

            return (sum / values.Count);
        }

        private double GetMinimumValue(DoubleCollection values)
        {
            return MathLibrary.Min(values.ToArray());
        }

        /// <summary>
        /// Computes the population standard deviation, dividing by the count rather than the count
        /// minus one; for values 2 and 4 the mean is 3, the squares sum to 2, and the result is
        /// sqrt(2/2) = 1.
        /// </summary>
        private double GetStandardDeviationValue(DoubleCollection values)
        {
            //First get the mean.
            double mean = this.GetSimpleMeanValue(values);

            //Now get the sum of squares.
            double sumOfSquares = 0;

            for (int i = 0; i < values.Count; i++)
            {
                sumOfSquares += Math.Pow(values[i] - mean, 2);
            }

            return Math.Sqrt(sumOfSquares / values.Count);
        }

        private double GetSumValue(DoubleCollection values)
        {
            double sum = 0;
            for (int i = 0; i < values.Count; i++)
            {
                sum += values[i];
            }

            return sum;
        }

        /// <summary>
        /// Reads the prior value only for operations other than Set, treating a null prior value as
        /// 0. For example, Subtract with a prior value of 10 and val 3 writes 7. Under double
        /// arithmetic, Divide by a val of 0 gives infinity or NaN.
        /// </summary>
        private void WriteOutValueUsingOperation(double val, int elementId, IEditField field, PostCalculationProcessorElement.PostCalculationProcessorOperation operation)
        {
            //Get prior value, if we need.
            double priorValue = 0;

            if (operation != PostCalculationProcessorElement.PostCalculationProcessorOperation.Set)
            {
                object value = field.GetValue(elementId);
                if (value != null)
                {
                    priorValue = (double)value;
                }
            }

            // This starting value is replaced in every branch of the switch below.
            double valueToWrite = priorValue;

            switch (operation)
            {
                case PostCalculationProcessorElement.PostCalculationProcessorOperation.Add:
                    valueToWrite = priorValue + val;
                    break;

                case PostCalculationProcessorElement.PostCalculationProcessorOperation.Subtract:
                    valueToWrite = priorValue - val;
                    break;

                case PostCalculationProcessorElement.PostCalculationProcessorOperation.Multiply:
                    valueToWrite = priorValue * val;
                    break;

                case PostCalculationProcessorElement.PostCalculationProcessorOperation.Divide:
                    valueToWrite = priorValue / val;
                    break;

                case PostCalculationProcessorElement.PostCalculationProcessorOperation.Set:
                default:
                    valueToWrite = val;
                    break;
            }

            //write new value.
            field.SetValue(elementId, valueToWrite);
        }

        /// <summary>
        /// IDs are appended in the order in which they are processed.
        /// </summary>
        private void AddElementToDictionary(int elementTypeId, int elementId, IHmIDToObjectDictionary dictionary)
        {
            //use a dictionary-like structure that can store as collections-each element type will have a collection of IDs.
            if (!dictionary.Contains(elementTypeId))
            {
                dictionary[elementTypeId] = new HmIDCollection();
            }

            ((HmIDCollection)dictionary[elementTypeId]).Add(elementId);
        }

        /// <summary>
        /// When both fields carry units with the same dimension but different working units, it
        /// switches the output field to the input's working unit and returns true. The numbers read
        /// from the input are then written in that same unit. The change stays on the output field
        /// after the run.
        /// </summary>
        private bool AlignUnitsIfApplicable(IField inputField, IField outputField)
        {
            IUnitizedField inUnitizedField = inputField as IUnitizedField;
            IUnitizedField outUnitizedField = outputField as IUnitizedField;

            if ((inUnitizedField != null) && (outUnitizedField != null))
            {
                UnitConversionManager.UnitIndex inWorkingUnitIndex = inUnitizedField.WorkingUnitIndex;
                UnitConversionManager.UnitIndex outWorkingUnitIndex = outUnitizedField.WorkingUnitIndex;

                Unit inUnit = UnitConversionManager.Current.UnitAt(inWorkingUnitIndex);
                Unit outUnit = UnitConversionManager.Current.UnitAt(outWorkingUnitIndex);

                Dimension inUnitDimension = inUnit.Dimension;
                Dimension outUnitDimension = outUnit.Dimension;

                if ((inUnitDimension != null) && (outUnitDimension != null))
                {
                    if ((inUnitDimension.EnumValue == outUnitDimension.EnumValue) && (inWorkingUnitIndex != outWorkingUnitIndex))
                    {
                        outUnitizedField.WorkingUnitIndex = inWorkingUnitIndex;
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
