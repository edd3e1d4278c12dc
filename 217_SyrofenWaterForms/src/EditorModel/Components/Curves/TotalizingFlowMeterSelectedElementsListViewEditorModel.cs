using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
	/// <summary>
	///     <para> Used to edit totalizing flow meter selected elements. 
	/// </para>
	/// <para> 
	///     This class organizes and provides access to the elements selected for a totalizing flow meter.
	///     This class has knowledge of the number of elements and their order in the list.
	/// </para>
	/// </summary>
	public class TotalizingFlowMeterSelectedElementsListViewEditorModel :
		SelectableDisconnectedObjectEditorModelBase, IListViewEditorModel
    {
		#region Class fields
		/// <summary>
		/// </summary>
		private TotalizingFlowMeterElement m_totalizingFlowMeterElement = null;
		/// <summary>
		/// </summary>
		private bool				m_boolAllowRemove = true;
		#endregion

		#region Constructors

		/// <summary>
		/// </summary>
		public TotalizingFlowMeterSelectedElementsListViewEditorModel(TotalizingFlowMeterElement totalizingFlowMeterElement,
			IObjectListManager manager, NumericPresentationManager npm) : 
			base("TotalizingFlowMeterSelectedElementsListViewEditorModel", manager, npm)
		{
			// The meter is stored before columns are built. InitializeColumnDefinitions looks up
			// "Label" and "DomainElementTypeLabel", so those fields must already be defined by
			// this point.
			m_totalizingFlowMeterElement= totalizingFlowMeterElement;
			InitializeColumnDefinitions();
		}


        public HmIDCollection CommitChanges()
		{
            // This writes the manager's current selection back to the meter it was built for and
            // returns the resulting ids.
            return SelectedElements.CommitChanges(TotalizingFlowMeterElement);
		}


		#endregion Constructors

		#region IListViewEditorModel members

		/// <summary>
		///     <para> Returns true if item at position is checked. 
		/// </para>
		/// </summary>
        public bool GetCheckedAt(int aposition)
        {
            return false;
        }

        /// <summary>
		///     <para> Optional. Generally used only if children use image index.
		/// </para>
		/// </summary>
        public int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        /// <summary>
		///     <para> Returns true if setting the label succeeded. False otherwise. 
		/// </para>
		/// </summary>
        public bool SetRowLabelAt(int aposition, String alabel)
        {
            return false;
        }

        /// <summary>
		///     <para> Returns true if checking succeeded. False otherwise. 
		/// </para>
		/// </summary>
        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }
		/// <summary>
		///     <para> Returns the label of the row item at index. 
		/// </para>
		/// </summary>
		public override String GetRowLabelAt(int aindex)
		{
			IPositioningFieldDefinition idef = 
				(IPositioningFieldDefinition)(FieldDefinitionNamed("Label"));
			return (String)idef.GetValueAt(aindex);
		}

		#endregion   // IListViewEditorModel members

		#region Class properties

		/// <summary>
		///     <para> Gets the ids of the elements that are selected for the totalizing flow meter.
		/// </para>
		/// </summary>
		public HmIDCollection SelectedElementIDs 
		{
            get {
			    TotalizingFlowMeterSelectedElementsManager manager = SelectedElements;
			    // The inherited ElementIds collection is cleared and refilled on every read, so
			    // callers receive the same shared instance each time. A list kept from an earlier
			    // read changes on the next get.
			    base.ElementIds.Clear();
			    for (int i = 0; i < manager.Count; i++)
			    {
					TotalizingFlowMeterSelectedElement element =
						(TotalizingFlowMeterSelectedElement)manager.Elements()[i];
                    base.ElementIds.Add(element.ElementId);
			    }
			    return base.ElementIds;
            }
		}

		/// <summary>
		///     <para> Returns false. 
		/// </para>
		/// </summary>
		public bool SupportsRowLabelEditing 
		{
			get { return false; }
		}
		/// <summary>
		///     <para> Returns false. 
		/// </para>
		/// </summary>
		public bool SupportsCheckBoxes 
		{
			get { return false; }
		}

		/// <summary>
		///     <para> Returns false. New elements cannot be added through this list.
		/// </para>
		/// </summary>
		public override bool AllowNew
		{
			// Getting this always returns false, while setting it still updates the base value.
			// That base value can never be read back through this property.
			get { return false; }
			set { base.AllowNew = value; }
		}

		/// <summary>
		///     <para> Returns false. Editing is disallowed in this list.
		/// </para>
		/// </summary>
		public override bool AllowEdit
		{
			get { return false; }
			set { base.AllowEdit = value; }
		}

		/// <summary>
		///     <para> Return property value.
		/// </para>
		/// </summary>
		public override bool AllowRemove
		{
			get { return m_boolAllowRemove; }
			set { m_boolAllowRemove = value; }
		}

		/// <summary>
		///     <para> Returns the element type id.
		/// </para>
		/// </summary>
		public int ElementTypeID
		{
			get { return 0; }
		}
		/// <summary>
		///     <para> Returns position. 
		/// </para>
		/// </summary>
		public int ElementId
		{
			get 
			{ 
				// This exposes the list position, not a domain element id.
				return Position;
			}
		}

		#endregion   // Class properties

		#region Class protected and internal and private methods

		/// <summary>
		///     <para> Removes the element and commits the changes.
		/// </para>
		/// </summary>
		protected override void RemoveElementIndex(int aiIndex)
		{
			// Every removal is committed to the meter at once. There is no separate save step for
			// deletions.
			base.RemoveElementIndex(aiIndex);
			CommitChanges();
		}

		protected override void InitializeFieldDefinitions()
		{
			IField field = null;
			//	Field for label.
			field = ElementManager.SupportedFields()[0];
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition(
				this, 
				field, field.Name));
			field = ElementManager.SupportedFields()[1];
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition(
				this, 
				field, field.Name));
		}

		private TotalizingFlowMeterSelectedElementsManager SelectedElements
		{
			get
			{
				return (TotalizingFlowMeterSelectedElementsManager)ElementManager;
			}
		}
		private TotalizingFlowMeterElement TotalizingFlowMeterElement
		{
			get
			{
				return m_totalizingFlowMeterElement;
			}
		}
		protected override void InitializeColumnDefinitions() 
		{
			ColumnDefinitions.Clear();
			ColumnDefinitions.Add(new ColumnDefinition(
				FieldDefinitionNamed("Label"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(
				FieldDefinitionNamed("DomainElementTypeLabel"), 15));
		}
		#endregion    // Class protected methods

	}
}
