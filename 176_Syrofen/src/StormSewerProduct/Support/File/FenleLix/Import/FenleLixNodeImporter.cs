/*
 * Base importer for node elements. For the current element it computes the invert, stores the
 * invert and cover level as physical elevations in metres, and supplies the geometry point in
 * feet.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Import
{
	public abstract class FenleLixNodeImporter<T>
		: FenleLixDomainElementImporter<T>
		where T : FenleLixNode
	{
		#region constructors

		public FenleLixNodeImporter(IDomainDataSet dataSet,
			IProgressIndicator progressIndicator, FenleLixImportValidationManager validatorManager)
			: base( dataSet, progressIndicator, validatorManager ) { }

		#endregion

		protected override void SetElementData()
		{
			// Computed first, so that Invert is set before it is read below.
			CurrentElement.ComputeInvert();

			// Both elevations are written to the physical alternative in metres, so the stored
			// value is converted from that unit.
			SetValue( "Physical_InvertElevation", AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Meters, CurrentElement.Invert );
			SetValue( "Physical_GroundElevation", AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Meters, CurrentElement.CoverLevel );
		}

		protected override object GetElementGeometryData()
		{
			// The geometry is given in feet, unlike the elevations, which are in metres.
			return CurrentElement.GetGeometryPointInUnit(Unit.Feet);
		}
	}
}
