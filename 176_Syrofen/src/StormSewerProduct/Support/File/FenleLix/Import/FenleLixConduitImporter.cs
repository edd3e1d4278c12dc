/*
 * Imports a conduit element. SetElementData first writes its start and stop node IDs to the
 * topology alternative, then its length, roughness, inverts, label and cross-section to the
 * physical alternative. GetElementGeometryData returns a two-point line between those nodes in
 * feet. The cross-section branches on section type: circular sets only a diameter, catalog
 * sections set a shape code with their dimensions, and irregular sections fill a per-element
 * collection row by row before writing it back. Both nodes must be present, since connectivity and
 * geometry dereference them.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using Msd = Syrofen.FenleLix.Domain.Bentley2;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Import
{
    public class FenleLixConduitImporter : FenleLixDomainElementImporter<Msd.FenleLixConduit>
    {
        public FenleLixConduitImporter(IDomainDataSet dataSet, IProgressIndicator progressIndicator, FenleLixImportValidationManager validationManager)
            : base(dataSet, progressIndicator, validationManager)
		{
		}

        protected override DomainElementType DomType { get { return DomainElementType.ConduitElementManager; } }

        protected override void SetElementData()
        {
            SetConnectivity();
            SetPhysicalData();
        }
        private void SetConnectivity()
        {
            // Connectivity is written to the topology alternative, while the physical properties go
            // to the physical alternative.
            SetValue("HMITopologyStartNodeID", AlternativeType.HMIDataSetTopologyAlternative, CurrentElement.StartNode.ID);
            SetValue("HMITopologyStopNodeID", AlternativeType.HMIDataSetTopologyAlternative, CurrentElement.StopNode.ID);
        }

        protected override object GetElementGeometryData()
        {
            // The line runs from start to stop, the same node order that SetConnectivity writes.
            return new[] { CurrentElement.StartNode.GetGeometryPointInUnit(Unit.Feet), CurrentElement.StopNode.GetGeometryPointInUnit(Unit.Feet) };
        }

        private void SetPhysicalData()
        {
            SetValue("Physical_IsUserDefinedLength", AlternativeType.PhysicalAlternative, true);
            // Length and inverts are passed in metres and the Darcy-Weisbach e in millimetres,
            // each with its unit index, so SetValue knows the source unit.
            SetValue("Physical_UserDefinedLength", AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Meters, CurrentElement.Length);
            SetValue("Physical_ManningsN", AlternativeType.PhysicalAlternative, CurrentElement.ManningsRoughness);
            SetValue("Physical_DarcyWeisbachE", AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Millimeters, CurrentElement.DarcyE);
            // Shape data is written between roughness and inverts; if the section type matches no
            // case in SetShapeData, no shape fields are written.
            SetShapeData();
            SetValue("Physical_SetInvertToUpstream", AlternativeType.PhysicalAlternative, false);
            SetValue("Physical_UpstreamInvert", AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Meters, CurrentElement.UpstreamInvert);
            SetValue("Physical_DownstreamInvert", AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Meters, CurrentElement.DownstramInvert);
            SetValue("Physical_SetInvertToDownstream", AlternativeType.PhysicalAlternative, false);
            // The local-label flag is switched on together with writing the element's label as the
            // conduit shape label.
            SetValue("Physical_UseLocalConduitShapeLabel", AlternativeType.PhysicalAlternative, true);
            SetValue("Physical_ConduitShapeLabel", AlternativeType.PhysicalAlternative, CurrentElement.Label);
        }

        private void SetShapeData()
        {
            switch (CurrentElement.SectionType)
            {
                // Circular sections write only a diameter, in millimetres, and set no ConduitShape
                // code here.
                case Msd.FenleLixConduitSectionType.CircularSection:
                    SetValue("ConduitDiameter", AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Millimeters, CurrentElement.Diameter);
                    break;
                case Msd.FenleLixConduitSectionType.DefaultSection:
                    SetDefaultSectionData();
                    break;
                case Msd.FenleLixConduitSectionType.UserDefinedSection:
                    SetIrregularSectionData();
                    break;
            }
        }

        private void SetIrregularSectionData()
        {
            // With no irregular section, the method returns and the conduit gets no shape fields.
            if (CurrentElement.IrregularSection == null)
            {
                return;
            }

            switch (CurrentElement.IrregularSection.SectionType)
            {
                case Msd.FenleLixIrregularSectionType.Open:
                    MapOpenSection();
                    break;
                case Msd.FenleLixIrregularSectionType.Closed:
                    MapClosedSection();
                    break;
            }
        }

        private void SetDefaultSectionData()
        {
            Msd.FenleLixStandardCatalogSection section = CurrentElement.PreDefinedSection;

            // Each catalog shape writes its own ConduitShape code and dimensions, and units differ
            // by case: egg and trapezoid values are read in metres, rectangle and multi-barrel
            // values in millimetres. A shape without a case writes nothing.
            switch (section.Shape)
            {
                case Msd.FenleLixStandardCatalogSection.ShapeType.EggShape:
                    SetValue("ConduitShape", AlternativeType.PhysicalAlternative, 7);
                    SetValue("ConduitRise", AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Meters, section.Rise);
                    break;
                case Msd.FenleLixStandardCatalogSection.ShapeType.MultiBarrelCircular:
                    SetValue("ConduitShape", AlternativeType.PhysicalAlternative, 2);
                    // Multi-barrel sections reuse Rise as the barrel diameter, with BarrelCount as
                    // the number of barrels.
                    SetValue("ConduitDiameter", AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Millimeters, section.Rise);
                    SetValue("Physical_NumberOfBarrels", AlternativeType.PhysicalAlternative, section.BarrelCount);
                    break;
                case Msd.FenleLixStandardCatalogSection.ShapeType.Rectangle:
                    SetValue("ConduitShape", AlternativeType.PhysicalAlternative, 3);
                    SetValue("ConduitRise", AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Millimeters, section.Rise);
                    SetValue("ConduitSpan", AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Millimeters, section.Span);
                    break;
                case Msd.FenleLixStandardCatalogSection.ShapeType.Trapezoid:
                    SetValue("ConduitShape", AlternativeType.PhysicalAlternative, 1);
                    SetValue("ConduitRise", AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Meters, section.Rise);
                    // Span becomes the base width, and the single HV value is written unitless to
                    // both side slopes, so the trapezoid is symmetric.
                    SetValue("TrapezoidalChannelType_BaseWidth", AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Meters, section.Span);
                    SetValue("TrapezoidalChannelType_LeftSideSlope", AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.None, section.HV);
                    SetValue("TrapezoidalChannelType_RightSideSlope", AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.None, section.HV);
                    break;
            }
        }

        private void MapOpenSection()
        {
            SetValue("ConduitShape", AlternativeType.PhysicalAlternative, 0);
			// The collection is fetched for the current element ID, filled, and then written back
			// with SetValue; each Add returns the row index that the station and elevation are
			// written at.
			ICollectionFieldListManager list = (ICollectionFieldListManager) this.GetDomainElementField("IrregularChannelCollection", AlternativeType.PhysicalAlternative).GetValue(this.CurrentElement.ID);
			IUnitizedField stationField = (IUnitizedField) list.Field("IrregularChannelCollection_Station");
			IUnitizedField elevationField = (IUnitizedField) list.Field("IrregularChannelCollection_Elevation");

            // Working units are set before any rows are written, so station and elevation are read
            // as metres.
            stationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            elevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;

            // Each channel point becomes one row: X is the station and Y the elevation, both in
            // metres.
            foreach (GeometryPoint point in CurrentElement.IrregularSection.GetChannelPoints())
            {
                int index = list.Add();

                ((IEditField)stationField).SetValue(index, point.X);
                ((IEditField)elevationField).SetValue(index, point.Y);
            }

            SetValue("IrregularChannelCollection", AlternativeType.PhysicalAlternative, list);
        }

        private void MapClosedSection()
        {
            // The converter combines the channel points and the cover points into a single
            // depth-width curve, returned as points.
            var converter = new Data.PointsToDepthWidthConverter();

            var points = converter.GetDepthWidthCurveFromStationElevations(
                CurrentElement.IrregularSection.GetChannelPoints(),
                CurrentElement.IrregularSection.GetCoverPoints());

            SetValue("ConduitShape", AlternativeType.PhysicalAlternative, 22);

            ICollectionFieldListManager gfl = (ICollectionFieldListManager)
                this.GetDomainElementField("ElevationWidthCurve", AlternativeType.PhysicalAlternative)
                .GetValue(this.CurrentElement.ID);
            // In each curve point, X is stored as elevation and Y as width, both read in metres,
            // in the order the converter returns them.
            IUnitizedField elevField = (IUnitizedField)gfl.Field("ElevationWidthCurve_IrregClosedElevation");
            IUnitizedField widthField = (IUnitizedField)gfl.Field("ElevationWidthCurve_IrregClosedWidth");
            elevField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            widthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;

            foreach (GeometryPoint point in points)
            {
                int index = gfl.Add();

                ((IEditField)elevField).SetValue(index, point.X);
                ((IEditField)widthField).SetValue(index, point.Y);
            }
            // The filled curve is written back to the physical alternative, in the same way
            // MapOpenSection writes its channel collection.
            SetValue("ElevationWidthCurve", AlternativeType.PhysicalAlternative, gfl);
        }
    }
}
