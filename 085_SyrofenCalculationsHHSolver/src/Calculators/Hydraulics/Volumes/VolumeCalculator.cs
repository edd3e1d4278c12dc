/*
 * Builds the volume output for one volume element. It gets a section calculator from the volume
 * factory, adds report headers for the form, and loads and solves the calculation data. When the
 * voids type is 1 it scales the stored volumes by the pond voids and registers the pond volume. It
 * finishes by adding the elevation-versus-volume curve to the calculation table.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output;
using Syrofen.Calculations.HHSolver.Output.Hydraulics.Volumes;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Volumes
{
	public class VolumeCalculator : HHCalculatorBase
	{
		#region Public methods

		public VolumeCalculator()
			: base()
		{
		}

		public override IHHOutputElement Calculate(object uid, IDataHeader dataHeader,
														IHHElement element, params object[] args)
		{
			IVolumeCalculatorFactory calculatorFactory = CalculatorFactory.NewCalculatorFactory(CalculationType.Volume)
																as IVolumeCalculatorFactory;

			IVolumeSectionCalculator sectionCalc
					= calculatorFactory.NewVolumeCalculator(uid, element as IVolume);

			Engine.Current.PrintHead = dataHeader.Clone();
			Engine.Current.AddReportSection(Engine.Current.PrintHead);

			// Table and chamber forms get only the first report section; every other form type
			// gets a second section marked as an equation form.
			if ( dataHeader.FormType != DataType.FRMVOLTBL && dataHeader.FormType != DataType.FRMVOLCHAMBER )
			{
				Engine.Current.PrintHead.SetFormType( DataType.FRMVOLEQU );
				Engine.Current.AddReportSection(Engine.Current.PrintHead);
			}

			CalcDataType calcData = CalcDataType.New();

			sectionCalc.Load(calcData);
			sectionCalc.Solve(calcData);

			// Holds the same object that sectionCalc.Output returns, so changes made through
			// result reach the returned output.
			VolumeOutput result = sectionCalc.Output as VolumeOutput;

			switch ( calcData.PondVoidsType )
			{
				// Only type 1 is handled; any other PondVoidsType leaves the volumes unscaled and
				// adds no voids report section.
				case 1:
					// Adjust the volumes to reflect the pond voids and store the original volume.
					AdjustVolumeForVoids(calcData, result);

					Engine.Current.PrintHead = dataHeader.Clone();
					Engine.Current.PrintHead.SetFormType(DataType.FRMVOLVOIDS);
					Engine.Current.AddReportSection(Engine.Current.PrintHead);

					// A pond volume is registered only when voids are below 100 percent, so a
					// value of exactly 100 adds nothing.
					if (calcData.PondVoids < 100.0)
						Engine.Current.Network.AddPondVolume(calcData.FormPondVolume, calcData.PondVoids);
					break;
			}

			// add the calcDataType object which have the elevation vs volume data
			Engine.Current.CalcTableData.AddVOLCurveToCalcTable(calcData.nElevTable, result.ElevTable, calcData);
		
			return sectionCalc.Output;
		}

		/// <summary>
		/// With fixed voids, a row VolumeSum of 200 and PondVoids of 40 becomes 80 with VoidSpace
		/// 0.4. With variable voids, each row's own VoidSpace fraction is used instead.
		/// </summary>
		private void AdjustVolumeForVoids(CalcDataType vol, VolumeOutput output)
		{
			// Tables are 1-based, so index 0 is never filled, and the two extra slots past
			// nElevTable stay zero.
			double[] originalVolumes = new double[vol.nElevTable + 2 + 1];

			for ( int i = 1; i <= vol.nElevTable; i++ )
			{
				originalVolumes[i] = output.ElevTable[i].VolumeSum;
				if (!vol.VariablePondVoids)
				{
					output.ElevTable[i].VolumeSum = output.ElevTable[i].VolumeSum * (vol.PondVoids / 100.0);
					output.ElevTable[i].VoidSpace = vol.PondVoids / 100.0;
				}
				else
				{
					output.ElevTable[i].VolumeSum = output.ElevTable[i].VolumeSum * output.ElevTable[i].VoidSpace;
				}
			}

			output.SetOriginalVolume(originalVolumes);
		}

		#endregion
	}
}
