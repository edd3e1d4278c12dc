/*
 * Supplies the graph axes for a composite outlet structure rating curve table, plotting flow
 * against pond water surface elevation. It overrides the base class hook that the graph model
 * reads for its field definitions. Each axis definition is tied to the same cached collection
 * graph model. The tailwater elevation series label is handed straight to the base class.
 */
using System.Collections.Generic;
using System.Linq;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.Adapting;
using Syrofen.StormSewer.EditorModel.Collections.Components.Hydraulics;

namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
    public class GarvivikCompositeStructureRatingCurveTableEditorModel : CompositeStructureRatingCurveTableEditorModelBase
    {
        public GarvivikCompositeStructureRatingCurveTableEditorModel(
            ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm,
            string tailwaterElevationSeriesLabel)
            : base(aicflm, stringName, anpm, tailwaterElevationSeriesLabel)

        {
        }

        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            IList<IGraphFieldDefinition> list = new List<IGraphFieldDefinition>(); 
            // Flow
            IUnitizedField unitizedField = CollectionFieldListManager.Field("OutletStructureRatingCurve_Q") as IUnitizedField;
            // Flow goes on the bottom, horizontal axis and is first in the returned array.
            list.Add(new StormSewerUnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), unitizedField,
                    this.NumericPresentationManager[(unitizedField as IDomainField).FieldType.NumericFormatterName]));

            // Elevation
            unitizedField = CollectionFieldListManager.Field("OutletStructureRatingCurve_PondWaterSurfaceElevation") as IUnitizedField;
            // Elevation goes on the left, vertical axis and is second in the returned array.
            list.Add(new StormSewerUnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), unitizedField,
                    this.NumericPresentationManager[(unitizedField as IDomainField).FieldType.NumericFormatterName]));

            return list.ToArray();
        }
    }
}
