/*
 * Turns a historical SCADA signal into a time series of control overrides on one model element.
 * Execute runs the shared pre-checks, then reads the samples between the element info's start and
 * end times. It drops samples of bad quality unless UseQuestionableSignalValues is set, and drops
 * samples whose relative change from the last kept value is below MinimumRelativeChange. Each kept
 * value is written as an override lasting until the next kept timestamp. Derived classes set
 * ControlOverridesAttribute and convert readings in TransformRawValue, and the import target must
 * be a ControlOverridesTarget.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Calculations.Support;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public abstract class OverridesImportActionBase : ImportActionBase
    {
        /// <summary>
        /// Created on first access through UserNotifications; collects warnings raised while a
        /// derived action is set up.
        /// </summary>
        private IList<IUserNotification> m_userNotifications;

        /// <summary>
        /// The import type passed down is always Historical, with the element info's start time as
        /// the reference time; the end time, the change threshold and the element info object
        /// itself are kept here.
        /// </summary>
        public OverridesImportActionBase(IDomainDataSet domainDataSet,
                                         HistoricalOverrideElementInfo targetElementInfo,
                                         ScadaAdapter scadaAdapter,
                                         ISCADAImportTarget scadaImportTarget,
                                         bool ignoreInactiveElements,
                                         ImportStatistics importStatistics,
                                         double minimumRelativeChange)
            : base(domainDataSet, targetElementInfo.Scenario.Id, targetElementInfo.ScadaElementID, scadaAdapter,
                                 SCADAImportType.Historical, targetElementInfo.HistoricalStartDateTime,
                                 scadaImportTarget, ignoreInactiveElements, importStatistics)
        {
            ReferenceEndDateTime = targetElementInfo.HistoricalEndDateTime;
            MinimumRelativeChange = minimumRelativeChange;
            // NewTargetElementInfo returns this same object, so the action works on the caller's
            // element info instead of building one.
            m_targetElementInfo = targetElementInfo;

            // Derived classes can set this true in their constructor to use values that are not flagged as valid by the SCADA source
            UseQuestionableSignalValues = false;
        }

        #region IExecutableAction Members

        public override void Execute()
        {
            bool okayToExecute = false;
            // Nothing is read or written unless BeforeExecuteImportAction sets okayToExecute to
            // true.
            BeforeExecuteImportAction(out okayToExecute);

            if (okayToExecute)
            {
                ExecuteHistoricalSeries();
            }
        }

        #endregion

        #region ImportActionBase Members

        /// <summary>
        /// Gets the historical signal values, skipping those that differ too little from the preceding value.
        /// </summary>
        public virtual double[] GetHistoricalSignalValues(out DateTime[] dateTimeValues, out bool[] qualities, out bool isQuestionableAvailable)
        {
            IEnumerable<ISignalValue> historicalSignalValues = this.ScadaAdapter.GetSignalValues(this.HistoricalSignalID, this.ReferenceDateTime, this.ReferenceEndDateTime);
            isQuestionableAvailable = this.ScadaAdapter.IsQuestionableAvailable(this.HistoricalSignalID);

            List<double> values = new List<double>(25);
            List<DateTime> dateTimes = new List<DateTime>(25);
            List<bool> questionable = new List<bool>(25);
            // NaN means no value has been kept yet, so the first accepted sample is always kept.
            // Because latestValidDateTime starts at DateTime.MinValue, that first sample is
            // appended, not inserted.
            double previousValue = double.NaN;
            DateTime latestValidDateTime = DateTime.MinValue;
            foreach(ISignalValue historicalSignalValue in historicalSignalValues)
            {
                if (UseQuestionableSignalValues || historicalSignalValue.GetIsGoodQuality())
                {
                    // The change is measured relative to the last appended value, or to the sample
                    // itself when there is none or it is zero. Example with MinimumRelativeChange
                    // 0.05: after 100 is kept, 103 gives 0.03 and is dropped while 100 stays the
                    // reference, then 106 gives 0.06 and is kept. After a kept 0, a sample of 5
                    // gives 5/5 = 1.
                    double referenceValue = double.IsNaN(previousValue) || previousValue == 0.0 ?
                        historicalSignalValue.Value : previousValue;
                    // After a kept 0, another 0 gives 0/1 = 0 and is dropped for any positive
                    // threshold.
                    if (referenceValue == 0.0)
                    {
                        referenceValue = 1.0;   // Fall back to an absolute comparison only if necessary.
                    }

                    // If this is the first value, or if this value differs sufficiently from the preceding one,
                    // then include it in the history.
                    if (double.IsNaN(previousValue) || Math.Abs((historicalSignalValue.Value - previousValue) / referenceValue) >= this.MinimumRelativeChange)
                    {
                        // A sample older than the latest appended one is inserted before the first
                        // later entry, so the arrays stay in time order. It neither becomes the
                        // comparison reference nor moves latestValidDateTime. A sample with the
                        // same timestamp as the latest is appended.
                        if (historicalSignalValue.TimeStamp < latestValidDateTime)
                        {
                            int index = GetInsertIndex(dateTimes, historicalSignalValue.TimeStamp);
                            // if index < 0 then signaltime stamp is no longer relevant because we have valid dates after that
                            if (index >= 0)
                            {
                                values.Insert(index, historicalSignalValue.Value);
                                dateTimes.Insert(index, historicalSignalValue.TimeStamp);
                                // A flag is true when its sample is not good quality; with
                                // UseQuestionableSignalValues off, every flag is false.
                                questionable.Insert(index, !historicalSignalValue.GetIsGoodQuality());
                            }
                        }
                        else
                        {
                            values.Add(historicalSignalValue.Value);
                            previousValue = historicalSignalValue.Value;
                            dateTimes.Add(historicalSignalValue.TimeStamp);
                            questionable.Add(!historicalSignalValue.GetIsGoodQuality());
                            latestValidDateTime = historicalSignalValue.TimeStamp;
                        }
                    }
                }
            }

            dateTimeValues = dateTimes.ToArray();
            qualities = questionable.ToArray();

            return values.ToArray();
        }
        
        #endregion

        #region Protected Properties

        public IList<IUserNotification> UserNotifications
        {
            get
            {
                if (m_userNotifications == null)
                {
                    m_userNotifications = new List<IUserNotification>(1);
                }
                return m_userNotifications;
            }
        }

        protected override TargetElementInfo NewTargetElementInfo()
        {
            return m_targetElementInfo;
        }

        /// <summary>
        /// Linear scan for the first entry later than the timestamp, or -1 if none is. Example:
        /// entries 10:00 and 10:10 with 10:05 give 1.
        /// </summary>
        protected int GetInsertIndex(List<DateTime> dateTimes, DateTime signalTimeStamp)
        {
            for (int index = 0; index < dateTimes.Count; index++)
            {
                if (dateTimes[index] > signalTimeStamp)
                {
                    return index;
                }
            }
            return -1;
        }

        protected void AddUserNotification(string astrMessageKey, NotificationLevel notificationLevel)
        {
            // Each notification carries the target element's type and ID, the given message key
            // and level, and the fixed string ScadaConnectSimulator.
            UserNotifications.Add(new StandardUserNotification(this.TargetElementInfo.TargetElementTypeID, notificationLevel, astrMessageKey,
                                        "ScadaConnectSimulator", this.TargetElementInfo.TargetElementID));
        }

        #endregion

        #region Private Methods

        private void ExecuteHistoricalSeries()
        {
            DateTime[] signalTimes;
            bool[] qualities;
            bool isSomeQuestionable;

            double[] values = this.GetHistoricalSignalValues(out signalTimes, out qualities, out isSomeQuestionable);

            for (int index = 0; index < values.Length; index++)
            {
                double rawValue = values[index];
                // A rejected value writes nothing; the value before it still ends at the rejected
                // value's timestamp, so no override covers that interval.
                if (CheckRawValueIsValid(rawValue))
                {
                    // To clarify for assigning endtime
                    // last item in the array we assign endtime to be ReferenceEndDatetime as all data significant to
                    // the model is already ordered and revelant.
                    // non-last item in array will end at the next item in the array.
                    if (index < values.Length - 1)
                    {
                        ExecuteImportAction(rawValue, this.HistoricalSignalID, signalTimes[index], signalTimes[index + 1]);
                    }
                    else
                    {
                        ExecuteImportAction(rawValue, this.HistoricalSignalID, signalTimes[index], ReferenceEndDateTime);
                    }
                }
            }
        }

        private void ExecuteImportAction(double rawValue, int signalID, DateTime startDateTime, DateTime endDateTime)
        {
            double dstValue = 0.0;
            // A false result from TransformRawValue skips the write. The direct cast below throws
            // InvalidCastException if ScadaImportTarget is not a ControlOverridesTarget.
            if (TransformRawValue(rawValue, signalID, out dstValue))
            {
                ((ControlOverridesTarget) ScadaImportTarget).SetTargetValue(TargetElementInfo, dstValue, startDateTime,
                                                                           endDateTime, ControlOverridesAttribute);
            }
        }

        protected DateTime ReferenceEndDateTime { get; private set; }

        protected ControlOverridesAttribute ControlOverridesAttribute { get; set; }

        protected bool UseQuestionableSignalValues { get; set; }

        /// <summary>
        /// A threshold of 0 keeps every sample that passes the quality check.
        /// </summary>
        private double MinimumRelativeChange { get; set; }
        #endregion
    }
}
