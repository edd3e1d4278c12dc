/*
 * Defines the form-style editor model for flow-headloss curve support elements: the Label, Notes
 * and curve-table fields, the report layout, and copying. InitializeFieldDefinitions registers
 * ElementID, Label and Notes plus a collection field from NewFlowHeadlossCurveCollection.
 * ReportFieldDefinitions and NewReportGenerator look these up by name. Copy wraps base.Copy with
 * the IsCopying flag. Afterwards it writes a "CopyOf" label and the original's curve list onto the
 * new element, then raises an ItemsAdded change.
 */
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.EditorModel.Collections;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel
{
//-------------------------------------------------------------------------------------------
		 public class FlowHeadlossCurveFormEditorModel : GraphicalSupportElementEditorModelBase, IReportEditorModelEx
	{

		/// <summary>
		/// Passes the fixed editor name and 104 to the base; this model adds no state of its own.
		/// </summary>
		public FlowHeadlossCurveFormEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, SupportElementEventChannel achannel, UndoManager aundomanager, IApplicationModel aapplicationModel)
			: base("FlowHeadlossCurveFormEditorModel", 104, amanager, anpm, achannel, aundomanager, aapplicationModel)
		{
		}

	#region Public Methods

		/// <summary>
		/// Returns the same four definitions that InitializeFieldDefinitions registers, so each
		/// name must exist there or the lookup has nothing to return.
		/// </summary>
		public override IList ReportFieldDefinitions() {
			IList fields = new ArrayList();
			fields.Add( FieldDefinitionNamed( "ElementID" ) );
			fields.Add( FieldDefinitionNamed( "Label" ) );
			fields.Add( FieldDefinitionNamed( "Notes" ) );
            fields.Add(FieldDefinitionNamed("GenericFlowHeadlossCurve"));
			return fields;
		}

		/// <summary>
		/// Builds three sections in order: element details, a table for the curve collection, and a
		/// library synchronization status table with group headers.
		/// </summary>
		public override IReportGenerator NewReportGenerator(int elementId)
		{
			IReportGenerator report = new XtraReportGenerator(Name, 
				TextManager.Current["ReportTitle", TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName( ElementTypeID )], ElementLabel], 
				0, 
				elementId);

			IReportSection detailsSection = new XtraReportSection("ElementDetailsSection", TextManager.Current["ElementDetailsSection"], report);
			detailsSection.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
			detailsSection.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
			detailsSection.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));
			report.ReportSections.Add(detailsSection);

            // The curve field is the only one created as a CollectionDomainFieldDefinition, which
            // the cast to ICollectionFieldDefinition depends on.
            ICollectionFieldDefinition genericFlowHeadlossCurveField = (ICollectionFieldDefinition)FieldDefinitionNamed("GenericFlowHeadlossCurve");
            ITableReportSection flowHeadlossCurveSection = new XtraReportCollectionSection(genericFlowHeadlossCurveField.Name, genericFlowHeadlossCurveField.Label, report, genericFlowHeadlossCurveField);
            flowHeadlossCurveSection.UseColumnWidthInCharacters = true;
            report.ReportSections.Add(flowHeadlossCurveSection);

            ITableReportSection syncableLibraryTable = new XtraReportCollectionSection("LibraryStatusSection", TextManager.Current["LibraryStatusSection"], report, SynchronizationDetails);
            syncableLibraryTable.DisplayGroupHeader = true;
            syncableLibraryTable.UseColumnWidthInCharacters = true;
            report.ReportSections.Add(syncableLibraryTable);

            return report;
		}

		/// <summary>
		/// Reports no result sections for this element type.
		/// </summary>
		public override Syrofen.Framework.Support.ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
		{
			return new ReportSectionCollection();
		}

	#endregion

	#region Protected Methods

		protected override void InitializeFieldDefinitions() 
		{
			IEditField editField = null;

			IField field = ModelingElementField("ElementID");
			// ElementID is read-only, so it uses the plain modeling field with a default of 0
			// instead of an edit-field default.
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

			editField = EditableModelingElementField("Label");
			FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));

			editField = EditableModelingElementField("Notes");
			FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));

            FieldDefinitions.Add(NewFlowHeadlossCurveCollection());
		}


	#endregion

	#region Public Methods

		/// <summary>
		/// IsCopying stays true for the whole duplication, so label generation done by the copy can
		/// detect it.
		/// </summary>
		public override int Copy(int aintOriginalId)
		{
			IsCopying = true;

			IEditField labelEditField = EditableModelingElementField("Label");
			IDomainFieldDefinition labelFieldDefinition = (IDomainFieldDefinition) FieldDefinitionNamed("Label");
	

			// The label is read before base.Copy so the original's text is available for the
			// "CopyOf" label.
			string originalFlowHeadlossCurveLabel = (string) labelEditField.GetValue(aintOriginalId);

			// The returned value is treated as a list position: it goes through ElementIdAt to get
			// the new element's id and is also placed in the ItemsAdded list.
			int copiedFlowHeadlossCurveId = base.Copy(aintOriginalId);
			// The label is written to both the field definition and the underlying edit field so
			// the editor's view and the stored element agree.
			labelFieldDefinition.SetValue(ElementIdAt(copiedFlowHeadlossCurveId), TextManager.Current["CopyOf", originalFlowHeadlossCurveLabel]);
			labelEditField.SetValue(ElementIdAt(copiedFlowHeadlossCurveId), TextManager.Current["CopyOf", originalFlowHeadlossCurveLabel]);

			IEditField flowHeadlossCurveCollectionEditField = EditableSupportElementField("GenericFlowHeadlossCurve");
			IDomainFieldDefinition flowHeadlossCurveCollectionFieldDefinition = (IDomainFieldDefinition) FieldDefinitionNamed("GenericFlowHeadlossCurve");

            // The curve rows are carried over by taking the original's collection list manager and
            // setting that same object on the copy through both field paths.
            ICollectionFieldListManager pipeShapesOriginalManager = (ICollectionFieldListManager)flowHeadlossCurveCollectionEditField.GetValue(aintOriginalId);
            flowHeadlossCurveCollectionEditField.SetValue(ElementIdAt(copiedFlowHeadlossCurveId), pipeShapesOriginalManager);
            flowHeadlossCurveCollectionFieldDefinition.SetValue(ElementIdAt(copiedFlowHeadlossCurveId), pipeShapesOriginalManager);
	
			IsCopying = false;
			
			IList newPosition = new ArrayList(1);
			newPosition.Add(copiedFlowHeadlossCurveId);
			// Listeners are told that one item was added at the copied position, with its check,
			// image, label and fields all marked as changed.
			OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsAdded, newPosition, ListViewItemAttributeChangeType.CheckChanged | ListViewItemAttributeChangeType.ImageChanged | ListViewItemAttributeChangeType.LabelChanged | ListViewItemAttributeChangeType.FieldsChanged));

			return copiedFlowHeadlossCurveId;
		}

	#endregion

	#region Private Methods

		/// <summary>
		/// The curve rows are edited through a FlowHeadlossCurveTableEditorModel, which is created
		/// from the type passed here.
		/// </summary>
		private CollectionDomainFieldDefinition NewFlowHeadlossCurveCollection() {
			IEditField editField = EditableSupportElementField( "GenericFlowHeadlossCurve" );
            return new CollectionDomainFieldDefinition(editField.Name, typeof(FlowHeadlossCurveTableEditorModel), this, NumericPresentationManager, editField);
		}

	#endregion

	}

}
