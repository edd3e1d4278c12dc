/*
 * Standpipe riser whose only field beyond the shared riser settings is its diameter. It fixes the
 * standpipe riser type and form type through the base constructor.
 */
using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures
{
	public class StandPipeRiserStructure : RiserStructureBase, IStructureRiserStandPipe
	{
		public StandPipeRiserStructure( int ownerId, int id, int counter )
			: base( DataType.FRMOTSTAND, ownerId, id, counter, H.RiserType.StandPipe )
		{
		}

		/// <summary>
		/// Gets or sets the diameter.
		/// </summary>
		/// <value>The diameter.</value>
		public double Diameter
		{
			get;
			set;
		}
	}
}
