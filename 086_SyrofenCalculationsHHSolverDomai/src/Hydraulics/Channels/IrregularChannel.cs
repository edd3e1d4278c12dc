using System.Collections.Generic;

using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels.CrossSections;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels
{
	/// <summary>
	/// Open channel defined by station-elevation points, with left and right overbank roughness.
	/// </summary>
	public class IrregularChannel : OpenChannelBase, IChannelIrregular
	{
		private IIrregularChannelCollection m_channel = null;
		private IList<IElevationRoughness> m_roughness = null;

		public IrregularChannel( int ownerId, int id )
			: base( DataType.FRMCHNIRREG, H.ConduitShapeTypeEnum.IrregularSection, ownerId, id )
		{
		}

		/// <summary>
		/// Gets the channel cross section.
		/// </summary>
		/// <returns>The channel cross section.</returns>
		public override IChannelCrossSection GetChannelCrossSection()
		{
			// Builds a new cross section on each call from the current points, so earlier results
			// do not see later edits.
			IChannelCrossSection channelCrossSection = new IrregularChannelCrossSection();
			channelCrossSection.GenerateCrossSection( this );
			return channelCrossSection;
		}

		/// <summary>
		/// LeftBankStation and RightBankStation split the section into the left overbank, main
		/// channel and right overbank.
		/// </summary>
		public double LeftBankStation
		{
			get;
			set;
		}

		public double RightBankStation
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the irregular channel collection.
		/// </summary>
		/// <value>The irregular channel collection.</value>
		public IIrregularChannelCollection IrregularChannelCollection
		{
			get
			{
				// Created on first access, so the property never returns null.
				if( m_channel == null )
				{
					m_channel = new IrregularChannelCollection();
				}

				return m_channel;
			}
		}

		/// <summary>
		/// Gets the type of the roughness.
		/// </summary>
		/// <value>The type of the roughness.</value>
		public H.CatalogConduitRoughnessTypeEnum RoughnessType
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the left overbank mannings n.
		/// </summary>
		/// <value>The left end mannings n.</value>
		public double LeftManningsN
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the right overbank mannings n.
		/// </summary>
		/// <value>The right end mannings n.</value>
		public double RightManningsN
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the roughness curve.
		/// </summary>
		/// <value>The roughness curve.</value>
		public IList<IElevationRoughness> ElevationRoughnessCurve
		{
			get
			{
				// Created on first access, so the property never returns null.
				if( m_roughness == null )
				{
					m_roughness = new List<IElevationRoughness>();
				}

				return m_roughness;
			}
		}
	}
}
