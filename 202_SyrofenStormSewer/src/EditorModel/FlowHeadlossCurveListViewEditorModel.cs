/*
 * Adapts the form editor model to a list view of flow-headloss curves, showing one editable Label
 * column and the same image for every row. New elements get an untitled label while not copying.
 * During a copy they get an empty label that Copy then replaces with a "CopyOf" label.
 */
using System.Collections;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;


namespace Syrofen.StormSewer.EditorModel
{
//-------------------------------------------------------------------------------------------
	public class FlowHeadlossCurveListViewEditorModel : FlowHeadlossCurveFormEditorModel	
	{
	/// <summary>
	/// The id is used only to set the initial Position, after the base has built its field
	/// definitions and this class has set its columns.
	/// </summary>
	public FlowHeadlossCurveListViewEditorModel(int id, IModelingElementManager elementManager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undoManager, IApplicationModel applicationModel)
        : base (elementManager, npm, channel, undoManager, applicationModel)
	{
		// This must run before the FieldDefinitionNamed("Label") lookup in the column setup can
		// succeed, and the base constructor has already registered that field.
		InitializeColumnDefinitions();

		Position = InitializePositionFromID(id);
	}

	#region Public Methods

		public override int Copy(int aintOriginalId)
		{
			IsCopying = true;

			IEditField labelEditField = EditableModelingElementField("Label");
			IDomainFieldDefinition labelFieldDefinition = (IDomainFieldDefinition) FieldDefinitionNamed("Label");

			string originalStructureLabel = (string) labelEditField.GetValue(aintOriginalId);
			// base.Copy already sets the label, copies the curve collection and raises its own
			// ItemsAdded event. The label is then set again here, and a second event flags only
			// LabelChanged.
			int copiedStructureId = base.Copy(aintOriginalId);
			labelFieldDefinition.SetValue(ElementIdAt(copiedStructureId), TextManager.Current["CopyOf", originalStructureLabel]);
			labelEditField.SetValue(ElementIdAt(copiedStructureId), TextManager.Current["CopyOf", originalStructureLabel]);
	
			IsCopying = false;
			
			IList newPosition = new ArrayList(1);
			newPosition.Add(copiedStructureId);
			OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsAdded, newPosition, ListViewItemAttributeChangeType.LabelChanged));

			return copiedStructureId;
		}

		public override bool AllowEdit
		{
			get
			{
				return true;
			}
		}

	#endregion
		
	#region Protected Methods

		/// <summary>
		/// Returns an empty label while copying because Copy overwrites it right after the element
		/// is created.
		/// </summary>
		protected override string NextElementLabel()
		{
			if (! IsCopying)
			{
				return UntitledNameLibrary.NewElementLabel(TextManager.Current["NewFlowHeadlossCurveLabel"] , Manager);
			}
			else
				return "";
		}

		/// <summary>
		/// Every row uses image index 0.
		/// </summary>
		public override int GetIndexOfImageAt(int aposition)
		{
			return 0;
		}

        protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Clear();
			// Label is the only column, at width 25.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 25));
		}

	#endregion

	}
}
