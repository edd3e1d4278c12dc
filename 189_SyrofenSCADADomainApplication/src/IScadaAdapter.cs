using System;
using System.Collections.Generic;
using Syrofen.Support.User;

namespace Syrofen.SCADA.Domain.Application
{
	/// <summary>
	/// Opens SCADA data sources and reads signal values by time, either raw or converted to a value
	/// type.
	/// </summary>
	public interface IScadaAdapter : IDisposable
	{
		/// <summary>
		/// Gets or creates and opens the datasource from datasourceID
		/// Use this method for obtaining datasources to set up reading signal values. If IDataSource was 
		/// already obtained through this method no IOPen method will be called on the datasource.
		/// Only this method should be used for creating and opening IDataSources from an
		/// IScadaAdapter.
		/// </summary>
		IWrappedDataSource GetOrCreateAndOpenScadaDataSource( int dataSourceId, IMessageHandler messageHandler );

		/// <summary>
		/// Gets the signal value and quality at datetime
		/// </summary>
		SignalValueQuality GetSignalValueQuality(int signalId, DateTime referenceDateTime);
		/// <summary>
		/// Returns one result for each requested time, in the given order.
		/// </summary>
		SignalValueQuality[] GetSignalValueQualities(int signalId, DateTime[] orderedDateTimes);
		/// <summary>
		/// Returns one result for each signal ID at the same reference time.
		/// </summary>
		SignalValueQuality[] GetSignalValueQualities(int[] signalIds, DateTime referenceDateTime);
		bool IsQuestionableAvailable(int signalId);

		/// <summary>
		/// Gets the signal value at datetime
		/// </summary>
		double GetSignalValue(int signalId, DateTime referenceDateTime);

		/// <summary>
		/// Gets the signal value (as raw double, an enumerated value, such as a status, should be provided as int casted to a double)
		/// at datetime, transformed to the specified scadaValueType using any defined rules
		/// </summary>
		double GetSignalValue(int signalId, ScadaValueType scadaValueType, DateTime referenceDateTime);

		double[] GetSignalValues( int signalId, DateTime[] orderedDateTimes );
		/// <summary>
		/// The value types line up index by index with the signal IDs.
		/// </summary>
		double[] GetSignalValues( int[] signalIds, ScadaValueType[] scadaValueTypes, DateTime referenceDateTime );

		/// <summary>
		/// Returns the values recorded in the range rather than values sampled at given times.
		/// </summary>
		IEnumerable<ISignalValue> GetSignalValues( int signalId, DateTime startDateTime, DateTime endDateTime );

		/// <summary>
		/// Closes the specified datasource, but does not dispose of the datasource.
		/// </summary>
		void CloseScadaDataSource( int dataSourceId );

		/// <summary>
		/// Closes all open datasources is a specified ScadaAdapter without disposing of the datasource
		/// </summary>
		void CloseScadaDataSources();
	}
}
