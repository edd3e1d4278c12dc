/*
 * Builds the editing models for aquifer support elements: a base model that declares the label
 * plus twelve numeric aquifer attributes, each paired with a fixed numeric formatter, and two
 * subclasses for a list view and a single-element report. Neither subclass overrides
 * InitializeFieldDefinitions, so a field added there also appears in the list and report models.
 * The list view shows only the label column. The report model is pinned to one element id and
 * produces no results section.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.EditorModel.Domain;

namespace Syrofen.StormSewerProduct.EditorModel.Components.SWMM
{
	/// <summary>
	/// Base editor model for an aquifer; it adds no state of its own and only decides which
	/// attribute fields are editable and how their numbers are formatted.
	/// </summary>
	public class AquiferElementEditorModel : GraphicalSupportElementEditorModelBase
	{
		public AquiferElementEditorModel(string astringName, int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel)
			: base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
		{
		}

		/// <summary>
		/// Field definitions are appended in display order, label first. Each numeric attribute is
		/// looked up by name and wrapped in a unitized definition, whose formatter is taken from
		/// the presentation manager by a standard formatter name.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			FieldDefinitions.Add(NewLabelFieldDefinition(this));
			// ief is reused for every attribute; each assignment replaces the previous one before
			// its definition is built.
			IEditField ief = null;

			ief = AttributeNamed("Aquifers_Porosity");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeDecimalPlaces)]));

			ief = AttributeNamed("Aquifers_WiltingPoint");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeDecimalPlaces)]));

			ief = AttributeNamed("Aquifers_FieldCapacity");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeDecimalPlaces)]));

			ief = AttributeNamed("Aquifers_AquiferConductivity");
			// Conductivity and lower groundwater loss rate use six decimals, the two elevations
			// and lower evaporation depth use one decimal, and most other fields use three decimal
			// places. Changing a formatter here changes only how that one field is shown.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals6Fmt)]));

			ief = AttributeNamed("Aquifers_ConductivitySlope");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CommaSeparatedDecimalFmt)]));

			ief = AttributeNamed("Aquifers_TensionSlope");
			// Tension slope uses the Slope formatter, while conductivity slope above uses the
			// comma-separated decimal formatter.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Slope)]));

			ief = AttributeNamed("Aquifers_UpperEvaporationFraction");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeDecimalPlaces)]));

			ief = AttributeNamed("Aquifers_LowerEvaporationDepth");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals1Fmt)]));

			ief = AttributeNamed("Aquifers_LowerGroundwaterLossRate");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals6Fmt)]));

			ief = AttributeNamed("Aquifers_BottomElevation");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals1Fmt)]));

			ief = AttributeNamed("Aquifers_WaterTableElevation");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals1Fmt)]));

			ief = AttributeNamed("Aquifers_UnsaturatedZoneMoisture");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeDecimalPlaces)]));
		}
	}

	/// <summary>
	/// List-view variant; it is created for a particular element id and exposes a single label
	/// column.
	/// </summary>
	public class AquiferElementListViewEditorModel : AquiferElementEditorModel
	{
		public AquiferElementListViewEditorModel(int id, string astringName, int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel)
			: base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
		{
			// The current position is derived from the element id passed in, so the list starts on
			// that element.
			this.Position = this.InitializePositionFromID(id);
		}

		/// <summary>
		/// New elements get an untitled label built from the localized name of this manager's
		/// support element type, so the prefix follows the manager's type id rather than a fixed
		/// text key.
		/// </summary>
		protected override string NextElementLabel()
		{
			return UntitledNameLibrary.NewElementLabel(TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(((ISupportElementManager)this.Manager).SupportElementTypeID)], this.Manager);
		}

		/// <summary>
		/// Every row uses image index 0, whatever the position.
		/// </summary>
		public override int GetIndexOfImageAt(int aposition)
		{
			return 0;
		}

		protected override void InitializeColumnDefinitions()
		{
			// Clearing first keeps repeated initialization from duplicating the label column,
			// which is given width 20.
			this.ColumnDefinitions.Clear();
			this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 20));
		}
	}

	/// <summary>
	/// Report variant bound to exactly one element.
	/// </summary>
	public class AcquiferElementReportEditorModel : AquiferElementEditorModel, IReportEditorModelEx
	{
		public AcquiferElementReportEditorModel(string astringName, int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, int aintId, IApplicationModel aapplicationmodel)
			: base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
		{
			// Any ids gathered by the base are dropped, so the report covers only aintId, which
			// then sits at position 0.
			ElementIds.Clear();
			ElementIds.Add(aintId);
			this.Position = 0;
		}

		/// <summary>
		/// Returns null for any ids, including an empty collection.
		/// </summary>
		public override Syrofen.Framework.Support.ReportSectionCollection NewElementResultsReportSection(Syrofen.Support.Support.HmIDCollection ids)
		{
			// no results exist for Aquifer element object
			// return null
			return null;
		}
	}
}
