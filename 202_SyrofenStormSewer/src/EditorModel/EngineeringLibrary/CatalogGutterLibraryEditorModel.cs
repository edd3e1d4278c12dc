/*
 * Edits one catalog gutter entry of an engineering library through a property grid. The
 * constructor pins the model to a single element id. InitializeFieldDefinitions registers every
 * possible gutter field up front, and FilteredFieldDefinitions later picks the subset that fits
 * the current gutter shape and depression flag. The library itself is the base Manager cast to
 * IEngineeringLibrary, and field values are read from and written to it through binding
 * definitions looked up by name. Two extra edit commands open modal dialogs: one edits an
 * irregular cross-section, and one picks a material whose label and roughness coefficients are
 * copied into the gutter fields. Both dialogs end in Commit.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Application.Editors;
using Syrofen.StormSewer.Application.EngineeringLibrary;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.StormSewer.Forms.EngineeringLibraries;
using Syrofen.StormSewer.Forms.Editors;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
	{
	[System.ComponentModel.TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
	public class CatalogGutterLibraryEditorModel	: DomainElementEditorModelBase, IPropertyGridEditorModel
		{
		#region Private Member Variables

		/// <summary>
		/// Set once in the constructor; AllowEdit returns its negation, so a model built read-only
		/// never permits edits for its whole lifetime.
		/// </summary>
		private bool m_isPropertiesReadOnly;
		/// <summary>
		/// Kept for building the dialogs and for finding their owner window; read only through the
		/// ApplicationModel property.
		/// </summary>
		private IApplicationModel m_applicationModel;

		#endregion

		/// <summary>
		/// The base is told the element type is EngineeringLibrary; aintLibraryReferenceId is the
		/// one library entry this model edits.
		/// </summary>
		public CatalogGutterLibraryEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject domainProject, IApplicationModel appModel, int aintLibraryReferenceId, bool isReadOnly)		
			: base ("CatalogGutterLibraryEditorModel", (int)ModelingElementType.EngineeringLibrary, amanager, anpm, achannel, aundomanager, domainProject)
			{
			m_applicationModel = appModel;
			m_isPropertiesReadOnly = isReadOnly;

			// Clearing before adding leaves ElementIds with exactly one id, and Position 0 points
			// at it; GetEngineeringReference resolves its element from that current id.
			ElementIds.Clear();
			ElementIds.Add(aintLibraryReferenceId);


			Position = 0;
			}

		#region IElementEditorModel Implementations

		/// <summary>
		/// Steps run in this order: base edits are committed first, then the library's own Commit
		/// runs only when the library exists and is editable, then listeners are told items
		/// changed. The returned count is the base count only.
		/// </summary>
		public override int Commit()
			{
			int committedCount = base.Commit();

			if(EngineeringLibrary != null && EngineeringLibrary.IsEditable )
				{
				EngineeringLibrary.Commit();
				}

			// Raised after every commit, even when the base committed nothing; the empty list
			// names no specific items.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified,  new ArrayList()));

			return committedCount;
			}

		/// <summary>
		/// Builds the visible field list fresh on each call from current values. For example,
		/// Conventional with depression off gives ID, source, Label, Notes, GutterShape, road cross
		/// slope, depression flag and five roughness fields, 12 in all; turning depression on adds
		/// cross slope and width for 14. VShaped gives those plus curb cross slope.
		/// </summary>
		public IList FilteredFieldDefinitions()
			{
			IList filteredFieldDefinitionNames= new ArrayList();

			filteredFieldDefinitionNames.Add(FieldDefinitionNamed( "EngineeringReferenceField" ) );
			filteredFieldDefinitionNames.Add(FieldDefinitionNamed( "EngineeringLibrarySourceField" ));

			filteredFieldDefinitionNames.Add(FieldDefinitionNamed( "Label" ) );
			filteredFieldDefinitionNames.Add(FieldDefinitionNamed( "Notes" ));

			// The shape is read from the live binding value, so changing GutterShape changes the
			// result on the next call. The value is unboxed directly, so it must be a boxed
			// GutterShapeType.
			GutterShapeType gutterShapeType = (GutterShapeType)BindingFieldDefinitionNamed("GutterShape").Value;
			filteredFieldDefinitionNames.Add(FieldDefinitionNamed( "GutterShape" ));

			switch(gutterShapeType)
				{
				// Conventional and VShaped share the road cross slope and depression fields;
				// VShaped only adds its curb cross slope in front of them.
				case GutterShapeType.Conventional:
					FilterConventionalFieldDefinitions(filteredFieldDefinitionNames);
					break;
				case GutterShapeType.Irregular:
					filteredFieldDefinitionNames.Add(FieldDefinitionNamed("IrregularGutterCrossSection"));
					break;
				// Trapezoidal reuses the shared left and right side slope definitions, which are
				// registered under GutterShapeType_ names rather than TrapezoidalGutterType_
				// names.
				case GutterShapeType.Trapezoidal:
					filteredFieldDefinitionNames.Add(FieldDefinitionNamed("TrapezoidalGutterType_BottomWidth"));
					filteredFieldDefinitionNames.Add(FieldDefinitionNamed("GutterShapeType_LeftSideSlope"));
					filteredFieldDefinitionNames.Add(FieldDefinitionNamed("GutterShapeType_RightSideSlope"));
					break;
				case GutterShapeType.Parabolic:
					filteredFieldDefinitionNames.Add(FieldDefinitionNamed("ParabolicGutterType_Height"));
					filteredFieldDefinitionNames.Add(FieldDefinitionNamed("ParabolicGutterType_Width"));
					break;
				case GutterShapeType.VShaped:
					filteredFieldDefinitionNames.Add(FieldDefinitionNamed("VShapedGutterType_CurbCrossSlope"));
					FilterConventionalFieldDefinitions(filteredFieldDefinitionNames);
					break;
				// Any shape value outside the five handled cases throws, so a new enum member
				// needs its own case here.
				default :
					throw new IndexOutOfRangeException("Unhandled Gutter Shape Type");
				}
			// The five roughness fields follow every shape, so they stay at the end of the list
			// whatever the shape is.
			filteredFieldDefinitionNames.Add(FieldDefinitionNamed("CatalogGutter_Material"));
			filteredFieldDefinitionNames.Add(FieldDefinitionNamed("CatalogGutter_ManningsN"));
			filteredFieldDefinitionNames.Add(FieldDefinitionNamed("CatalogGutter_KuttersN"));
			filteredFieldDefinitionNames.Add(FieldDefinitionNamed("CatalogGutter_DarcyWeisbachE"));
			filteredFieldDefinitionNames.Add(FieldDefinitionNamed("CatalogGutter_HazenWilliamsC"));

			return filteredFieldDefinitionNames;
			}

		#endregion

		#region IEditorModel Overrides

		public override bool AllowEdit
			{
			get
				{
				return !(m_isPropertiesReadOnly);
				}
			}

		/// <summary>
		/// The model edits a fixed single entry, so rows can be neither added nor removed.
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
		#endregion

		#region Creational


		/// <summary>
		/// Registers every gutter field for every shape. FilteredFieldDefinitions looks definitions
		/// up by name, so any name it uses must be added here. Fields get their category before
		/// wrapping so the grid groups them under general, gutter or roughness headings.
		/// </summary>
		protected override void InitializeFieldDefinitions()
			{
			IEditField editField = null;
			IField field = null;
			IFieldDefinition defition = null;

			// The reference and source fields take a delegate instead of a value, so they resolve
			// the current entry each time they are read. Both are forced read-only.
			field = new EngineeringReferenceGuidField(new EngineeringReferenceDelegate(GetEngineeringReference));
			defition = new DomainFieldDefinition(this, field, field.Name, 0);
			((FieldDefinitionBase)defition).ReadOnly = true;
			FieldDefinitions.Add(defition);

			field = new EngineeringLibrarySourceField(new EngineeringReferenceDelegate(GetEngineeringReference));
			defition = new DomainFieldDefinition(this, field, field.Name, string.Empty);
			((FieldDefinitionBase)defition).ReadOnly = true;
			FieldDefinitions.Add(defition);

			// ElementID is taken from the manager's common fields and flagged read-only through
			// the definition just appended at the last index.
			editField = (IEditField)Manager.ModelingElementField("ElementID");
			editField.Category = "GeneralCategory";
			FieldDefinitions.Add(new DomainFieldDefinition(this, editField,editField.Name, 0));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;

			editField = (IEditField)Manager.ModelingElementField("Label");
			editField.Category = "GeneralCategory";
			FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));


			editField = (IEditField)Manager.ModelingElementField("Notes");
			editField.Category = "GeneralCategory";
			FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));

			// GutterShape is wrapped as a choice definition over its enumerated field; its value
			// drives the switch in FilteredFieldDefinitions.
			editField = (IEditField)EngineeringLibrary.EngineeringLibraryField("GutterShape");
			editField.Category = "CatalogGutterCategory";
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(editField.Name, this, (IEnumeratedField)editField));

			// Cross slopes use the slope-as-percent formatter, while widths, heights and bottom
			// width use the small length formatter.
			editField = (IEditField)EngineeringLibrary.EngineeringLibraryField("ConventionalGutterType_RoadCrossSlope");
			editField.Category = "CatalogGutterCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SlopeAsPercent)]));

			editField = (IEditField)EngineeringLibrary.EngineeringLibraryField("ConventionalGutterType_GutterCrossSlope");
			editField.Category = "CatalogGutterCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SlopeAsPercent)]));

			// The depression field is a plain definition with no unit;
			// FilterConventionalFieldDefinitions reads its value as a bool.
			editField = (IEditField)EngineeringLibrary.EngineeringLibraryField("ConventionalGutterType_GutterDepression");
			editField.Category = "CatalogGutterCategory";
			FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));

			editField = (IEditField)EngineeringLibrary.EngineeringLibraryField("ConventionalGutterType_GutterWidth");
			editField.Category = "CatalogGutterCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DefaultLengthSmall)]));

			editField = (IEditField)EngineeringLibrary.EngineeringLibraryField("TrapezoidalGutterType_BottomWidth");
			editField.Category = "CatalogGutterCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue,  NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DefaultLengthSmall)]));

			// Both side slopes use the road slope formatter and are shared by name with the
			// Trapezoidal case.
			editField = (IEditField)EngineeringLibrary.EngineeringLibraryField("GutterShapeType_RightSideSlope");
			editField.Category = "CatalogGutterCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RoadSlopeBase)]));

			editField = (IEditField)EngineeringLibrary.EngineeringLibraryField("GutterShapeType_LeftSideSlope");
			editField.Category = "CatalogGutterCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RoadSlopeBase)]));

			editField = (IEditField)EngineeringLibrary.EngineeringLibraryField("IrregularGutterCrossSection");
			editField.Category = "CatalogGutterCategory";
			// The irregular cross-section is a collection definition backed by a table editor
			// model. The extra command added next opens the full irregular section dialog, with
			// its caption text looked up through TextManager.
			FieldDefinitions.Add(new CollectionDomainFieldDefinition(editField.Name, typeof(IrregularGutterCollectionTableEditorModel), this, NumericPresentationManager,editField, editField.Name ));

			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditIrregularGutterCrossSection", new string[0]], new SimpleCommand(new CommandDelegate(EditIrregularGutterCrossSection))));

			// The count field gets no category and is never in the filtered list, so it stays
			// registered but hidden from the grid.
			field = EngineeringLibrary.EngineeringLibraryField("IrregularGutterCrossSectionCount");
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

			editField = (IEditField)EngineeringLibrary.EngineeringLibraryField("ParabolicGutterType_Height");
			editField.Category = "CatalogGutterCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DefaultLengthSmall)]));

			editField = (IEditField)EngineeringLibrary.EngineeringLibraryField("ParabolicGutterType_Width");
			editField.Category = "CatalogGutterCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DefaultLengthSmall)]));

			editField = (IEditField)EngineeringLibrary.EngineeringLibraryField("VShapedGutterType_CurbCrossSlope");
			editField.Category = "CatalogGutterCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SlopeAsPercent)]));

			// Material carries a command that opens the material picker. Choosing a material fills
			// this field and the four roughness values below it.
			editField = (IEditField)EngineeringLibrary.EngineeringLibraryField("CatalogGutter_Material");
			editField.Category = "CatalogGutterRoughnessCategory";
			FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));

			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count-1]).ExtraEditCommands.Add(new CommandItem("SelectRoughness", new SimpleCommand(new CommandDelegate(SelectLibraryRoughness))));

			editField = (IEditField)EngineeringLibrary.EngineeringLibraryField("CatalogGutter_ManningsN");
			editField.Category = "CatalogGutterRoughnessCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness_Mannings )]));

			// This field receives the material's roughness height, hence the extra-small length
			// formatter rather than a coefficient format.
			editField = (IEditField)EngineeringLibrary.EngineeringLibraryField("CatalogGutter_DarcyWeisbachE");
			editField.Category = "CatalogGutterRoughnessCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DefaultLengthExtraSmall)]));

			editField = (IEditField)EngineeringLibrary.EngineeringLibraryField("CatalogGutter_HazenWilliamsC");
			editField.Category = "CatalogGutterRoughnessCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness_HazenWilliams )]));

			editField = (IEditField)EngineeringLibrary.EngineeringLibraryField("CatalogGutter_KuttersN");
			editField.Category = "CatalogGutterRoughnessCategory";
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue,  NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness_Kutters )]));
			}



		/// <summary>
		/// Adds road cross slope and the depression flag every time, and adds gutter cross slope
		/// and width only while the flag is true. A null flag value counts as false, so those two
		/// fields stay hidden until the flag is set.
		/// </summary>
		private void FilterConventionalFieldDefinitions(IList alistFilterFieldDefinitions)
			{
			alistFilterFieldDefinitions.Add(FieldDefinitionNamed("ConventionalGutterType_RoadCrossSlope"));
			alistFilterFieldDefinitions.Add(FieldDefinitionNamed("ConventionalGutterType_GutterDepression"));

			object binding = BindingFieldDefinitionNamed("ConventionalGutterType_GutterDepression").Value;
			bool gutterDepression = (binding != null && (bool)(binding));

			if (gutterDepression)
				{
				alistFilterFieldDefinitions.Add(FieldDefinitionNamed("ConventionalGutterType_GutterCrossSlope"));
				alistFilterFieldDefinitions.Add(FieldDefinitionNamed("ConventionalGutterType_GutterWidth"));
				}
			}
		#endregion

		#region IEngineeringElement Implementations

		/// <summary>
		/// Resolves the current ElementId against the library at call time; the reference fields
		/// call this through their delegate.
		/// </summary>
		private Syrofen.Domain.IEngineeringReference GetEngineeringReference()
			{
			return (Syrofen.Domain.IEngineeringReference)EngineeringLibrary.Element(ElementId);
			}

		#endregion

		#region Properties
		/// <summary>
		/// A plain cast of Manager, so a manager that is not an IEngineeringLibrary throws
		/// InvalidCastException on first use.
		/// </summary>
		private Syrofen.Domain.IEngineeringLibrary EngineeringLibrary
			{
			get
				{
				return (Syrofen.Domain.IEngineeringLibrary)Manager;
				}
			}
		#endregion

		/// <summary>
		/// Wraps this model in a gutter-specific irregular channel control model. That control
		/// model is wrapped in a form model and shown modally over the application's owner window.
		/// Commit runs once the dialog closes, whatever the user chose.
		/// </summary>
		private void EditIrregularGutterCrossSection()
			{
			IrregularChannelEditorFormModel irregularChannelEditorFormModel = null;

			// Editor Model 
			IrregularChannelEditorUserControlModelBase irregularChannelEditorUserControlModelBase = new Syrofen.StormSewer.Application.Editors.IrregularChannelEditorUserControlModel.GutterCatalogIrregularChannelEditorUserControlModel( this, ApplicationModel, Project.DomainDataSet, "IrregularSectionEditorFormModel", "IrregularSectionEditorForm.Title");
			irregularChannelEditorFormModel = new IrregularChannelEditorFormModel(ApplicationModel, irregularChannelEditorUserControlModelBase);

			// Editor Form 
			IrregularChannelEditorForm irregularChannelEditorForm = new IrregularChannelEditorForm(irregularChannelEditorFormModel);
			FormLibrary.ShowDialog(irregularChannelEditorForm, ApplicationModel.UserInterface.OwnerWindow, true);

			Commit();
			}

		/// <summary>
		/// Opens the engineering library explorer restricted to Manning material library nodes.
		/// After OK with a selected element, the material label and four coefficients are copied
		/// into this gutter's fields.
		/// </summary>
		private void SelectLibraryRoughness()
			{
			StormSewerEngineeringLibraryEditorFormModel stormSewerEngineeringLibraryEditorFormModel = new StormSewerEngineeringLibraryEditorFormModel(ApplicationModel,
				true,  "MaterialLibrary", new EngineeringLibraryExplorerTreeNodeType[] {EngineeringLibraryExplorerTreeNodeType.LibraryManning}, false );

			EngineeringLibrariesForm engineeringLibrariesForm = new StormSewerEngineeringLibrariesForm(stormSewerEngineeringLibraryEditorFormModel, false);
			engineeringLibrariesForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			FormLibrary.ShowDialog(engineeringLibrariesForm, ApplicationModel.UserInterface.OwnerWindow, false);

			string materialFieldName =  string.Empty;
			string fieldName = string.Empty;

			// Cancel, or OK with no selection, skips every write and leaves the gutter untouched.
			if (engineeringLibrariesForm.DialogResult == System.Windows.Forms.DialogResult.OK && engineeringLibrariesForm.SelectedEngineeringElement!= null)
				{
				// Commit runs before the copy so pending grid edits are flushed first, and again
				// afterward so the copied values are committed too.
				Commit();

				Syrofen.Domain.IEngineeringReference engineeringReference = (Syrofen.Domain.IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;
				// Each value is read from the selected reference by its own Id. Label goes to
				// material, then Manning, Kutter, roughness height and Hazen-Williams go to their
				// matching gutter fields.
				BindingFieldDefinitionNamed("CatalogGutter_Material").Value = engineeringReference.EngineeringReferenceField("Label").GetValue(engineeringReference.Id);

				materialFieldName = "CatalogGutter_ManningsN";
				fieldName = "MaterialLibraryManningsCoefficient";
				BindingFieldDefinitionNamed(materialFieldName).Value = engineeringReference.EngineeringReferenceField(fieldName).GetValue(engineeringReference.Id);

				materialFieldName = "CatalogGutter_KuttersN";
				fieldName = "MaterialLibraryKuttersNCoefficient";
				BindingFieldDefinitionNamed(materialFieldName).Value = engineeringReference.EngineeringReferenceField(fieldName).GetValue(engineeringReference.Id);

				materialFieldName = "CatalogGutter_DarcyWeisbachE";
				fieldName = "MaterialLibraryRoughnessHeight";
				BindingFieldDefinitionNamed(materialFieldName).Value = engineeringReference.EngineeringReferenceField(fieldName).GetValue(engineeringReference.Id);

				materialFieldName = "CatalogGutter_HazenWilliamsC";
				fieldName = "MaterialLibraryHazenWilliamsCCoefficient";
				BindingFieldDefinitionNamed(materialFieldName).Value = engineeringReference.EngineeringReferenceField(fieldName).GetValue(engineeringReference.Id);

				Commit();
				}

			// The form is disposed only after its DialogResult and selection have been read, on
			// both the chosen and not-chosen paths.
			engineeringLibrariesForm.Dispose();
			}

		/// <summary>
		/// Returns the application model passed to the constructor; used for dialog creation and
		/// the owner window.
		/// </summary>
		private IApplicationModel ApplicationModel
			{
			get
				{
				return m_applicationModel;
				}
			}

		}
	}
