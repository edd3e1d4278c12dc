/*
 * Weir whose crest profile is an irregular-channel collection. Apart from the YMin setting, its
 * table export and its row and column counts come straight from that collection.
 */
using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	public class IrregularWeirStructure : WeirStructureBase, IStructureWeirIrregular, ITxyTable
	{
		public IrregularWeirStructure( int ownerId, int id, int counter )
			: base( DataType.FRMOTWRXY, ownerId, id, counter, H.WeirType.Irregular )
		{
			// Created once with a private setter, so the ITxyTable members can call it directly.
			this.IrregularWeir = new IrregularChannelCollection();
		}

		public IIrregularChannelCollection IrregularWeir
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the bottom-of-section elevation at which FlowMaster should begin the level 
		/// pool routing calculations
		/// </summary>
		public double YMin
		{
			get;
			set;
		}

		#region ITxyTable Members

		/// <summary>
		/// No cast is needed here, because the collection's declared interface itself exposes
		/// ToArray, nRows and nCols.
		/// </summary>
		public void ToArray( double[,,] Txy, int TblCount, double[] AddConst, double[] MinVal, double[] MaxVal )
		{
			IrregularWeir.ToArray( Txy, TblCount, AddConst, MinVal, MaxVal );
		}

		public int nRows
		{
			get
			{
				return IrregularWeir.nRows;
			}
		}

		public int nCols
		{
			get
			{
				return IrregularWeir.nCols;
			}
		}

		#endregion
	}
}
