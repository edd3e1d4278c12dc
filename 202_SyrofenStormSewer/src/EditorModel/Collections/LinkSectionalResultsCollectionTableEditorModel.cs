/*
 * Shows per-section link results as a table with no sorting, adding, removing or editing. It
 * defines nine result fields in a fixed order. Each field is marked read-only and told not to
 * support setting values, and then a column of width 15 is added for each field in the same order.
 * Distance, hydraulic grade and depth use the depth formatter. Velocity and flow use their
 * standard formatters. Flow width, flow area and Froude number use the formatter named by their
 * own field type. The overflow flag is a plain domain field with no formatter.
 */
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections
{
	/// <summary>
	/// Summary description for LinkSectionalResultsCollectionTableEditorModel.
	/// </summary>
	public class LinkSectionalResultsCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		/// <summary>
		/// The collection event arguments pass straight to the base, unlike the other table models
		/// here that take only three arguments.
		/// </summary>
		public LinkSectionalResultsCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
			: base(aicflm, stringName, anpm, arguments)
		{
		}

		//Since these results are readonly we don't have to support sorting
		public override bool SupportsSorting
		{
			get
			{
				return false;
			}
		}
		//Since these results a readonly we don't have to allow new
		public override bool AllowNew
		{
			get
			{
				return false;
			}
		}
		//Since these results a readonly we don't have to allow remove
		public override bool AllowRemove
		{
			get
			{
				return false;
			}
		}
		//Since the results are readonly we don't have to allow edit
		public override bool AllowEdit
		{
			get
			{
				return false;
			}
		}
		#region ElementTableEditorModelBase Members

		/// <summary>
		/// Every block follows the same pattern: fetch the field, add a definition, then adjust the
		/// entry at Count-1, which is the one just appended. Reordering the Add calls keeps this
		/// pairing, but it also changes the order of the definitions.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			IField aIfield = null;
			
			aIfield  = this.CollectionFieldListManager.Field("SectionsResults_SectionResultsDistance");
			// (double)0 boxes a double default rather than an int, matching the numeric field.
			// Both casts that follow need the new definition to derive from FieldDefinitionBase
			// and DomainFieldDefinition, or they throw InvalidCastException.
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
				aIfield,
				aIfield.Name,
				(double)0,
				this.NumericPresentationManager[Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Depth)]));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count-1]).ReadOnly = true;
			((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count-1]).SetSupportsSetValues(false);

			// Velocity uses the standard velocity formatter.
			aIfield  = this.CollectionFieldListManager.Field("SectionsResults_SectionResultsVelocity");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
				aIfield,
				aIfield.Name,
				(double)0,
				this.NumericPresentationManager[Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity)]));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count-1]).ReadOnly = true;
			((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count-1]).SetSupportsSetValues(false);

			// Flow uses the standard flow formatter.
			aIfield  = this.CollectionFieldListManager.Field("SectionsResults_SectionResultsFlow");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
				aIfield,
				aIfield.Name,
				(double)0,
				this.NumericPresentationManager[Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count-1]).ReadOnly = true;
			((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count-1]).SetSupportsSetValues(false);

			// Hydraulic grade is an elevation, yet it shares the depth formatter with distance and
			// depth.
			aIfield  = this.CollectionFieldListManager.Field("SectionsResults_SectionResultsHydraulicGrade");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
				aIfield,
				aIfield.Name,
				(double)0,
				this.NumericPresentationManager[Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Depth)]));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count-1]).ReadOnly = true;
			((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count-1]).SetSupportsSetValues(false);

			aIfield  = this.CollectionFieldListManager.Field("SectionsResults_SectionResultsDepth");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
				aIfield,
				aIfield.Name,
				(double)0,
				this.NumericPresentationManager[Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Depth)]));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count-1]).ReadOnly = true;
			((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count-1]).SetSupportsSetValues(false);

			// From here on, the formatter comes from the field's own type, which needs the field
			// to be an IDomainField, or the cast throws.
			aIfield  = this.CollectionFieldListManager.Field("SectionsResults_SectionResultsFlowWidth");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
				aIfield,
				aIfield.Name,
				(double)0,
				this.NumericPresentationManager[((IDomainField)aIfield).FieldType.NumericFormatterName]));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count-1]).ReadOnly = true;
			((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count-1]).SetSupportsSetValues(false);

			aIfield  = this.CollectionFieldListManager.Field("SectionsResults_SectionResultsFlowArea");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
				aIfield,
				aIfield.Name,
				(double)0,
				this.NumericPresentationManager[((IDomainField)aIfield).FieldType.NumericFormatterName]));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count-1]).ReadOnly = true;
			((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count-1]).SetSupportsSetValues(false);

			// The boolean overflow flag uses a plain DomainFieldDefinition with default false and
			// no numeric formatter, but the same read-only settings.
			aIfield  = this.CollectionFieldListManager.Field("SectionsResults_SectionResultsIsOverflowing");
			this.FieldDefinitions.Add(new DomainFieldDefinition(this,
				aIfield,
				aIfield.Name,
				false));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count-1]).ReadOnly = true;
			((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count-1]).SetSupportsSetValues(false);

			aIfield  = this.CollectionFieldListManager.Field("SectionsResults_SectionResultsFroudeNumber");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
				aIfield,
				aIfield.Name,
				(double)0,
				this.NumericPresentationManager[((IDomainField)aIfield).FieldType.NumericFormatterName]));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count-1]).ReadOnly = true;
			((DomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count-1]).SetSupportsSetValues(false);
		}

		/// <summary>
		/// Nine columns of width 15 each, 135 in total, in the same order as the field definitions.
		/// Each name must match a field defined above.
		/// </summary>
		protected override void InitializeColumnDefinitions()
		{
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
		
		#endregion
	}
}
