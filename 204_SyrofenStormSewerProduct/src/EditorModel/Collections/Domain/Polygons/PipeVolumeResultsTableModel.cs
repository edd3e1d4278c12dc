/*
 * Describes a read-only, sortable table of pipe volume results and the graph drawn from it.
 * InitializeFieldDefinitions registers eight unitized result fields and locks each against edits.
 * InitializeColumnDefinitions then looks those same definitions up by name to build the columns,
 * so the name strings in the two methods must stay in step. GraphFieldDefinitions always plots
 * elevation on the vertical axis. It reads the VolumeGraphType property to choose what, if
 * anything, goes on the bottom axis, so callers set that property before the graph definitions are
 * requested.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.Domain.Polygons
{
    public class PipeVolumeResultsTableModel : StormSewerProductCollectionElementTableEditorModelBase
    {
        private VolumeType m_volumeType;
        /// <summary>
        /// The only one of the three volume settings that the methods below read;
        /// GraphFieldDefinitions switches on it when picking the bottom-axis field.
        /// </summary>
        private VolumeGraphType m_volumeGraphType;
        private DynamicVolumeType m_dynamicVolumeType;

        public PipeVolumeResultsTableModel(ICollectionFieldListManager aicflm, string stringName,
                                           NumericPresentationManager anpm, CollectionEventArgs args)
            : base(aicflm, stringName, anpm, args)
        { }

        /// <summary>
        /// Rows cannot be added, edited or removed through this model. The table can still be
        /// re-ordered, since SupportsSorting returns true.
        /// </summary>
        public override bool AllowNew { get { return false; } }
        public override bool AllowEdit { get { return false; } }
        public override bool AllowRemove { get { return false; } }
        public override bool SupportsSorting { get { return true; } }

        public VolumeType VolumeType
        {
            get { return m_volumeType; }
            set { m_volumeType = value; }
        }

        public DynamicVolumeType DynamicVolumeType
        {
            get { return m_dynamicVolumeType; }
            set { m_dynamicVolumeType = value; }
        }

        public VolumeGraphType VolumeGraphType
        {
            get { return m_volumeGraphType; }
            set { m_volumeGraphType = value; }
        }

        /// <summary>
        /// Each block adds one unitized definition and then reaches back to FieldDefinitions[Count
        /// - 1] to switch off SetValues support and mark it read-only. That index points at the new
        /// definition only because the casts run straight after the Add, so putting another Add
        /// between them would lock the wrong field and leave the new one editable.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            field = CollectionFieldListManager.Field("PipeVolumeResultsTable_Elevation");
            // The formatter is looked up by the numeric formatter name of the field's domain type.
            // If the field is not an IDomainField, the as-cast yields null and the FieldType
            // access throws. Every field here is given double.NaN as its fourth argument.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            field = CollectionFieldListManager.Field("PipeVolumeResultsTable_PerpendicularDownstreamDepth");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            field = CollectionFieldListManager.Field("PipeVolumeResultsTable_PerpendicularDownstreamArea");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            field = CollectionFieldListManager.Field("PipeVolumeResultsTable_WettedLength");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            field = CollectionFieldListManager.Field("PipeVolumeResultsTable_FilledLength");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            field = CollectionFieldListManager.Field("PipeVolumeResultsTable_PerpendicularUpstreamDepth");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            // This area column is also the bottom-axis field for the ElevationArea graph.
            field = CollectionFieldListManager.Field("PipeVolumeResultsTable_PerpendicularUpstreamArea");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            // Total volume is also the bottom-axis field for the ElevationVolume graph.
            field = CollectionFieldListManager.Field("PipeVolumeResultsTable_TotalVolume");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, double.NaN, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
        }

        /// <summary>
        /// Columns follow the order of the field definitions: depth and area columns get width 10,
        /// and the others get 8. FieldDefinitionNamed relies on InitializeFieldDefinitions having
        /// already added each of these names.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PipeVolumeResultsTable_Elevation"), 8));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PipeVolumeResultsTable_PerpendicularDownstreamDepth"), 10));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PipeVolumeResultsTable_PerpendicularDownstreamArea"), 10));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PipeVolumeResultsTable_WettedLength"), 8));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PipeVolumeResultsTable_FilledLength"), 8));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PipeVolumeResultsTable_PerpendicularUpstreamDepth"), 10));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PipeVolumeResultsTable_PerpendicularUpstreamArea"), 10));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PipeVolumeResultsTable_TotalVolume"), 8));
        }

        /// <summary>
        /// Builds a new list on each call. The elevation entry goes in first, on the vertical axis,
        /// whatever the graph type.
        /// </summary>
        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            List<IGraphFieldDefinition> list = new List<IGraphFieldDefinition>();

            // If the field is not an IUnitizedField, uField is null; the IDomainField cast in the
            // formatter lookup then also yields null, and the FieldType access throws.
            IUnitizedField uField = CollectionFieldListManager.Field("PipeVolumeResultsTable_Elevation") as IUnitizedField;

            list.Add(new UnitizedGraphFieldDefinition(AxisType.Vertical, NewGenericCollectionGraphModel(),
                uField, NumericPresentationManager[(uField as IDomainField).FieldType.NumericFormatterName]));

            // For example, ElevationVolume yields two entries: elevation on the vertical axis and
            // total volume on the bottom axis. Any VolumeGraphType other than the two cases
            // matched leaves the array with the single elevation entry.
            switch (VolumeGraphType)
            {
                case VolumeGraphType.ElevationArea:
                    IUnitizedField uFieldX = CollectionFieldListManager.Field("PipeVolumeResultsTable_PerpendicularUpstreamArea") as IUnitizedField;
                    list.Add(new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(),
                        uFieldX, NumericPresentationManager[(uFieldX as IDomainField).FieldType.NumericFormatterName]));
                    break;

                case VolumeGraphType.ElevationVolume:
                    IUnitizedField uFieldY = CollectionFieldListManager.Field("PipeVolumeResultsTable_TotalVolume") as IUnitizedField;
                    list.Add(new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(),
                        uFieldY, NumericPresentationManager[(uFieldY as IDomainField).FieldType.NumericFormatterName]));
                    break;
            }

            return list.ToArray();
        }
    }
}
