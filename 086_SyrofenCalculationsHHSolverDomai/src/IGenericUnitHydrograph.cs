/*
 * Element holding a unit hydrograph as a unitized point series, plus the time step used for
 * convolution.
 */
using System.Xml.Serialization;

using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IGenericUnitHydrograph : IHHElement
	{
		IUnitizedSeries<Point> GenericUnitHydrographTable
		{
			get;
		}

		double ConvolutionTimeStep
		{
			get;
		}
	}
}
