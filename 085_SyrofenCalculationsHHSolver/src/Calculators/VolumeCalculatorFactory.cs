/*
 * Provides volume calculators at two levels. NewCalculator returns one VolumeCalculator regardless
 * of header, and NewVolumeCalculator builds a per-volume calculator chosen by the volume's
 * VolumeType, passing on the uid and volume. Six volume types are recognised.
 */
using Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Volumes;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Calculators
{
	///-----------------------------------------------------------------------------
	///
	/// <summary>Summary description for VolumeCalculatorFactory.</summary>
	///
	/// <remarks>
	///		<c>10/7/2005 3:44:37 PM</c>
	/// </remarks>
	///-----------------------------------------------------------------------------
	public class VolumeCalculatorFactory : CalculatorFactoryBase, IVolumeCalculatorFactory
	{
		public VolumeCalculatorFactory()
		{}

		#region Public override methods - CalculatorFactoryBase implementation ========

		public override IHHCalculator NewCalculator(IDataHeader header)
		{
			// Unlike NewVolumeCalculator, this path ignores its argument and never returns null.
			return new VolumeCalculator();
		}

		#endregion

		#region IVolumeCalculatorFactory implementation ================================

		public IVolumeSectionCalculator NewVolumeCalculator(object uid, IVolume volume)
		{
			// Stays null when VolumeType matches none of the six cases, because the switch has no
			// default; callers of NewVolumeCalculator must allow for a null result.
			IVolumeSectionCalculator calculator = null;
			
			// The choice depends on the volume object's own VolumeType, not on any data header's
			// FormType.
			switch (volume.VolumeType)
			{
				case VolumeType.ElevationArea :
					calculator = new ElevationAreaTableCalculator(uid, volume);
					break;
				case VolumeType.Pipe :
					calculator = new PipeVolumeCalculator(uid, volume);
					break;
				case VolumeType.Planimeter :
					calculator = new PlanimeterVolumeTableCalculator(uid, volume);
					break;
				case VolumeType.Trapezoid :
					calculator = new TrapezoidalVolumeCalculator(uid, volume);
					break;
				case VolumeType.ElevationVolume :
					calculator = new ElevationVolumeTableCalculator(uid, volume);
					break;
				case VolumeType.StorageChamber :
					calculator = new StorageChamberSystemCalculator(uid, volume);
					break;
			}
			return calculator;
		}

		#endregion
	} // End VolumeCalculatorFactory
}
