/*
 * Abstract storage volume holding void-space and infiltration settings. Each subclass must report
 * its void-space type, and the volume type is fixed at construction.
 */
using Syrofen.Support.Support;
using H = Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.Volumes
{
	public abstract class VolumeBase : HHElementBase, IVolume, IPondInfiltration
	{
		public VolumeBase( DataType fType, H.VolumeType volumeType, int ownerId, int id )
			: base( fType, ownerId, id )
		{
			this.VolumeType = volumeType;
			// Variable void space starts off, while UseVoidSpace and VoidSpace keep their language
			// defaults of false and zero until they are set.
			this.IsVariableVoidSpace = false;
		}

		public H.VolumeType VolumeType
		{
			get;
			private set;
		}

		public abstract VoidSpaceType VoidSpaceType
		{
			get;
		}

		public bool UseVoidSpace
		{
			get;
			set;
		}

		public double VoidSpace
		{
			get;
			set;
		}

		public bool IsVariableVoidSpace
		{
			get;
			set;
		}

		public H.InfiltrationMethodEnum InfiltrationMethod
		{
			get;
			set;
		}

		public double ConstantInfiltration
		{
			get;
			set;
		}

		public double AverageInfiltration
		{
			get;
			set;
		}

		public double InfiltrationRate
		{
			get;
			set;
		}

		public double KExponent
		{
			get;
			set;
		}
	}
}
