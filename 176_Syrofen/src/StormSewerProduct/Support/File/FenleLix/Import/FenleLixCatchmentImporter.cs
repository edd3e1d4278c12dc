/*
 * Imports a catchment element. SetElementData copies its area, time of concentration, runoff
 * coefficient and outflow node ID into the hydrologic alternative. GetElementGeometryData draws it
 * as a small closed pentagon centred on the outflow node's position in feet, so the outflow node
 * must be present.
 */
using System;

using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using Msd = Syrofen.FenleLix.Domain.Bentley2;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Import
{
	public class FenleLixCatchmentImporter : FenleLixDomainElementImporter<Msd.FenleLixCatchment>
	{
		public FenleLixCatchmentImporter(IDomainDataSet dataSet, IProgressIndicator progressIndicator, FenleLixImportValidationManager validatorManager)
			: base(dataSet, progressIndicator, validatorManager)
		{
		}

		protected override DomainElementType DomType
		{
			get { return DomainElementType.CatchmentElementManager; }
		}

		protected override void SetElementData()
		{
			// The unit index passed with area and Tc gives SetValue their source units, hectares
			// and minutes.
			SetValue("RunoffMethodType", AlternativeType.HydrologicAlternative, 1005);
			SetValue("Hydrologic_UseScaledArea", AlternativeType.HydrologicAlternative, false);
			SetValue("Hydrologic_Area", AlternativeType.HydrologicAlternative, UnitConversionManager.UnitIndex.Hectares, CurrentElement.Area);
			SetValue("Hydrologic_TimeOfConcentration", AlternativeType.HydrologicAlternative, UnitConversionManager.UnitIndex.Minutes, CurrentElement.Tc);
            SetValue("Hydrologic_Cv", AlternativeType.HydrologicAlternative, CurrentElement.Cv);
            // The same Cv value also fills the rational C coefficient, so both fields hold one
            // number after import.
            SetValue("RationalMethodType_RationalCCoefficient", AlternativeType.HydrologicAlternative, CurrentElement.Cv);
			SetValue("Hydrologic_OutflowNode", AlternativeType.HydrologicAlternative, CurrentElement.OutflowNode.ID);
		}
        protected override object GetElementGeometryData()
        {
            GeometryPoint loadPt = CurrentElement.OutflowNode.GetGeometryPointInUnit(Unit.Feet);

            GeometryPoint[] points = new GeometryPoint[6];

            // The constants are 2π/5, π/5 and 4π/5 radians (72°, 36°, 144°), so these factors are
            // cosines and sines of a regular pentagon's vertex angles: cos 72° ≈ 0.309, sin 72° ≈
            // 0.951, cos 36° ≈ 0.809 (equal to −cos 144°), sin 144° ≈ 0.588.
            double widthFactorLeft = Math.Cos(1.2566370614359172);
            double widthFactorLeftUp = Math.Cos(0.6283185307179586);
            double widthFactorRight = Math.Cos(0);
            double widthFactorRightUp = Math.Sin(1.2566370614359172);
            double widthFactorRightLong = Math.Sin(2.5132741228718345);
            double widthFactorUp = Math.Sin(0);
            double eccentricity = 5;

            // Vertices run clockwise at 0°, −72°, −144°, 144° and 72° on a 5-foot radius; for
            // example, points[1] is (X + 1.545, Y − 4.755).
            points[0] = new GeometryPoint(eccentricity * widthFactorRight + loadPt.X, eccentricity * widthFactorUp + loadPt.Y);

            points[1] = new GeometryPoint(eccentricity * widthFactorLeft + loadPt.X, eccentricity * widthFactorRightUp * -1 + loadPt.Y);

            points[2] = new GeometryPoint(eccentricity * widthFactorLeftUp * -1 + loadPt.X, eccentricity * widthFactorRightLong * -1 + loadPt.Y);

            points[3] = new GeometryPoint(eccentricity * widthFactorLeftUp * -1 + loadPt.X, eccentricity * widthFactorRightLong + loadPt.Y);

            points[4] = new GeometryPoint(eccentricity * widthFactorLeft + loadPt.X, eccentricity * widthFactorRightUp + loadPt.Y);

            // Repeating the first vertex closes the ring, giving six points for five sides.
            points[5] = new GeometryPoint(points[0].X, points[0].Y);

            return ArrayLibrary.CreateJaggedPolygonRingArrayForManagedCPP(points);
        }
	}
}
