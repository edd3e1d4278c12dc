/*
 * Cloneable, taggable, readable and writable hydrograph element exposing a start time, an
 * increment, an end time and its time series.
 */
using System;
using System.Xml.Serialization;

using Syrofen.Domain;
using Syrofen.Support.Support;



namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IHydrograph : IHHElement, ITaggable, ICloneable<IHydrograph>, IWriteable, IReadable, ITxyTable
	{
		double StartTime
		{
			get;
		}

		double Increment
		{
			get;
		}

		double EndTime
		{
			get;
		}

		ITimeSeries Series
		{
			get;
		}
	}
}
