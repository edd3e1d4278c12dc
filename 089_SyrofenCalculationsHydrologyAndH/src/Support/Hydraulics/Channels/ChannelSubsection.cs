using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Hydraulics.Channels
{
	/// <summary>
	/// channel subsection data element.
	/// </summary>
	public class ChannelSubsection : IChannelSubsection
	{
		#region Constructor(s)
		/// <summary>
		/// Creates a new instance of the ChannelSubsection class.
		/// </summary>
		public ChannelSubsection(int id, string descr, double fromx, double thrux, double n)
		{
			// Stores the subsection span from FromX through ThruX as given; nothing checks that
			// FromX is below ThruX or that Descr is not null.
			ID = id;
			Descr = descr;
			FromX = fromx;
			ThruX = thrux;
			N = n;
		}
		#endregion

		/// <summary>
		/// Gets the ID of the channel subsection.
		/// </summary>
		public int ID { get; private set; }

		/// <summary>
		/// Gets the description of the channel subsection.
		/// </summary>
		public string Descr { get; private set; }

		/// <summary>
		/// Gets the starting X of the channel subsection.
		/// </summary>
		public double FromX { get; private set; }

		/// <summary>
		/// Gets the ending X of the channel subsection.
		/// </summary>
		public double ThruX { get; private set; }

		/// <summary>
		/// Gets the channel n.
		/// </summary>
		public double N { get; private set; }
	}
}
