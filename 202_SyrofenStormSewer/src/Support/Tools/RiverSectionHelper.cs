/*
 * Moves an irregular cross-section between the data set and a RiverSection object in meters.
 * InitRiverSection reads a cross-section node's label, station and relative-elevation points and
 * invert, then derives maxima, normalized points and ground elevation; CommitRiverSection replaces
 * the node's points with the object's arrays and writes its ground elevation. Both set the working
 * units of the point fields to meters and leave them set.
 */
using Syrofen.Domain;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.Tools
{
    public static class RiverSectionHelper
    {
        /// <summary>
        /// Requires RelElevs_Meters to have at least as many entries as Stations_Meters, since both
        /// are indexed by the station count.
        /// </summary>
        public static void CommitRiverSection(IDomainDataSet domainDataSet, RiverSection riverSection)
        {
            int id = riverSection.ID;

            IDomainElementManager channelPointManager = domainDataSet.DomainElementManager((int)DomainElementType.CrossSectionNodeElementManager);
            IField channelPointLabel = channelPointManager.ModelingElementField("Label");
            IEditField channelPoints = (IEditField)channelPointManager.DomainElementField("IrregularChannelCollection", "Physical");
            ICollectionFieldListManager channelPointCollection = (ICollectionFieldListManager)channelPoints.GetValue(id);
            IUnitizedField stationsField = (IUnitizedField)channelPointCollection.Field("IrregularChannelCollection_Station");
            stationsField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            IUnitizedField relElevField = (IUnitizedField)channelPointCollection.Field("IrregularChannelCollection_Elevation");
            relElevField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            IUnitizedField channelGround = (IUnitizedField)channelPointManager.DomainElementField("Physical_GroundElevation", "Physical");
            channelGround.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;

            int pointCount = riverSection.Stations_Meters.Length;
            // Existing points are removed first, so the collection ends up with exactly the given
            // stations, in array order.
            channelPointCollection.Clear();
            for (int i = 0; i < pointCount; i++)
            {
                int newIndex = channelPointCollection.Add();
                ((IEditField)stationsField).SetValue(newIndex, riverSection.Stations_Meters[i]);
                ((IEditField)relElevField).SetValue(newIndex, riverSection.RelElevs_Meters[i]);
            }
            // Setting the collection back on the field stores the edited points for the element.
            channelPoints.SetValue(id, channelPointCollection);
            ((IEditField)channelGround).SetValue(id, riverSection.Ground_Meters);
        }

        public static RiverSection InitRiverSection(IDomainDataSet domainDataSet, int crossSectionElementID)
        {
            RiverSection riverSection = new RiverSection();
            riverSection.ID = crossSectionElementID;

            IDomainElementManager channelPointManager = domainDataSet.DomainElementManager((int)DomainElementType.CrossSectionNodeElementManager);
            IField channelPointLabel = channelPointManager.ModelingElementField("Label");
            IEditField channelPoints = (IEditField)channelPointManager.DomainElementField("IrregularChannelCollection", "Physical");
            ICollectionFieldListManager channelPointCollection = (ICollectionFieldListManager)channelPoints.GetValue(riverSection.ID);
            IUnitizedField stationsField = (IUnitizedField)channelPointCollection.Field("IrregularChannelCollection_Station");
            stationsField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            IUnitizedField relElevField = (IUnitizedField)channelPointCollection.Field("IrregularChannelCollection_Elevation");
            relElevField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            IUnitizedField channelInvert = (IUnitizedField)channelPointManager.DomainElementField("Physical_InvertElevation", "Physical");

            riverSection.Label = (string)channelPointLabel.GetValue(crossSectionElementID);
            int pointCount = channelPointCollection.Count;
            riverSection.Stations_Meters = new double[pointCount];
            riverSection.RelElevs_Meters = new double[pointCount];
            // Maxima start at negative infinity so the first point always sets them; with no
            // points they stay there, and Ground_Meters becomes negative infinity too.
            riverSection.MaxDepth_Meters = double.NegativeInfinity;
            riverSection.MaxWidth_Meters = double.NegativeInfinity;
            // Width is the largest station and depth the largest relative elevation, not their
            // ranges.
            for (int i = 0; i < pointCount; i++)
            {                
                riverSection.Stations_Meters[i] = stationsField.GetDoubleValue(i);
                if (riverSection.Stations_Meters[i] > riverSection.MaxWidth_Meters)
                {
                    riverSection.MaxWidth_Meters = riverSection.Stations_Meters[i];
                }
                riverSection.RelElevs_Meters[i] = relElevField.GetDoubleValue(i);
                if (riverSection.RelElevs_Meters[i] > riverSection.MaxDepth_Meters)
                {
                    riverSection.MaxDepth_Meters = riverSection.RelElevs_Meters[i];
                }
            }
            riverSection.Stations_Normalized = new double[pointCount];
            riverSection.RelElevs_Normalized = new double[pointCount];
            // Example: stations [0, 5, 10] and relative elevations [2, 0, 3] give width 10 and
            // depth 3, normalized stations [0, 0.5, 1] and normalized elevations [0.667, 0, 1].
            for (int i = 0; i < pointCount; i++)
            {
                riverSection.Stations_Normalized[i] = riverSection.Stations_Meters[i] / riverSection.MaxWidth_Meters;
                riverSection.RelElevs_Normalized[i] = riverSection.RelElevs_Meters[i] / riverSection.MaxDepth_Meters;
            }
            riverSection.Invert_Meters = (double)channelInvert.GetDoubleValue(riverSection.ID);
            // Ground is the invert plus the highest relative elevation; invert 100 with depth 3
            // gives 103.
            riverSection.Ground_Meters = riverSection.Invert_Meters + riverSection.MaxDepth_Meters;
            return riverSection;
        } 
    }
}
