/*
 * Defines an output file section for a channel. The base is always given
 * OutputSectionType.Channels, and this class adds only the mChanType value, which is fixed at
 * construction.
 */
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels
{
	public class ChannelSectionDefinition : FileSectionDefinition, IChannelSectionDefinition
	{
		// ************************************************************************
		#region Autoproperties

		public int mChanType { get; private set; }

		#endregion

		// ************************************************************************
		#region Constructors

		public ChannelSectionDefinition(int mChanType, int modelingElementType, int elementTypeId, int ownerId, int id)
			: base(OutputSectionType.Channels, modelingElementType, elementTypeId, ownerId, id)
		{
			// The this qualifier is needed because the parameter has the same name as the
			// property.
			this.mChanType = mChanType;
		}

		#endregion
	}
}
