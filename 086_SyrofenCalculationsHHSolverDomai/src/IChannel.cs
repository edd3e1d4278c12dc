/*
 * Channel element with read-write invert, slope and Manning's n, a shape type and a rating-table
 * range; the cross-section, rise and height come from methods.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IChannel : IHHElement, Syrofen.Support.Support.IEditLabeled
	{
		Syrofen.Domain.StormSewer.ConduitShapeTypeEnum ChannelType { get; }
		IChannelRatingTableRange RatingTableRange { get; }
		
		double Invert
		{
			get;
			set;
		}
		double Slope
		{
			get;
			set;
		}
		double ManningsN
		{
			get;
			set;
		}

		IChannelCrossSection GetChannelCrossSection();
		double GetRise();
		double GetHeight(double invert);

	}
}
