/*
 * Backs a read-only table whose main use is a graph comparing this collection's time-flow
 * hydrograph with an inflow hydrograph. GraphFieldDefinitions builds unitized axis definitions,
 * with time on the bottom axis and flow on the left, first for this collection and then for the
 * inflow collection. GraphModel arranges those definitions into line series. When this collection
 * is itself the inflow hydrograph, only the inflow pair is built and a single series is drawn. No
 * table fields or columns are defined, and adding, editing and removing rows are all disabled.
 */
using System;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.Components.Calculators
{
	public class EstimatedStorageHydrographTableEditorModel :
        StormSewerProductCollectionElementTableEditorModelBase
	{
        /// <summary>
        /// The inflow collection to compare against; its reference equality with
        /// CollectionFieldListManager selects the single-series or two-series layout.
        /// </summary>
        private ICollectionFieldListManager m_inflowHydrograph;

        public EstimatedStorageHydrographTableEditorModel(ICollectionFieldListManager aicflm, ICollectionFieldListManager inflowHydrograph, String stringName, NumericPresentationManager anpm, CollectionEventArgs args) :
            base(aicflm, stringName, anpm, args)
        {
            m_inflowHydrograph = inflowHydrograph;
        }

        public override IGraphModel GraphModel()
        {
            // Holds four entries (own time, own flow, inflow time, inflow flow), or two entries
            // (inflow time and flow) when both managers are the same object.
            IGraphFieldDefinition[] defs = GraphFieldDefinitions();

            // The axis fields come from the first pair, which is this collection's own data, or
            // the inflow data in the single-series case.
            NewGenericCollectionGraphModel().GraphFieldDefinitions = new IGraphFieldDefinition[] { defs[0], defs[1] };
            // Emptied before series are added, so the model holds only the series built below.
            NewGenericCollectionGraphModel().GraphSeriesModels.Clear();

            if (CollectionFieldListManager != InflowHydrograph)
            {
                // Series 1 plots this collection and series 2 plots the inflow hydrograph.
                NewGenericCollectionGraphModel().GraphSeriesModels.Add(new GraphSeriesModel(1, Label, ChartType.Line, new IGraphFieldDefinition[] { defs[0], defs[1] }));
                NewGenericCollectionGraphModel().GraphSeriesModels.Add(new GraphSeriesModel(2, Label, ChartType.Line, new IGraphFieldDefinition[] { defs[2], defs[3] }));
            }
            else
            {
                // The inflow data keeps series number 2, the same number it has in the two-series
                // layout.
                NewGenericCollectionGraphModel().GraphSeriesModels.Add(new GraphSeriesModel(2, Label, ChartType.Line, new IGraphFieldDefinition[] { defs[0], defs[1] }));
            }

            return NewGenericCollectionGraphModel();
        }

        public override bool AllowNew
        {
            get { return false; }
        }

        public override bool AllowEdit
        {
            get { return false; }
        }

        public override bool AllowRemove
        {
            get { return false; }
        }

        protected override void InitializeFieldDefinitions()
        {
        }

        protected override void InitializeColumnDefinitions()
        {
        }

        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            // Sized for four slots; i advances after each slot, so the inflow pair lands at 2 and
            // 3, or at 0 and 1 when the array is replaced by a two-slot one.
            IGraphFieldDefinition[] graphFieldDefinitions = new IGraphFieldDefinition[4];
            IUnitizedField unitizedField = null;

            int i = 0;
            if (CollectionFieldListManager != InflowHydrograph)
            {
                // Field names are built from this model's Name plus _Time or _Flow. Each field
                // must exist and implement both IUnitizedField and IDomainField, because the cast
                // results are dereferenced to get the formatter.
                unitizedField =
                    CollectionFieldListManager.Field(
                        Name + "_Time"
                    ) as IUnitizedField;
                graphFieldDefinitions[i] = new UnitizedGraphFieldDefinition(
                    AxisType.BottomAxis,
                    NewGenericCollectionGraphModel(),
                    unitizedField,
                    NumericPresentationManager[(unitizedField as IDomainField).FieldType.NumericFormatterName]);
                i++;

                unitizedField =
                    CollectionFieldListManager.Field(
                        Name + "_Flow"
                    ) as IUnitizedField;
                graphFieldDefinitions[i] = new UnitizedGraphFieldDefinition(
                    AxisType.LeftAxis,
                    NewGenericCollectionGraphModel(),
                    unitizedField,
                    NumericPresentationManager[(unitizedField as IDomainField).FieldType.NumericFormatterName]);
                i++;
            }
            else
            {
                // This collection has no data of its own to plot here, so i stays 0.
                graphFieldDefinitions = new IGraphFieldDefinition[2];
            }

            // The inflow field names are fixed and do not depend on Name.
            unitizedField =
                InflowHydrograph.Field(
                    "InflowHydrographCollection_Time"
                ) as IUnitizedField;
            graphFieldDefinitions[i] = new UnitizedGraphFieldDefinition(
                AxisType.BottomAxis,
                NewGenericCollectionGraphModel(),
                unitizedField,
                NumericPresentationManager[(unitizedField as IDomainField).FieldType.NumericFormatterName]);
            i++;

            unitizedField =
                InflowHydrograph.Field(
                    "InflowHydrographCollection_Flow"
                ) as IUnitizedField;
            graphFieldDefinitions[i] = new UnitizedGraphFieldDefinition(
                AxisType.LeftAxis,
                NewGenericCollectionGraphModel(),
                unitizedField,
                NumericPresentationManager[(unitizedField as IDomainField).FieldType.NumericFormatterName]);

            return graphFieldDefinitions;
        }

        private ICollectionFieldListManager InflowHydrograph
        {
            get { return m_inflowHydrograph; }
        }
	}
}
