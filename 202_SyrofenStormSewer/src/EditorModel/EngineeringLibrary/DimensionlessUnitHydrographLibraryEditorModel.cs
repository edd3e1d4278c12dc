/*
 * Edits a dimensionless unit hydrograph entry in the storm-sewer engineering library.
 * InitializeFieldDefinitions builds the guid and source definitions, then the modeling-element
 * identification fields, then a curve collection and a curve count. The curve definition carries
 * an extra edit command. That command opens GenericCollectionEditorForm over the collection and
 * saves the library data only when the dialog returns OK. FilteredFieldDefinitions builds a named
 * subset of the definitions, and the count field is not part of it.
 */
using System.Collections;
using System.ComponentModel;

using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;

using Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary;

using Syrofen.Drawing;
using Syrofen.Drawing.Control;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Drawing.Control.Forms;

namespace Syrofen.StormSewer.EditorModel.EngineeringLibrary
{
	[TypeConverterAttribute(typeof(ElementEditorModelTypeConverter))]
	public class DimensionlessUnitHydrographLibraryEditorModel : StormSewerEngineeringLibraryEditorModelBase
	{
		#region Constructors
		/// <summary>
		/// The first constructor omits the allow-edit flag and leaves its value to the base; the
		/// second passes it on explicitly.
		/// </summary>
		public DimensionlessUnitHydrographLibraryEditorModel(string astringName, int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, int aintLibraryElementId) : base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel, aintLibraryElementId)
		{}

		public DimensionlessUnitHydrographLibraryEditorModel(string astringName, int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, int aintLibraryElementId, bool aboolAllowEdit) : base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel, aintLibraryElementId, aboolAllowEdit)
		{}
		#endregion

		#region Public methods

		/// <summary>
		/// A new ArrayList is built on each call by looking each definition up by name, so the
		/// order here is independent of the order in InitializeFieldDefinitions. The curve count
		/// definition is left out.
		/// </summary>
		public override IList FilteredFieldDefinitions()
		{
			IList fields = new ArrayList();
			fields.Add(FieldDefinitionNamed("EngineeringReferenceField"));
			fields.Add(FieldDefinitionNamed("EngineeringLibrarySourceField"));
			fields.Add(FieldDefinitionNamed("ElementID"));
			fields.Add(FieldDefinitionNamed("Label"));
			fields.Add(FieldDefinitionNamed("Notes"));
			fields.Add(FieldDefinitionNamed("DimensionlessUnitHydrographCurve"));
			return fields;
		}
		#endregion //Public methods

		#region Protected methods
		protected override void InitializeFieldDefinitions()
		{
			IField fld = null;

			FieldDefinitions.Add(NewGuidFieldDefinition());
			FieldDefinitions.Add(NewSourceFieldDefinition());

			// ElementID, Label and Notes are taken from the modeling element fields and grouped
			// under GeneralCategory; ElementID uses a fixed default of 0 instead of the field's
			// DefaultValue.
			fld = ModelingElementField("ElementID");
			fld.Category = "GeneralCategory";
			FieldDefinitions.Add(new DomainFieldDefinition(this, (fld as IEditField), fld.Name, 0));

			fld = ModelingElementField("Label");
			fld.Category = "GeneralCategory";
			FieldDefinitions.Add(new DomainFieldDefinition(this, fld as IEditField, fld.Name, (fld as IEditField).DefaultValue));

			fld = ModelingElementField("Notes");
			fld.Category = "GeneralCategory";
			FieldDefinitions.Add(new DomainFieldDefinition(this, fld as IEditField, fld.Name, (fld as IEditField).DefaultValue));

			fld = EngineeringLibraryFieldNamed("DimensionlessUnitHydrographCurve");
			// The collection definition declares DimensionlessUnitHydrographLibraryCurve as its
			// item type. The next statement reaches this definition as the last entry of
			// FieldDefinitions, so the edit command must be attached right after this Add.
			FieldDefinitions.Add(new CollectionDomainFieldDefinition(fld.Name, typeof(DimensionlessUnitHydrographLibraryCurve), this,this.NumericPresentationManager,fld,fld.Name, (fld as IEditField).DefaultValue));
			((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(new CommandDelegate(EditDimensionlessUnitHydrograph))));

			fld = EngineeringLibraryEditFieldNamed("DimensionlessUnitHydrographCurveCount");
			FieldDefinitions.Add(new DomainFieldDefinition(this, fld, fld.Name, 0));
		}

		/// <summary>
		/// The collection editor is shown modally over the application's owner window. Only a
		/// DialogResult of OK calls SaveEngineeringLibraryData, so closing the dialog any other way
		/// saves nothing.
		/// </summary>
		private void EditDimensionlessUnitHydrograph()
		{
			CollectionDomainFieldDefinition field = (CollectionDomainFieldDefinition)FieldDefinitionNamed("DimensionlessUnitHydrographCurve");
			GenericCollectionEditorFormModel model = new GenericCollectionEditorFormModel("GenericCollectionEditorFormModel",this,field, null);
			model.SetHelpId("60070");
			GenericCollectionEditorForm form = new GenericCollectionEditorForm(model,false,false);
			if (FormLibrary.ShowDialog (form, ApplicationModel.UserInterface.OwnerWindow, true) == System.Windows.Forms.DialogResult.OK)
			{
				SaveEngineeringLibraryData();
			}
		}

		#endregion //Protected methods
	}
}
