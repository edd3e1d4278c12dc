using System;
using System.Collections;
using System.Diagnostics;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects;
using Syrofen.ProjectWiseFacade;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.EditorModel;
using Syrofen.Water.Forms.Support;
using Syrofen.Water.Forms.Support.Components.Curves;


namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
	/// <summary>
	///     <para>This class organizes and provides access to elements in a Syrofen.Framework.Manager.IObjectListManager</para>
	///     <para>This class has knowledge of the number of elements and their order in the list.</para>	 
	/// </summary>
	/// <remarks>
	///		The manager sent into this class should be a TotalizingFlowMeterElementManager.
	///		The manager will provide the access to the totalizing flow meters.
	///		The manager can be modified to
	///			add a new totalizing flow meter, 
	///			remove a totalizing flow meter, 
	///			or modify a totalizing flow meter.
	/// </remarks>
	public class TotalizingFlowMeterElementListViewEditorModel : TotalizingFlowMeterElementEditorModel, IListViewEditorModel
	{
		#region Class fields
		/// <summary>
		/// Holds the meter built by InitializeTemporaryElement. CurrentElement returns it whenever
		/// Position is out of range, and InitializeNewElement copies its label into the next
		/// element that AddNew creates.
		/// </summary>
		private TotalizingFlowMeterElement m_tempTFM;
		#endregion

		#region Constructors
		/// <summary>
		///The TotalizingFlowMeterElementListViewEditorModel must have a valid ProjectEventChannel.
		/// </summary>
		/// <param name="projectEventChannel"></param>
		public TotalizingFlowMeterElementListViewEditorModel(IProjectEventChannel projectEventChannel)
			: base(null, null, projectEventChannel)
		{
		}
		#endregion Constructors

		#region Methods for Total Totalizing Flow Meter
		/// <summary>
		///     <para> Notifies subscribers of a full update.
		/// </para>
		/// </summary>
		public void Refresh()
		{
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}
		/// <summary>
		///     <para> Returns the totalizing flow meter at the given position, or null.
		/// </para>
		/// </summary>
		public TotalizingFlowMeterElement TotalizingFlowMeterElementAt(int position)
		{
			if ((ElementManager != null)
				&& (position > -1) && (position < Count))
			{
				return (TotalizingFlowMeterElement)((IObjectListManager)ElementManager).Elements()[position];
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		///     <para> Stores the totalizing flow meter at the current position of the manager.
		/// </para>
		/// </summary>
		public void UpdateManager(TotalizingFlowMeterElement tfmElement)
		{
			((IObjectListManager)ElementManager).Elements()[Position] = tfmElement;
		}
		/// <summary>
		///     <para> Adds a new element, stores the totalizing flow meter there and notifies subscribers.
		/// </para>
		/// </summary>
		public void SaveTotalizingFlowMeter(TotalizingFlowMeterElement tfm)
		{
			// AddNew marks the project dirty and returns the new index. Position must be moved
			// there before UpdateManager, because UpdateManager writes into the slot at Position.
			int newlyPosition = AddNew();
			Position = newlyPosition;
			UpdateManager(tfm);
			// A full refresh goes out even though only one item was added, so subscribers rebuild
			// the whole list. The empty list means no particular items are named.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}
		/// <summary>
		///     <para> Clears the position and creates a temporary totalizing flow meter.
		/// </para>
		/// </summary>
		public void InitializeTemporaryElement()
		{
			// Position -1 makes CurrentElement fall through to m_tempTFM, so editors bind to the
			// temporary meter until it is saved.
			SetPosition(-1, false, false);
			m_tempTFM = ((TotalizingFlowMeterElementManager)ElementManager).NewTotalizingFlowMeterElement();
		}
		/// <summary>
		///     <para> Marks the project dirty and adds a new element.
		/// </para>
		/// </summary>
		public override int AddNew()
		{
			((ProjectBase)CurrentProject).MakeDirty();
			return base.AddNew();
		}
		#endregion   // Methods for Total Totalizing Flow Meter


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
            // This assumes a field definition named "Label" exists. The cast throws if
            // FieldDefinitionNamed returns something that is not IPositioningFieldDefinition.
            IPositioningFieldDefinition idef = (IPositioningFieldDefinition)FieldDefinitionNamed("Label");
            idef.SetValueAt(aposition, alabel);
            ((ProjectBase)CurrentProject).MakeDirty();
            IList col = new ArrayList(1);
            col.Add(aposition);
            // Only the renamed row is reported, with a Name attribute change, so the view can
            // update that single label instead of refreshing the list.
            OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, col, ListViewItemAttributeChangeType.LabelChanged));

            // The rename is committed right after subscribers are notified, so this method always
            // returns true and never reports a failed edit.
            Commit();
            return true;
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
			// An empty label is returned before any field access when there is no project, when
			// the project is closed, or when there are no field definitions yet.
			if (CurrentProject == null) return String.Empty;
			if (CurrentProject != null)
			{
				if (CurrentProject.IsOpen == false) return String.Empty;
			}
			if (FieldDefinitions.Count == 0) return String.Empty;
			IPositioningFieldDefinition idef = 
				FieldDefinitions[0] as IPositioningFieldDefinition;
			// Column 0 is taken to be the label field, which matches the single Label column set
			// up in InitializeColumnDefinitions.
			return (String)idef.GetValueAt(aindex);
		}

		#endregion   // IListViewEditorModel members

		#region Class public properties

		/// <summary>
		///     <para> Returns Element by position, or the temporary element. 
		/// </para>
		/// </summary>
		public TotalizingFlowMeterElement CurrentElement 
		{
			get 
			{
				if ((ElementManager != null)
						&& (Position > -1) && (Position < Count))
				{
					// The index here goes through ElementIdAt(Position), while
					// TotalizingFlowMeterElementAt uses the position directly. Both read from the
					// same Elements() list.
					return (TotalizingFlowMeterElement)((IObjectListManager)ElementManager).Elements()[ElementIdAt(Position)];
				}
				else
				{
					return m_tempTFM;
				}
			}
		}

		/// <summary>
		///     <para> Returns true. 
		/// </para>
		/// </summary>
		public bool SupportsRowLabelEditing 
		{
			get { return true; }
		}
		/// <summary>
		///     <para> Returns false. 
		/// </para>
		/// </summary>
		public bool SupportsCheckBoxes 
		{
			get { return false; }
		}

		#endregion   // Class public properties

		#region Class protected and internal and private methods

		/// <summary>
		/// This runs inside base.AddNew. When a temporary meter exists, the new element takes its
		/// label. Otherwise it keeps whatever label the manager gave it.
		/// </summary>
		protected override void InitializeNewElement(object aoNew)
		{
			// This method is called when adding a new element.
			if (m_tempTFM != null)
			{
				((TotalizingFlowMeterElement)aoNew).Label = m_tempTFM.Label;
			}
		}

		protected override void InitializeColumnDefinitions() 
		{
			ColumnDefinitions.Clear();
			// The Label column is only added once field definitions exist, so FieldDefinitionNamed
			// is not called on an empty set.
			if (FieldDefinitions.Count > 0)
			{
				ColumnDefinitions.Add(new ColumnDefinition(
					FieldDefinitionNamed("Label"), 
					30));
			}
		}

		protected override int DefaultPosition(IDisconnectedElementManager amanager)
		{
			if (amanager != null)
			{
				// An empty manager gives NO_POSITION and a non-empty one starts at the first row.
				// A null manager returns a literal -1 rather than NO_POSITION.
				if (amanager.Count == 0)
				{
					return ElementEditorModelBase.NO_POSITION;
				}
				else
				{
					return 0;
				}
			}
			else
			{
				return -1;
			}
		}

		protected override object[] NewElementArguments()
		{
			return base.NewElementArguments ();
		}

		protected override void RemoveElementIndex(int aiIndex)
		{
			((ProjectBase)CurrentProject).MakeDirty();
			int id = ElementIdAt(aiIndex);
			// The check is on the id from ElementIdAt, but the base removal receives the original
			// index. An invalid id is logged with a stack trace instead of throwing.
			if ((id > NO_POSITION) && (id < Count))
			{
				base.RemoveElementIndex(aiIndex);
			}
			else
			{
				StackTrace stackTrace = new StackTrace(true);
				TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "RemoveElementIndex", "The index " + id + " is invalid.");
				TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "RemoveElementIndex", stackTrace.ToString());
			}
		}

		#endregion    // Class protected methods
	}
}
