/*
 * Extends the domain selection tool for a Windows Forms drawing control. It opens dialogs to edit
 * text and to show a polyline's enclosed area, and it builds context menu items whose Tag holds
 * either the drawing control or the selected drawing object. Each click handler reads that Tag
 * back, gathers the proper domain selection where it needs one, and forwards a command to the
 * parent form UI model given at construction. Graph, add-to-graph and data table commands share
 * one dictionary of element ID to element type ID. Report sends an array of element identifiers
 * filtered by a virtual hook.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Drawing.Support;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Support.ExternalTools;
using Syrofen.Drawing.Control.Support;

namespace Syrofen.Drawing.Control.Tools
{
	public class WindowDomainSelectionTool : DomainSelectionTool
	{
		IGraphicalParentFormUIModel m_parentFormUIModel;

		/// <summary>
		/// Reads the label from the parent form model before chaining, so this overload needs a
		/// non-null model; the other overload takes the label directly.
		/// </summary>
		public WindowDomainSelectionTool(string name, IDomainManager domainManager, IGraphicalParentFormUIModel parentFormUIModel)
			: this(name, domainManager, parentFormUIModel, parentFormUIModel.ApplicationModel.Description.Label)
		{
		}

		public WindowDomainSelectionTool(string name, IDomainManager domainManager, IGraphicalParentFormUIModel parentFormUIModel, string applicationLabel)
			: base(name, domainManager, applicationLabel)
		{
			m_parentFormUIModel = parentFormUIModel;
		}

		protected override void EditTextPrimitive(IDrawingControl drawingControl, ITextDrawingObject textDrawingObject)
		{
			// The editor is seeded with the current text. The dialog is owned by the drawing
			// control only when that control is an IWin32Window; otherwise 'as' gives null and the
			// dialog has no owner.
			var textEditorForm = new TextEditorForm(textDrawingObject.Text);

			if (textEditorForm.ShowDialog(drawingControl as IWin32Window) == DialogResult.OK)
			{
				string textEntered = textEditorForm.Text;

				UndoableTextElementUpdateTextAction updateAction
					= new UndoableTextElementUpdateTextAction(drawingControl.Project, drawingControl, textDrawingObject, textEntered);

				// On OK, the change is run as an undoable action through the project's
				// UndoManager, and the object's Text is then also set directly; Cancel changes
				// nothing.
				updateAction.DoAction(drawingControl.Project.UndoManager);

				textDrawingObject.Text = textEntered;
			}
		}

		protected override void ShowLinePrimitiveEnclosedArea(IDrawingControl drawingControl, ILinePrimitiveDrawingObject linePrimitiveDrawingObject)
		{
			var area = linePrimitiveDrawingObject.GetEnclosedArea();
			// The area is computed once before the dialog opens. It is formatted with the
			// DomainManager's current project presentation settings, not the drawing control's
			// project.
			var polylineAreaForm = new PolylineAreaForm(area, base.DomainManager.CurrentProject.NumericPresentationManager);

			polylineAreaForm.ShowDialog(drawingControl as IWin32Window);
		}

		#region Toolbar and Menus

		protected void GraphSelection(IDrawingControl drawingControl)
		{
			IDictionary selectedElementIDsElementTypeIDs = this.GetSelectedElementIDsElementTypeIDs(drawingControl);
			// Graph, add-to-graph and data table all wrap the same selection dictionary in
			// GraphRequestedEventArgs; only the command type differs.
			ParentFormUIModel.ExecuteCommand(CommandType.Graph, new GraphRequestedEventArgs(selectedElementIDsElementTypeIDs));
		}

		protected IDictionary GetSelectedElementIDsElementTypeIDs(IDrawingControl drawingControl)
		{
			// An empty exclusion dictionary keeps every element type.
			return GetSelectedElementIDsElementTypeIDs(drawingControl, new HmIDToObjectHashtable());
		}

		protected IDictionary GetSelectedElementIDsElementTypeIDs(IDrawingControl drawingControl, IHmIDToObjectDictionary excludedElementTypeIDs)
		{
			// Keys are the drawing objects' ID, and a repeated ID keeps its last type. For
			// example, selection (ID 5, type 2) and (ID 7, type 3) with type 3 excluded gives {5:
			// 2}.
			IList selection = drawingControl.DrawingObjectSelection.GetProperDomainSelection();
			IDictionary idDictionary = new Hashtable(selection.Count);
			for (int i = 0; i < selection.Count; ++i)
			{
				IDrawingObject selectedElement = (IDrawingObject)selection[i];

				if (!excludedElementTypeIDs.Contains(selectedElement.ElementTypeID))
				{
					idDictionary[selectedElement.ID] = selectedElement.ElementTypeID;
				}
			}

			return idDictionary;
		}

		/// <summary>
		/// This method is called by ReportSelection. This is provided as a 
		/// convenience method for derived classes to override. The default 
		/// behavior of this method is to call ParentFormModel.ExecuteCommand.
		/// </summary>
		/// <param name="elementTypeID"></param>
		/// <param name="elementID"></param>
		protected virtual void ReportSelectionImpl(int elementTypeID, int elementID)
		{
			// Sends a two-element object array with the type ID first and the element ID second.
			ParentFormUIModel.ExecuteCommand(CommandType.Report, new object[] { elementTypeID, elementID });
		}

		protected virtual void ReportSelectionImpl(ElementIdentifier [] identifiers)
		{
			// This is the overload ReportSelection calls; the identifiers array may be empty.
			ParentFormUIModel.ExecuteCommand(CommandType.Report, identifiers);
		}

		protected void ReportSelection(IDrawingControl drawingControl)
		{
			IList selection = drawingControl.DrawingObjectSelection.GetProperDomainSelection();
			List<ElementIdentifier> selectedItems = new List<ElementIdentifier>(selection.Count);

			for (int i = 0; i < selection.Count; ++i)
			{
				IDrawingObject selectedElement = (IDrawingObject)selection[i];
									
                // The type ID is cast to DomainElementType for the hook; with the default hook
                // every selected element is kept.
                if (ElementTypeSupportsReporting((DomainElementType)selectedElement.ElementTypeID))
				{
                	// Identifiers here use ElementID, while the graph dictionary keys use ID.
                	selectedItems.Add(new ElementIdentifier(selectedElement.ElementTypeID, selectedElement.ElementID));
				}
			}

			// A Report command is sent even when nothing passes the filter, carrying an empty
			// array.
			ReportSelectionImpl(selectedItems.ToArray());
		}

		/// <summary>
		/// Derived tools override this to leave element types out of reports.
		/// </summary>
		protected virtual bool ElementTypeSupportsReporting(DomainElementType elementType)
		{
			return true;
		}

		protected TaggedMenuItem NewMenuItem_ReportElementResults(IDrawingControl drawingControl)
		{
			TaggedMenuItem menuItem = new TaggedMenuItem();
			// This item's handler ignores the tagged control and sends ElementResults with no
			// arguments.
			menuItem.Text = TextManager.Current["reportElementResults"];
			menuItem.Tag = drawingControl;
			menuItem.Click += new EventHandler(HandleMenuItemElementResults_Click);
			menuItem.Enabled = true;

			return menuItem;
		}

		protected TaggedMenuItem NewMenuItem_Graph(IDrawingControl drawingControl)
		{
			TaggedMenuItem menuItem = new TaggedMenuItem();
			menuItem.Text = TextManager.Current["mldGraphElementMenuItem"];
			menuItem.Tag = drawingControl;
			menuItem.Click += new EventHandler(HandleMenuItemGraph_Click);
			menuItem.Enabled = true;

			return menuItem;
		}

		protected TaggedMenuItem NewMenuItem_DataTable(IDrawingControl drawingControl)
		{
			return NewMenuItem_DataTable(drawingControl, true);
		}

		protected TaggedMenuItem NewMenuItem_DataTable(IDrawingControl drawingControl, bool allowGraph)
		{
			TaggedMenuItem menuItem = new TaggedMenuItem();
			menuItem = new TaggedMenuItem();
			menuItem.Text = TextManager.Current["mldDataTableMenuItem"];
			menuItem.Tag = drawingControl;
			menuItem.Click += new EventHandler(HandleMenuItemDataTable_Click);
			// The enabled state comes only from allowGraph.
			menuItem.Enabled = allowGraph;

			return menuItem;
		}

		protected TaggedMenuItem NewMenuItem_AddToGraph(IDrawingControl drawingControl)
		{
			TaggedMenuItem menuItem = new TaggedMenuItem();
			menuItem = new TaggedMenuItem();
			menuItem.Text = TextManager.Current["mldAddToGraphMenuItem"];
			menuItem.Tag = drawingControl;
			menuItem.Click += new EventHandler(HandleMenuItemAddToGraph_Click);
			// Casts the project to ProjectBase, so the project must derive from it; the item is
			// enabled only when the project's GraphElementManager holds at least one element.
			menuItem.Enabled = ((ProjectBase)drawingControl.Project).GraphElementManager.Count > 0;

			return menuItem;
		}

		protected IGraphicalParentFormUIModel ParentFormUIModel
		{
			get { return m_parentFormUIModel; }
		}

		protected TaggedMenuItem NewMenuItem_Report(IDrawingControl drawingControl)
		{
			TaggedMenuItem menuItem = new TaggedMenuItem();
			menuItem.Text = TextManager.Current["mldReportElementMenuItem"];
			menuItem.Tag = drawingControl;
			menuItem.Click += new EventHandler(HandleMenuItemReport_Click);
			menuItem.Enabled = true;

			return menuItem;
		}

		protected TaggedMenuItem NewMenuItem_CreatePrototype(IDrawingControl drawingControl, IDrawingObject domainElementSelection)
		{
			TaggedMenuItem menuItem = new TaggedMenuItem();
			menuItem.Text = TextManager.Current["CreatePrototypeFromElement"];
			// The Tag holds the selected drawing object rather than the control, because the click
			// handler builds the identifier from it.
			menuItem.Tag = domainElementSelection;
			menuItem.Click += new EventHandler(HandleCreatePrototypeFromElement_Click);
			menuItem.Enabled = true;

			return menuItem;
		}

		protected bool ShouldAddMergeNodesMenuitem(IDomainProject currentProject, IDrawingObject domainElementSelection)
		{
			// Looks up the shape type through the data set's type description; only the three
			// point-like shapes below return true.
			DomainElementShapeType domainElementShapeType = currentProject.DomainDataSet.DomainDataSetType().DomainElementType(domainElementSelection.ElementTypeID).DomainElementShapeType();
			switch (domainElementShapeType)
			{
				case DomainElementShapeType.Point:
				case DomainElementShapeType.Labeled_Point_Icon:
				case DomainElementShapeType.Point_With_Code:
					return true;
			}
			return false;
		}

		protected TaggedMenuItem NewMenuItem_MergeNodesInCloseProximity(IDrawingControl drawingControl, IDrawingObject domainElementSelection)
		{
			TaggedMenuItem menuItem = new TaggedMenuItem();
			menuItem.Text = TextManager.Current["MergeNodesInCloseProximity"];
			// Like the prototype item, the Tag holds the selected object that the handler reads
			// back.
			menuItem.Tag = domainElementSelection;
			menuItem.Click += new EventHandler(this.HandleMergeNodesInCloseProximity_Click);
			
			return menuItem;
		}

		protected TaggedMenuItem NewMenuItem_EditGroup(IDrawingControl drawingControl)
		{
			TaggedMenuItem menuItem = new TaggedMenuItem();
			menuItem.Text = TextManager.Current["EditGroupMenuItem"];
			menuItem.Tag = drawingControl;
			// The handler sends EditGroupSelection with no arguments, so the tagged control is not
			// read.
			menuItem.Click += new EventHandler(this.HandleEditGroup_Click);

			return menuItem;
		}

		#endregion Toolbar and Menus

		#region Utility Methods

		private void AddSelectionToGraph(IDrawingControl drawingControl)
		{
			IDictionary selectedElementIDsElementTypeIDs = this.GetSelectedElementIDsElementTypeIDs(drawingControl);
			ParentFormUIModel.ExecuteCommand(CommandType.AddToGraph, new GraphRequestedEventArgs(selectedElementIDsElementTypeIDs));
		}

		private void TableSelection(IDrawingControl drawingControl)
		{
			IDictionary selectedElementIDsElementTypeIDs = this.GetSelectedElementIDsElementTypeIDs(drawingControl);
			ParentFormUIModel.ExecuteCommand(CommandType.DataTable, new GraphRequestedEventArgs(selectedElementIDsElementTypeIDs));
		}

		#endregion Utility Methods

		#region Event Handlers

		private void HandleMenuItemReport_Click(object sender, EventArgs e)
		{
			// Sender and Tag are cast directly, so this handler works only with items built by
			// NewMenuItem_Report.
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			ReportSelection((IDrawingControl)menuItem.Tag);
		}

		private void HandleMenuItemElementResults_Click(object sender, EventArgs e)
		{
            // With no parent model, the click does nothing.
            if (ParentFormUIModel != null)
            {
			    ParentFormUIModel.ExecuteCommand(CommandType.ElementResults);
            }
		}

		private void HandleMenuItemGraph_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			IDrawingControl drawingControl = (IDrawingControl)menuItem.Tag;
			this.GraphSelection(drawingControl);
		}

		private void HandleMenuItemDataTable_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			IDrawingControl drawingControl = (IDrawingControl)menuItem.Tag;		
			TableSelection(drawingControl);
		}

		private void HandleMenuItemAddToGraph_Click(object sender, EventArgs e)
		{
			TaggedMenuItem menuItem = (TaggedMenuItem)sender;
			IDrawingControl drawingControl = (IDrawingControl)menuItem.Tag;
			AddSelectionToGraph(drawingControl);
		}

		private void HandleCreatePrototypeFromElement_Click(object sender, EventArgs e)
		{
			if (ParentFormUIModel != null)
			{
				IDrawingObject selectedObject = (IDrawingObject)((TaggedMenuItem)sender).Tag;
				// The identifier is rebuilt from the tagged object at click time and wrapped in
				// CreatePrototypeEventArgs.
				ElementIdentifier identifier = new ElementIdentifier(selectedObject.ElementTypeID, selectedObject.ElementID);
				ParentFormUIModel.ExecuteCommand(CommandType.CreatePrototypeFromElement, new CreatePrototypeEventArgs(identifier));
			}
		}

		private void HandleMergeNodesInCloseProximity_Click(object sender, EventArgs e)
		{
			if (ParentFormUIModel != null)
			{
				IDrawingObject selectedObject = (IDrawingObject)((TaggedMenuItem)sender).Tag;
				ElementIdentifier identifier = new ElementIdentifier(selectedObject.ElementTypeID, selectedObject.ElementID);
				// Unlike the prototype command, the identifier is passed bare rather than wrapped
				// in event args.
				ParentFormUIModel.ExecuteCommand(CommandType.MergeNodesInCloseProximityTool, identifier);
			}
		}

		private void HandleEditGroup_Click(object sender, EventArgs e)
		{
			if ( ParentFormUIModel != null )
			{
				ParentFormUIModel.ExecuteCommand(CommandType.EditGroupSelection);
			}
		}

		#endregion Event Handlers
	}
}
