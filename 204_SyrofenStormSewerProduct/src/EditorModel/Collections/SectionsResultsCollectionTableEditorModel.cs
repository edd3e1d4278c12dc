/*
 * Presents a conduit's computed section results as a fixed, view-only table. Its columns are
 * distance, velocity, flow, hydraulic grade, depth, flow width, flow area, an overflowing flag and
 * Froude number. At the collection level the table refuses sorting, adding, removing and editing.
 * Each field definition is also marked read-only and told not to support setting values, so
 * neither rows nor cells can change. Field definitions are created first; columns then look them
 * up by the same names, in the same order, each fifteen units wide.
 */
#region Using directives

using System.Data;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Support;
#endregion

namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
	//======================================================================
	public class SectionsResultsCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
	{
        public SectionsResultsCollectionTableEditorModel(ICollectionFieldListManager aicflm,
            string stringName, NumericPresentationManager anpm, CollectionEventArgs args)
			: base(aicflm, stringName, anpm, args)
		{
		}

		/// <summary>
		/// Sorting is turned off, so rows stay in the collection's own order.
		/// </summary>
		public override bool SupportsSorting
		{
			get { return false; }
		}

		/// <summary>
		/// Adding, removing and editing are all refused; together with the per-field settings
		/// below, this makes the grid a display of results only.
		/// </summary>
		public override bool AllowNew
		{
			get
			{
				return false;
			}
		}

		public override bool AllowRemove
		{
			get
			{
				return false;
			}
		}

		public override bool AllowEdit
		{
			get
			{
				return false;
			}
		}

		protected override void InitializeFieldDefinitions()
		{
            // Every block below follows the same steps. It adds a definition with a zero or false
            // default, then marks the definition just added, found at Count - 1, as read-only and
            // unable to set values. The Count - 1 casts rely on the Add having just run, and on
            // the added object being both a FieldDefinitionBase and a DomainFieldDefinition.
            IField field = null;

            field = CollectionFieldListManager.Field("SectionsResults_SectionResultsDistance");
		    // Distance, hydraulic grade and depth all use the standard length formatter, so they
		    // display in the same length unit.
		    FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, 0.0,
                NumericPresentationManager[
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length)]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            // Velocity and flow use their own standard formatters rather than the field's type.
            field = CollectionFieldListManager.Field("SectionsResults_SectionResultsVelocity");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
                this, field, field.Name, 0.0,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity)])
                );
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            field = CollectionFieldListManager.Field("SectionsResults_SectionResultsFlow");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
                this, field, field.Name, 0.0,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)])
                );
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            field = CollectionFieldListManager.Field("SectionsResults_SectionResultsHydraulicGrade");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
                this, field, field.Name, 0.0, NumericPresentationManager[
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length)])
                );
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            field = CollectionFieldListManager.Field("SectionsResults_SectionResultsDepth");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
                this, field, field.Name, 0.0,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length)])
                );
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            // Flow width, flow area and Froude number take the formatter named by the field's own
            // type instead of a standard formatter, so their display follows whatever the field
            // declares.
            field = CollectionFieldListManager.Field("SectionsResults_SectionResultsFlowWidth");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
                this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName])
                );
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            field = CollectionFieldListManager.Field("SectionsResults_SectionResultsFlowArea");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
                this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

			// The overflowing flag is a plain, non-unitized definition with a false default,
			// because it holds a yes/no value rather than a measured quantity.
			field = CollectionFieldListManager.Field("SectionsResults_SectionResultsIsOverflowing");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, false));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

            field = CollectionFieldListManager.Field("SectionsResults_SectionResultsFroudeNumber");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
                this, field, field.Name, 0.0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName])
                );
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);



		}

		protected override void InitializeColumnDefinitions()
		{
            // Columns follow the same order in which the fields were defined, one column per
            // field, so all nine results are visible.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SectionsResults_SectionResultsDistance"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SectionsResults_SectionResultsVelocity"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SectionsResults_SectionResultsFlow"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SectionsResults_SectionResultsHydraulicGrade"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SectionsResults_SectionResultsDepth"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SectionsResults_SectionResultsFlowWidth"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SectionsResults_SectionResultsFlowArea"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SectionsResults_SectionResultsIsOverflowing"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SectionsResults_SectionResultsFroudeNumber"), 15));

		}
    }
}
