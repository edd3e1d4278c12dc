using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// Defines the elevations for rating table generation. The type selects a range with increment
	/// or spot elevations.
	/// </summary>
	public interface IChannelRatingTableRange
	{
		Syrofen.Domain.StormSewer.RatingTableTypeEnum RatingtableType
		{
			get;
			set;
		}

		double Minimum
		{
			get;
			set;
		}

		/// <summary>
		/// For example, Minimum 100, Increment 0.5 and Maximum 102 give five elevations.
		/// </summary>
		double Increment
		{
			get;
			set;
		}

		double Maximum
		{
			get;
			set;
		}

		double Tolerance
		{
			get;
			set;
		}

		double[] SpotElevations{get;}
	}
}
