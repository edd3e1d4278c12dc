/*
 * Backs a checkbox list of modeling elements that shows one label column, for picking the elements
 * a batch run covers. The constructor builds the column, stores the run type and selected id, and
 * marks the model initialized. It then loads saved column widths and last fills the element ids,
 * since InitializeElementIds leaves the list empty until IsInitialized is true. Check states live
 * in a dictionary on the project's batch run storage element, keyed by element id rather than row.
 * Commit saves column widths before the base commit.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
	public class BatchRunListViewEditorModel :
		SelectableDomainElementTableEditorModelBase,IBatchRunListViewEditorModel
	{
		#region Member variables
		private IScenarioEventChannel scenarioeventchannel;
		private BatchRunType           m_typeBatchRun;
		private int                     m_intSelectedId;
		/// <summary>
		/// Sized for the single Label column added by InitializeColumnDefinitions.
		/// </summary>
		private IList columndefinitions = new ArrayList(1);
		#endregion

		#region constructor
		public BatchRunListViewEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, 
			DomainElementEventChannel	achannel,	UndoManager aundomanager, 
			IDomainProject project, IScenarioEventChannel scenarioeventchannel , 
			BatchRunType atypeBatchRun, int aintSelectedId):
			base("BatchRunListViewEditorModel",(int)ModelType.SelectableTableEditorModel,amanager,
			anpm, achannel,aundomanager,project)
		{
			this.scenarioeventchannel = scenarioeventchannel;
			InitializeColumnDefinitions();
			m_typeBatchRun = atypeBatchRun;
			m_intSelectedId = aintSelectedId;
			IsInitialized = true;
			LoadColumnWidths();
			InitializeElementIds();
		}
		#endregion

		#region ICommitModel Members
		public override int Commit()
		{
			SaveColumnWidths();
			return base.Commit ();
		}
		#endregion

		#region IBatchRunListViewEditorModel Members
		public void Refresh()
		{
			// Reports a full reset with an empty change list, so views reload every row.
			this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset,new ArrayList()));
		}

		public void SelectAll()
		{
			// Checks every row and reports all row indexes as modified in one event; with zero
			// rows the event carries an empty list.
			IList items = new ArrayList(this.Count);
			for (int i = 0; i < this.Count; i++)
			{
				this.SetCheckedAt(i, true);
				items.Add(i);
			}

			this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, items));
		}

		public void ClearSelection()
		{
			IList items = new ArrayList(this.Count);
			for (int i = 0; i < this.Count; i++)
			{
				this.SetCheckedAt(i, false);
				items.Add(i);
			}

			this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, items));
		}
		#endregion

		#region Private Methods

		protected virtual void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Label"),20));
		}
		/// <summary>
		/// Widths are stored under this model's full type name, so a subclass keeps its widths
		/// apart from this class.
		/// </summary>
		private void LoadColumnWidths()
		{
			((DomainProjectBase)this.Project).TableWidthsManager.ReadColumnWidths(this.GetType().FullName, this);
		}

		private void SaveColumnWidths()
		{
			((DomainProjectBase)this.Project).TableWidthsManager.WriteColumnWidths(this.GetType().FullName, this);
		}

		#endregion

		#region ILabeledTableEditorModel Members

		public Syrofen.Domain.ModelingElementCollection CheckedItems()
		{
			// Rows are visited in order, so the result follows row order. Each checked id is
			// resolved back to its element through the manager.
			Syrofen.Domain.ModelingElementCollection elementcollection = new ModelingElementCollection(Count);
			for(int i=0; i < Count; i++)
			{
				if(GetCheckedAt(i))
				{
					elementcollection.Add(Manager.Element(ElementIdAt(i)));
				}
			}
			return elementcollection;
		}

		public bool GetCheckedAt(int aposition)
		{
			// An element whose id has never been set in the dictionary counts as unchecked.
			return CheckSettings.ContainsKey(ElementIdAt(aposition)) &&
				CheckSettings[ElementIdAt(aposition)];
		}

		public int GetIndexOfImageAt(int aposition)
		{
			return 0;
		}

		public bool SetRowLabelAt(int aposition, string alabel)
		{
			// An empty label is refused with false, but null passes on to the field definition.
			// The Label definition must implement IPositioningFieldDefinition or the cast throws.
			if(alabel != null && alabel.Length < 1) return false;
			IPositioningFieldDefinition fd = (IPositioningFieldDefinition)FieldDefinitionNamed("Label");
			fd.SetValueAt(aposition,alabel);
			return true;
		}

		public bool SetCheckedAt(int aposition, bool aboolchecked)
		{
			// Adds the key on first use and overwrites it afterwards, so repeated calls never hit
			// a duplicate-key error. The result is always true.
			if (CheckSettings.ContainsKey(ElementIdAt(aposition)))
			{
				CheckSettings[ElementIdAt(aposition)] = aboolchecked;
			}
			else
			{
				CheckSettings.Add(ElementIdAt(aposition), aboolchecked);
			}

			return true;
		}

		private void OnScenarioComputed()
		{
		}

		public string GetRowLabelAt(int aindex)
		{
			// Reads the label straight from the manager's Label field by element id, not through
			// the column's field definition.
			IField field = this.Manager.ModelingElementField("Label");
			return (string)field.GetValue(this.ElementIdAt(aindex));
		}
		#endregion

		#region Lists and grid properties
		public override bool AllowEdit
		{
			get{ return false;}
		}
	
		public override bool AllowNew
		{
			get{ return false;}
		}

		public override bool AllowRemove
		{
			get{ return false;}
		}

		public bool SupportsRowLabelEditing
		{
			get{ return false; }
		}

		public bool SupportsCheckBoxes
		{
			get{ return true; }
		}
		public bool SupportsRowReordering
		{
			get{ return false; }
		}
		public bool SupportsColumnReordering
		{
			get{ return false; }
		}
		public bool SupportsSorting
		{
			get{ return true;}
		}
		/// <summary>
		/// This collection contains all column definitions
		/// </summary>
		public IList ColumnDefinitions
		{
			get{return columndefinitions;}
		}

		public bool SupportsColumnWidthResizing
		{
			get{ return false;}
		}

		public bool SupportsColumnLabelEditing
		{
			get{ return false;}
		}
		public bool SupportsRowHeightResizing
		{
			get{ return false;}
		}
		#endregion


		#region Private overridables
		protected override void InitializeFieldDefinitions()
		{
			IEditField m_modelingelementfield=null;
			// The manager's Label field must implement IEditField. Its name and default value
			// become the definition's name and default.
			m_modelingelementfield = (IEditField)this.Manager.ModelingElementField("Label");
			FieldDefinitions.Add(new DomainFieldDefinition(this,m_modelingelementfield,m_modelingelementfield.Name, 
				m_modelingelementfield.DefaultValue));
		}

		protected override void InitializeElementIds()
		{
			if(!IsInitialized)
			{
				ElementIds = new HmIDCollection(0);
				return;
			}
			ElementIds = new HmIDCollection(this.Manager.Count);
			ModelingElementCollection hierarchy = null;
			// All takes every id from the manager, Children takes only the direct children of
			// SelectedId, and Hierarchy takes SelectedId plus all its descendants. Any other run
			// type keeps the empty collection sized to the manager's count.
			switch(BatchRunType)
			{
				case BatchRunType.All: 
					ElementIds = this.Manager.ElementIDs();
					break;
				case BatchRunType.Children: 
                    hierarchy = ((ITreeElementManager)Manager).ChildrenOfElement(SelectedId);
					break;
				case BatchRunType.Hierarchy:
					hierarchy = new ModelingElementCollection();
					hierarchy = GetHierarchy(SelectedId, hierarchy);
					break;
			}
			// Only the Children and Hierarchy cases set hierarchy, and this rebuilds ElementIds
			// from those elements in collection order.
			if(hierarchy!=null)
			{
				ElementIds = new HmIDCollection(hierarchy.Count);
				foreach (IModelingElement element in hierarchy)
				{
					ElementIds.Add(element.Id);
				}
			}
		}

		/// <summary>
		/// Depth-first collection that adds an element before its children and skips elements
		/// already collected. For root 5 with children 7 and 8, where 7 has child 9, the order is
		/// 5, 7, 9, 8.
		/// </summary>
		private Syrofen.Domain.ModelingElementCollection GetHierarchy(int aintSelectedId, 
			Syrofen.Domain.ModelingElementCollection acollection)
		{
			IModelingElement element = this.Manager.Element(aintSelectedId);
			if (!acollection.Contains(element))
			{
				acollection.Add(element);
			}
            

            ModelingElementCollection children = ((ITreeElementManager)Manager).ChildrenOfElement(aintSelectedId);
			
			foreach (IModelingElement childelement in children)
			{
				GetHierarchy(childelement.Id, acollection);
			}
			return acollection;
		}
		#endregion



		protected ScenarioEventChannel ScenarioEventChannel
		{
			get { return (ScenarioEventChannel)scenarioeventchannel; }
		}

		protected bool IsInitialized
		{
			get { return m_boolIsInitialized; }
			set { m_boolIsInitialized = value; }
		}
		protected BatchRunType BatchRunType
		{
			get {return m_typeBatchRun;}
			set {m_typeBatchRun=value;}
		}
		protected int SelectedId
		{
			get {return m_intSelectedId; }
			set {m_intSelectedId=value; }
		}
		protected IDictionary<int, bool> CheckSettings
		{
			// The dictionary belongs to the project's storage element, so check states outlive
			// this model and are shared with anything else reading it.
			get {return ((DomainProjectBase) Project).ScenarioBatchRunStorageElement.CheckedItems; }
		}
		
		#region Member Variables

		private bool m_boolIsInitialized;

		#endregion
	}
}
