/*
 * Channel described by an elevation and flow table rather than by geometry. It reports no rise and
 * no cross section, and it hands table export to that collection.
 */
using System;
using System.Linq;

using H = Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels
{
	public class EQChannel : ChannelBase, IChannelEQ, ITxyTable
	{
		public EQChannel( int ownerId, int id )
			: base (DataType.FRMTBLFLOW, H.ConduitShapeTypeEnum.Circular, ownerId, id )
		{
			// Built once in the constructor with a private setter, so the casts in the ITxyTable
			// members always have an object to use.
			this.EQCollection = new ElevationFlowCollection();
		}

		public IElevationFlowCollection EQCollection
		{
			get;
			private set;
		}

		/// <summary>
		/// Rise = NaN
		/// </summary>
		/// <returns>NaN</returns>
		public override double GetRise()
		{
			return Double.NaN;
		}

		/// <summary>
		/// Channel cross section = null
		/// </summary>
		/// <returns>null</returns>
		public override IChannelCrossSection GetChannelCrossSection()
		{
			return null;
		}

		#region ITxyTable Members

		/// <summary>
		/// Writes this channel's table into Txy at index TblCount by forwarding every argument
		/// unchanged to the collection.
		/// </summary>
		public void ToArray( double[,,] Txy, int TblCount, double[] AddConst, double[] MinVal, double[] MaxVal )
		{
			((ITxyTable)EQCollection).ToArray( Txy, TblCount, AddConst, MinVal, MaxVal );
		}

		public int nRows
		{
			get
			{
				return ((ITxyTable)EQCollection).nRows;
			}
		}

		public int nCols
		{
			get
			{
				return ((ITxyTable)EQCollection).nCols;
			}
		}

		#endregion
	}
}
