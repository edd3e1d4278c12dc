/*
 * Adds a fixed start and end time to a wrapped data source.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Domain.Application
{
	public interface IHistoricalDataSource : IWrappedDataSource
	{
		DateTime StartDateTime { get; }
		DateTime EndDateTime { get; }
	}
}
