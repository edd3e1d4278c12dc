using System;
using Syrofen.Domain;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Domain.Application;

namespace Syrofen.Calculations.Scada.ScadaReader
{
    /// <summary>
    /// Interface for reading Scada data
    /// </summary>
    public interface IScadaDataReader : IDisposable, Syrofen.Support.Support.IConnection
    {
        /// <summary>
        /// ScadaAdapter
        /// </summary>
        IScadaAdapter ScadaAdapter { get; }

        ///<summary>
        /// Read the latest signal value for the given signal id.
        /// </summary>
        ///<param name="signalId">Signal Id for which to get the value</param>
        ///<returns>Signal Value</returns>
        double ReadSignalValue(int signalId);
        
        /// <summary>
        /// Reads signal value for the given signal Id at give pointInTime
        /// </summary>
        /// <param name="signalId">Signal Id for which to get the signal value.</param>
        /// <param name="pointInTime">Point In Time at which to Signal value to be read</param>
        /// <returns>Signal Value</returns>
        double ReadSignalValue(int signalId, DateTime pointInTime);

        /// <summary>
        /// Reads signal values for the given signal id for all the given
        /// points in time
        /// </summary>
        /// <param name="signalId">Signal id for which to get the signal value</param>
        /// <param name="pointsInTime">Array of DateTime values for the points in time.</param>
        /// <returns>SignalValue array for the given points in time</returns>
        double[] ReadSignalValues(int signalId, DateTime[] pointsInTime);

        /// <summary>
        /// Returns signal values for the given signal Ids
        /// </summary>
        /// <param name="signalIds">Signal Ids for which to get the signal value</param>
        /// <param name="scadaValueType">Type of value like instantaneous etc</param>
        /// <param name="pointInTime">Point in time at which signal to be read</param>
        /// <returns>SignalValue array for the given points in time</returns>
        double[] ReadSignalValues(int[] signalIds, ScadaValueType[] scadaValueType, DateTime pointInTime);

        /// <summary>
        /// Reads signal value for the given signal Id at give pointInTime
        /// </summary>
        /// <param name="signalId">Signal Id for which to get the signal value.</param>
        /// <param name="scadaValueType">Type of value like instantaneous etc</param>
        /// <param name="pointInTime">Point In Time at which to Signal value to be read</param>
        /// <returns>Signal Value</returns>
        double ReadSignalValue(int signalId, ScadaValueType scadaValueType, DateTime pointInTime);
        
        /// <summary>
        /// Reads signal value quality for the given signal Id at give pointInTime
        /// </summary>
        /// <param name="signalId">Signal Id for which to get the signal value quality.</param>
        /// <param name="pointInTime">Point In Time at which to Signal value quality to be read</param>
        /// <returns>Signal Value Quality</returns>
        int ReadSignalValueQuality(int signalId, DateTime pointInTime);
        
        /// <summary>
        /// Reads signal value qualities for the given signal id for all the given
        /// points in time
        /// </summary>
        /// <param name="signalId">Signal id for which to get the signal value qualities</param>
        /// <param name="pointsInTime">Array of DateTime values for the points in time.</param>
        /// <returns>Signal value quality enum array for the given points in time</returns>
        int[] ReadSignalValueQualities(int signalId, DateTime[] pointsInTime);

        /// <summary>
        /// Returns signal value qualities for the given signal Ids
        /// </summary>
        /// <param name="signalIds">Signal Ids for which to get the signal value quality</param>
        /// <param name="pointInTime">Point in time at which signal quality to be read</param>
        /// <returns>Signal value Quality array for the given points in time</returns>
        int[] ReadSignalValueQualities(int[] signalIds, DateTime pointInTime);

        /// <summary>
        /// Reads Alarm status for the given signal id at give pointInTime
        /// </summary>
        /// <param name="signalId">Signal id for which to get the alarm status.</param>
        /// <param name="pointInTime">Point In Time at which to Alarm status to be read</param>
        /// <returns>Alarm Status</returns>
        string ReadAlarmStatus(int signalId, DateTime pointInTime);

        /// <summary>
        /// Reads Alarm status for the given signal id for all the given
        /// points in time
        /// </summary>
        /// <param name="signalId">signal id for which to get the signal value</param>
        /// <param name="pointsInTime">Array of DateTime values for the points in time.</param>
        /// <returns>Alarm status array for the given points in time</returns>
        string[] ReadAlarmStatuses(int signalId, DateTime[] pointsInTime);
    }

    /// <summary>
    /// Class for reading Scada Data
    /// </summary>
    public class ScadaDataReader : IScadaDataReader
    {
        /// <summary>
        /// Set only by Dispose(bool), so repeated Dispose calls do not dispose the adapter twice.
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aDomainDatatSet">DomainDataSet</param>
        public ScadaDataReader(IDomainDataSet aDomainDatatSet)
        {
            // Every read below goes through this one adapter. It is only replaced, by null, when
            // the reader is disposed.
            ScadaAdapter = new ScadaAdapter(aDomainDatatSet);
        }

        /// <summary>
        /// ScadaAdapter
        /// </summary>
        public IScadaAdapter ScadaAdapter { get; private set; }

        /// <summary>
        /// dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime that no finalizer run is needed for this object once the adapter
            // has been released here.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Closes connection
        /// </summary>
        public void CloseConnection()
        {
            // Only closes the adapter's data sources. The adapter stays assigned, and only Dispose
            // clears it.
            ScadaAdapter.CloseScadaDataSources();
        }

        /// <summary>
        /// Reads signal value for the given signal Id at the current time
        /// </summary>
        /// <param name="signalId">Signal Id for which to get the signal value.</param>
        /// <returns>Signal Value</returns>
        public double ReadSignalValue(int signalId)
        {
            // DateTime.Now is local clock time at the moment of the call, so two calls a second
            // apart may return different values for the same signal.
            return ScadaAdapter.GetSignalValue(signalId, DateTime.Now);
        }

        /// <summary>
        /// Reads signal value for the given signal Id at give pointInTime
        /// </summary>
        /// <param name="signalId">Signal Id for which to get the signal value.</param>
        /// <param name="pointInTime">Point In Time at which to Signal value to be read</param>
        /// <returns>Signal Value</returns>
        public double ReadSignalValue(int signalId, DateTime pointInTime)
        {
            return ScadaAdapter.GetSignalValue(signalId, pointInTime);
        }

        /// <summary>
        /// Reads signal value for the given signal Id at give pointInTime
        /// </summary>
        /// <param name="signalId">Signal Id for which to get the signal value.</param>
        /// <param name="scadaValueType">Type of value like instantaneous etc</param>
        /// <param name="pointInTime">Point in time at which signal to be read</param>
        /// <returns>Signal Value</returns>
        public double ReadSignalValue(int signalId, ScadaValueType scadaValueType, DateTime pointInTime)
        {
            return ScadaAdapter.GetSignalValue(signalId, scadaValueType, pointInTime);
        }
        
        /// <summary>
        /// Reads signal values for the given signal id for all the given
        /// points in time
        /// </summary>
        /// <param name="signalId">Signal id for which to get the signal value</param>
        /// <param name="pointsInTime">Array of DateTime values for the points in time.</param>
        /// <returns>SignalValue array for the given points in time</returns>
        public double[] ReadSignalValues(int signalId, DateTime[] pointsInTime)
        {
            return ScadaAdapter.GetSignalValues(signalId, pointsInTime);
        }

        /// <summary>
        /// Returns signal values for the given signal Ids
        /// </summary>
        /// <param name="signalIds">Signal Ids for which to get the signal value</param>
        /// <param name="scadaValueTypes">Type of value</param>
        /// <param name="pointInTime">Point in time at which signal to be read</param>
        /// <returns>SignalValue array for the given points in time</returns>
        public double[] ReadSignalValues(int[] signalIds, ScadaValueType[] scadaValueTypes, DateTime pointInTime)
        {
            // Passed straight to the adapter. How the signal ids and value types are paired, and
            // which lengths are accepted, is left to the adapter.
            return ScadaAdapter.GetSignalValues(signalIds, scadaValueTypes, pointInTime);
        }

        /// <summary>
        /// Gets the signal value quality for a signal at particular time
        /// </summary>
        /// <param name="signalId">signal id for a signal</param>
        /// <param name="pointInTime">the point in time for which you want to get the quality for the signal</param>
        /// <returns>signal value quality as an <see cref="int"/></returns>
        public int ReadSignalValueQuality(int signalId, DateTime pointInTime)
        {
            // The enum is cast to its underlying integer, so callers get the same numbers that
            // SignalValueQuality defines.
            return (int)ScadaAdapter.GetSignalValueQuality(signalId, pointInTime);
        }
        
        /// <summary>
        /// Reads signal value qualities for the given signal id for all the given
        /// points in time
        /// </summary>
        /// <param name="signalId">Signal id for which to get the signal value qualities</param>
        /// <param name="pointsInTime">Array of DateTime values for the points in time.</param>
        /// <returns>Signal value quality enum array for the given points in time</returns>
        public int[] ReadSignalValueQualities(int signalId, DateTime[] pointsInTime)
        {
            // The result keeps the adapter's order and length, one quality per requested point in
            // time.
            SignalValueQuality[] signalvaluequalities = ScadaAdapter.GetSignalValueQualities(signalId, pointsInTime);

            // An empty adapter result yields an empty array. A null result throws here on Length.
            int signalCount = signalvaluequalities.Length;
            int[] signalvalueintegerquality = new int[signalvaluequalities.Length];
            for (int i = 0; i < signalCount; i++)
            {
                // For example, a quality whose enum value is 2 arrives in the result as the
                // integer 2 at the same index.
                signalvalueintegerquality[i] = (int)signalvaluequalities[i];
            }

            return signalvalueintegerquality;
        }

        /// <summary>
        /// Returns signal value qualities for the given signal Ids
        /// </summary>
        /// <param name="signalIds">Signal Ids for which to get the signal value quality</param>
        /// <param name="pointInTime">Point in time at which signal quality to be read</param>
        /// <returns>Signal value Quality array for the given points in time</returns>
        public int[] ReadSignalValueQualities(int[] signalIds, DateTime pointInTime)
        {
            // The result keeps the adapter's order and length, one quality per requested signal
            // id.
            SignalValueQuality[] signalvaluequalities = ScadaAdapter.GetSignalValueQualities(signalIds, pointInTime);

            // An empty adapter result yields an empty array. A null result throws here on Length.
            int signalCount = signalvaluequalities.Length;
            int[] signalvalueintegerquality = new int[signalvaluequalities.Length];
            for (int i = 0; i < signalCount; i++)
            {
                signalvalueintegerquality[i] = (int)signalvaluequalities[i];
            }

            return signalvalueintegerquality;
        }

        /// <summary>
        /// Reads Alarm status for the given signal id at give pointInTime
        /// </summary>
        /// <param name="signalId">Signal id for which to get the alarm status.</param>
        /// <param name="pointInTime">Point In Time at which to Alarm status to be read</param>
        /// <returns>Alarm Status</returns>
        public string ReadAlarmStatus(int signalId, DateTime pointInTime)
        {
            return "ToDo: AlertMsgReader";
        }

        /// <summary>
        /// Reads Alarm status for the given signal id for all the given
        /// points in time
        /// </summary>
        /// <param name="signalId">signal id for which to get the signal value</param>
        /// <param name="pointsInTime">Array of DateTime values for the points in time.</param>
        /// <returns>Alarm status array for the given points in time</returns>
        public string[] ReadAlarmStatuses(int signalId, DateTime[] pointsInTime)
        {
            int pointCount = pointsInTime.Length;
            string[] alarmStatuses = new string[pointCount];

            for (int i = 0; i < pointCount; i++)
            {
                alarmStatuses[i] = "ToDo";
            }

            return alarmStatuses;
        }

        /// <summary>
        /// Releases the adapter at most once: a second call returns at the flag check. Both values
        /// of disposing take the same path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

            if (m_disposed)
            {
                return;
            }

            if (ScadaAdapter != null)
            {
                ScadaAdapter.Dispose();
            }
            // After disposal every read method dereferences a null adapter and throws
            // NullReferenceException rather than reading from a released adapter.
            ScadaAdapter = null;

            // Set last, so if the adapter's Dispose throws, the flag stays false and a later
            // Dispose call tries again.
            m_disposed = true;
        }
    }
}
