/*
 * Builds a line-chart graph model that plots storage volume against level. The constructor stores
 * the level and volume fields and then calls Initialize, which puts levels on the bottom axis with
 * the "elevation" formatter and volumes on the left axis with the "volumeunit" formatter.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.Support.Components.Hydraulics
{
    /// <summary>
    /// When given a level and a volume fields, this graph model will default to creating
    /// a line graph comparing levels to volume.
    /// </summary>
    public class StorageChamberLevelVolumeGraphModel : GraphModelBase
    {
        private IUnitizedField _levelField;

        private IUnitizedField _volumeField;

        public StorageChamberLevelVolumeGraphModel(NumericPresentationManager numericPresentationManager,
            IUnitizedField levelField, IUnitizedField volumeField)
            : base(numericPresentationManager)
        {
            _levelField = levelField;
            _volumeField = volumeField;
            Initialize();
        }

        public void Initialize()
        {
            IGraphFieldDefinition levelFieldDefinition
                = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, this, _levelField, NumericPresentationManager["elevation"]);

            IGraphFieldDefinition volumeFieldDefinition
                = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, this, _volumeField, NumericPresentationManager["volumeunit"]);

            IGraphFieldDefinition[] fieldDefinitions = new IGraphFieldDefinition[] { levelFieldDefinition, volumeFieldDefinition };
            SetFieldDefinitions(fieldDefinitions);
            // Uses series id -1 and an empty title; each further call to Initialize adds another
            // series next to the one the constructor created.
            IGraphSeriesModel seriesModel = new GraphSeriesModel(-1, string.Empty, ChartType.Line, fieldDefinitions);
            GraphSeriesModels.Add(seriesModel);
        }
    }
}
