/*
 * Drives a docked element symbology panel: a tree of element-type layers, groups, annotation
 * definitions and color-coding definitions, whose edits are pushed to the drawing through an
 * IFeatureAnnotationManager. Dialogs, context-menu commands and zoom commands read or change rows
 * in the project's ElementSymbologyManagerCollection, then call the feature manager and refresh
 * the tree editor model. That tree editor model is created by NewTreeEditorModel, and most members
 * need it to exist. Scenario, format and active-symbology-definition events re-derive annotation
 * and color coding, batching drawing updates between BeginUpdateFeatures and EndUpdateFeatures.
 * Several refreshes switch the active symbology definition to read per-definition values and
 * restore it in a finally block. Color-coding legends and their viewer forms are tracked per
 * project by color-coding definition ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Library;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Mapping.Application
{
	/// <summary>
	/// Subclasses supply the name and images of each root element-type node through the four
	/// abstract members. They may also override the virtual manager properties,
	/// SupportsColorCoding, UseRootNodeOrder, SelectionSetID, OwnerWindow and TreeNodeMenuRequested
	/// to change what the tree shows and offers.
	/// </summary>
	public abstract class ElementSymbologyUserControlModel : SyrofenDockingUserControlModel, IMessageHandler
	{
		#region Events

		/// <summary>
		/// Signature for ElementsChanged; the event args carry the changed element, its parent tree
		/// node and the kind of change.
		/// </summary>
		public delegate void ElementSymbologyEventHandler(object sender, ElementSymbologyEventArgs e);

		/// <summary>
		/// Raised only through NotifyElementsChanged, which passes this model as sender. In this
		/// class the color-coding add dialog calls it, both when the dialog is confirmed and when a
		/// previewed definition is kept after a cancel.
		/// </summary>
		public event ElementSymbologyEventHandler ElementsChanged;
		/// <summary>
		/// Raised after the single-element symbology definitions editor is brought in line with the
		/// active symbology definition. This happens on project open or change through
		/// RefreshEditorModel, and at every exit of the active-definition-changed handler.
		/// </summary>
		public event CommandDelegate SymbologyDefinitionIDChanged;

		/// <summary>
		/// Relays FormatChanged from the current project's NumericPresentationManager. The
		/// subscription is made on project open by InitializeProjectEvents and removed on project
		/// close by DisposeProjectEvents.
		/// </summary>
		public event FormatChangeHandler FormatChanged;
		/// <summary>
		/// Relays ScenarioChanged from the application's scenario event channel. It is subscribed
		/// in InitializeEvents and detached in DisposeEvents; the relay itself redraws nothing.
		/// </summary>
		public event ScenarioManagerChangeHandler ScenarioChanged;
		#endregion

		#region Members

		/// <summary>
		/// Drawing-side gateway. Visibility, zoom limits, annotation, color coding, legends and
		/// redraw batching go through it, and it also answers platform questions such as the
		/// current zoom and support for drawing styles.
		/// </summary>
		private IFeatureAnnotationManager m_featureManager;
		private IGraphicalGlobalUserOptions m_graphicalOptions;

		/// <summary>
		/// Element type IDs handed in at construction. Besides being exposed by
		/// DomainElementTypeIDs, here they only set the initial capacity of the per-element-type
		/// dictionaries built in OnScenarioChanged.
		/// </summary>
		private HmIDCollection m_domainElementTypeIDs;

		/// <summary>
		/// Tree editor created by NewTreeEditorModel. Most members dereference it without a null
		/// check, so NewTreeEditorModel must run before dialogs, menus, project events or
		/// CanSupportTransparency are used. Only Dispose, RefreshTreeNodes,
		/// GetActiveSelectionEditorModel and DisposeEvents test it for null.
		/// </summary>
		private ElementSymbologyTreeEditorModel m_editormodel;

		/// <summary>
		/// Checkbox states of the annotation properties dialog. They are read back after each
		/// ShowAnnotationDialog and handed to the next one, so the last choice carries over between
		/// dialogs; both start checked.
		/// </summary>
		private bool m_offsetChecked = true;
		private bool m_multiplierChecked = true;

		/// <summary>
		/// Number of images the root image list already held when GetImageList appended this
		/// class's icons. Every non-root image index, including UnavailableImageIndex, is an offset
		/// from this value.
		/// </summary>
		private int m_ImageIndexStart;

		/// <summary>
		/// Viewer-form map of the current project, keyed by color-coding definition ID with the
		/// open viewer form as value. It stays null until UpdateColorCodingViewerFormMap first
		/// runs, and every later call to that method reselects it.
		/// </summary>
		private IDictionary m_colorCodingViewerFormMap;
		/// <summary>
		/// One viewer-form Hashtable per project object, created on demand by
		/// UpdateColorCodingViewerFormMap, so viewers of different projects never share keys.
		/// </summary>
		private IDictionary m_colorCodingViewerProjectMap = new Hashtable(5);

		/// <summary>
		/// Built on first read of SymbologyDefinitionsSingleElementEditorModel and kept for the
		/// life of this model.
		/// </summary>
		private SymbologyDefinitionsSingleElementEditorModel m_symbologyDefinitionsSingleElementEditorModel;
		/// <summary>
		/// Cache mapping each element type ID to the Node, Link or Polygon tree node type.
		/// GetGeometryType fills it from the current project on its first call and reuses it
		/// afterward.
		/// </summary>
		private Dictionary<int,ElementSymbologyTreeNodeType> m_elementTypeIdToTreeNodeTypeMap = null;
		/// <summary>
		/// Built on first read of CopyPasteManager, with this model as its owner.
		/// </summary>
		private ElementSymbologyCopyPasteManager m_copyPasteManager;
		#endregion
		
		#region Constructors

		/// <summary>
		/// A panel without a parent form: its context menu offers only zoom to layer.
		/// </summary>
		public ElementSymbologyUserControlModel(string astringName, IDomainApplicationModel amodel, HmIDCollection domainElementTypeIDs,
			IFeatureAnnotationManager featureManager, IGraphicalGlobalUserOptions graphicalOptions)
			: this(astringName, amodel, domainElementTypeIDs, featureManager, graphicalOptions, null)
		{
		}

		/// <summary>
		/// Only stores its arguments. The tree editor model, image offsets and event subscriptions
		/// come later from NewTreeEditorModel. A null parentFormUIModel leads TreeNodeMenuRequested
		/// to build the reduced element-type menu.
		/// </summary>
		public ElementSymbologyUserControlModel(string astringName, IDomainApplicationModel amodel, 
													HmIDCollection domainElementTypeIDs, 
													IFeatureAnnotationManager featureManager, 
													IGraphicalGlobalUserOptions graphicalOptions,
                                                    IParentFormUIModel parentFormUIModel)
			: base(astringName, amodel)
		{
            ParentFormUIModel = parentFormUIModel;
			m_featureManager = featureManager;
			m_graphicalOptions = graphicalOptions;

			m_domainElementTypeIDs = domainElementTypeIDs;
		}
		#endregion

		#region Abstract Members

		public abstract string GetDomainElementName(int aDomainElementID);
		/// <summary>
		/// Base list for the tree's images. GetImageList appends its annotation, color-coding,
		/// folder and unavailable icons after the images returned here, or starts a new list when
		/// this returns null.
		/// </summary>
		public abstract ImageList GetRootNodeImageList();
		/// <summary>
		/// Image index for an element-type root node. GetImageIndex uses it instead of the offset
		/// scheme that serves the other node kinds.
		/// </summary>
		public abstract int GetRootNodeImageIndex(int aDomainElementID);
		public abstract int GetRootNodeDisabledImageIndex(int aDomainElementID);
		#endregion

        public void CopyToClipboard(ITreeNodeModel item)
        {
            // Copy and paste both go through CopyPasteManager, so the first call to either one
            // builds that manager.
            CopyPasteManager.CopyToClipboard(item);
        }

        public void PasteFromClipboard(ElementSymbologyTreeNodeModel newParent)
        {
            CopyPasteManager.PasteFromClipboard(newParent);
        }

		public override void Dispose()
		{
			// The tree editor model is disposed and dropped first. Then the application-level
			// scenario and symbology-definition subscriptions are detached, and only after that
			// does the base class dispose.
			if (m_editormodel != null)
			{
				m_editormodel.Dispose();
				m_editormodel = null;
			}
			DisposeEvents();
			base.Dispose();
		}

		public DialogResult AddAnnotationDialog(ElementSymbologyTreeNodeModel parentNode, string helpID)
		{
            this.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ViewElementSymbology);

			ElementSymbologyAnnotationDefinitionManager manager = ElementSymbologyAnnotationDefinitionManager;
			// The manager position is saved so that a cancelled dialog can put it back after the
			// provisional row is deleted.
			int pos = manager.Position;
			// AddChild appends a provisional annotation row and, through the ref parameter, swaps
			// parentNode for its owning group or element-type node. The form model below therefore
			// takes the element type of that owning node.
			int newPosition = AddChild(manager, ref parentNode);

			// The new-annotation form starts with offset and multiplier unchecked and isNew set.
			// ShowAnnotationDialog differs here: it passes the remembered checkbox states.
			AnnotationPropertiesFormModel formmodel = NewAnnotationPropertiesFormModel(parentNode.ElementSymbology.ElementTypeID, parentNode, false, false, helpID, true);
			// The editor is bound to SelectionSetID, which is -1 unless a subclass overrides it.
			formmodel.ElementSymbologyAnnotationDefinitionEditorModel.SetSelectionSetID(SelectionSetID);
			AnnotationCreationForm form = new AnnotationCreationForm(formmodel);

			DialogResult result = DialogResult.Cancel;
			result = FormLibrary.ShowDialog(form, this.OwnerWindow, false);

			// The row survives when the dialog ends with OK or when the annotation was applied
			// from inside the dialog. Only a dialog closed without OK and without an apply
			// discards it.
			if (result != DialogResult.OK && !form.AnnotationApplied)
			{
				//Don't add annotation to the editor if cancelled
                RemoveChild(manager, newPosition);
				// Restoring the saved position matters because the editor and property editor
				// models in this class read the manager's current row.
				manager.Position = pos;
			}
			else
			{
				//Add undoable action for new annotation.
                UndoableAnnotationAddAction undoableAnnotationAction = new UndoableAnnotationAddAction((ElementSymbologyAnnotationDefinition)manager.ElementAt(manager.Count - 1), this);
                // The undo action takes the manager's last element, so it relies on AddChild
                // having appended the provisional row at the end.
                undoableAnnotationAction.DoAction(this.CurrentProject.UndoManager);
			}
            form.Dispose();
			return result;
		}

		public void SuspendRedraw()
		{
			m_featureManager.BeginUpdateFeatures(CurrentProject);
		}

		public void ResumeRedraw()
		{
			m_featureManager.EndUpdateFeatures(CurrentProject, true);
		}

		public DialogResult AddColorCodingDialog(ElementSymbologyTreeNodeModel parentNode, string helpID)
		{
            this.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ViewElementSymbology);

			// Uses the same provisional-row pattern as AddAnnotationDialog: the position is saved
			// and a row is appended under the owning parent.
			ElementSymbologyColorCodingDefinitionManager manager = ElementSymbologyColorCodingDefinitionManager;
			int pos = manager.Position;
			int newPosition = AddChild(manager, ref parentNode);

			DialogResult result = DialogResult.Cancel;

			// AddChild returns -1 when the node has no group or element-type ancestor. In that
			// case no row was added, no dialog is shown, and Cancel is returned.
			if (newPosition > -1)
			{
				// The dialog is captioned with the owning node's label, because AddChild has
				// already replaced parentNode.
				ColorCodingPropertiesFormModel formmodel = NewColorCodingDialogFormModel(parentNode.Label, parentNode.ElementSymbology.ElementTypeID);

				ColorCodingPropertiesForm form = new ColorCodingPropertiesForm(formmodel, DomainApplicationModel, ElementSymbologyEditType.Create, helpID);

				result = FormLibrary.ShowDialog(form, this.OwnerWindow, false);

				if (result != DialogResult.OK)
				{
					// A previewed definition has already been drawn, so on a non-OK close it is
					// kept. Its color coding is recomputed and ElementsChanged reports it as
					// added, but no undo action is recorded for it.
					if (form.Previewed)
					{
						formmodel.ElementSymbologyColorCodingDefinitionEditorModel.RefreshColorCoding();
						ElementSymbologyColorCodingDefinition addedColorCoding = (ElementSymbologyColorCodingDefinition)manager.ElementAt(manager.Count - 1);
						NotifyElementsChanged(addedColorCoding, parentNode, ElementSymbologyChangeType.ElementAdded);
					}
					else
					{
						// An unpreviewed definition is deleted and the manager position restored,
						// leaving the rows as they were before the dialog opened.
						RemoveChild(manager, newPosition);
						manager.Position = pos;
					}
				}
				else
				{
					//Add undoable action for new color-coding action
					UndoableColorCodingAddAction undoableColorCodingAction = new UndoableColorCodingAddAction((ElementSymbologyColorCodingDefinition)manager.ElementAt(manager.Count - 1), this);
					// On OK the undo action records the manager's last element, which is the row
					// appended above. ElementsChanged is raised for it afterwards.
					undoableColorCodingAction.DoAction(this.CurrentProject.UndoManager);

					//Notify Events
					ElementSymbologyColorCodingDefinition addedColorCoding = (ElementSymbologyColorCodingDefinition)manager.ElementAt(manager.Count - 1);
					NotifyElementsChanged(addedColorCoding, parentNode, ElementSymbologyChangeType.ElementAdded);
				}
                form.Dispose();
			}
             
			return result;
		}

		public void AddGroup(ElementSymbologyTreeNodeModel parentNode)
		{
			// Even from an annotation or color-coding node, the folder is added under the nearest
			// group or element-type ancestor found by GetOwningParentNode.
			parentNode = GetOwningParentNode(parentNode);

            UndoableSymbologyFolderAddAction undoableFolderAdd = new UndoableSymbologyFolderAddAction(parentNode, this);
            // Running the add through the project's UndoManager makes the new folder undoable.
            undoableFolderAdd.DoAction(this.CurrentProject.UndoManager); 
		}

        public void ShowColorCodingDialog(ElementSymbologyTreeNodeModel node, string helpID)
		{
			// The dialog edits the color-coding manager's current row in Modify mode. The node
			// supplies only the caption and the element type.
			ColorCodingPropertiesFormModel formmodel = NewColorCodingDialogFormModel(node.Label, node.ElementSymbology.ElementTypeID);
			ColorCodingPropertiesForm form = new ColorCodingPropertiesForm(formmodel, this.DomainApplicationModel, ElementSymbologyEditType.Modify, helpID);

			//Attach Event
			form.ApplyClicked += new EventHandler(delegate(Object s, EventArgs evt) {
				UpdateColorCodingLegend(node);
			});

            DialogResult result = FormLibrary.ShowDialog(form, this.OwnerWindow, false);
            form.Dispose();

			// Only OK redraws the element type's color coding for every scenario and definition
			// pair in use, rebuilds the legend and marks the project dirty. A cancel leaves the
			// drawing as the last Apply or preview left it.
			if (result == DialogResult.OK)
			{
				RefreshColorCoding(node.ElementSymbology.ElementTypeID);
				UpdateColorCodingLegend(node);
				((ProjectBase)CurrentProject).MakeDirty();
			}

			// The tree is refreshed whatever the result, so node labels and images follow anything
			// applied while the dialog was open.
			m_editormodel.RefreshTreeNodes(false);
		}

		public void ShowAnnotationDialog(ElementSymbologyTreeNodeModel node, string helpID)
		{
			//Get any parent that has a domain element type specified
			ElementSymbologyTreeNodeModel parent = node;
			// Climbs from the clicked node to the nearest Group, Link, Node or Polygon node, the
			// same walk as GetOwningParentNode. For example, an annotation node inside a group
			// resolves to that group.
			while (parent != null && (parent.Type != (int)ElementSymbologyTreeNodeType.Group && 
					parent.Type != (int)ElementSymbologyTreeNodeType.LinkElementType && 
					parent.Type != (int)ElementSymbologyTreeNodeType.NodeElementType &&
					parent.Type != (int)ElementSymbologyTreeNodeType.PolygonElementType))
			{
				parent = parent.Parent;
			}

			// The remembered offset and multiplier choices seed the form. isNew is false, so the
			// form edits the existing definition.
			AnnotationPropertiesFormModel formmodel = NewAnnotationPropertiesFormModel(parent.ElementSymbology.ElementTypeID, parent, m_offsetChecked, m_multiplierChecked, helpID, false);


            AnnotationPropertiesForm form = new AnnotationPropertiesForm(formmodel, this);

			DialogResult result = FormLibrary.ShowDialog(form, this.OwnerWindow, false);
			// The checkbox states are read back before the form is disposed, so the next call
			// starts from them.
			m_offsetChecked = form.OffsetChecked;
			m_multiplierChecked = form.MultiplierChecked;
            form.Dispose();

			if (result == DialogResult.OK)
			{
				((ProjectBase)CurrentProject).MakeDirty();
			}

			m_editormodel.RefreshTreeNodes(false);
			// Assigning the selected node to itself after the refresh makes its setter run again
			// against the refreshed tree.
			m_editormodel.SelectedNodeModel = m_editormodel.SelectedNodeModel;
		}

		/// <summary>
		/// This method allows you to set the minimum annotation visibility zoom.
		/// </summary>
		/// <param name="node">Node to customize annotation visibility for</param>
		public void SetMinimumZoom(ElementSymbologyTreeNodeModel node)
		{
			// The node's element type chooses the node, link or polygon manager through
			// GetGeometryType. The row written is whichever row that manager is currently
			// positioned on.
			int elementTypeID = node.ElementSymbology.ElementTypeID;
			ElementSymbologyElementTypeManager manager = GetElementTypeManager(elementTypeID);
			// Each zoom field is found by name and cast with as. If the manager lacks any one of
			// the three, the method changes nothing.
			IEditField zoomDependentVisibilityField = manager.FieldNamed("ZoomDependentVisibilityEnabled") as IEditField;
			IEditField minimumZoomThresholdField = manager.FieldNamed("MinimumZoomThreshold") as IEditField;
			IEditField maximumZoomThresholdField = manager.FieldNamed("MaximumZoomThreshold") as IEditField;
            // The active symbology definition ID scopes every drawing update below to the
            // definition currently in use.
            int symbologyDefinitionId = ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;

			if (zoomDependentVisibilityField != null && minimumZoomThresholdField != null && maximumZoomThresholdField != null)
			{
				//Get Current Zoom
				double minZoom = m_featureManager.GetCurrentZoom();

				//Update - 1) Symbology Manager, 2) this
				minimumZoomThresholdField.SetValue(manager.Position, minZoom);
				// Setting a minimum also turns zoom-dependent visibility on, even if it was off
				// before.
				zoomDependentVisibilityField.SetValue(manager.Position, true);

                // This is a hack.  It is done here because after the field values are update above, there is a complicated chain of events that gets triggered
                //     by FeatureManager.UpdateZoomDependentVisibility below.
                //     Another way to handle this, which is more in line to the intended patterns in the code, would be to set the values directly in the manager and
                //     triggered an event indicating that there was a change.
                double maxZoom = (double)maximumZoomThresholdField.GetValue(manager.Position);
                // The stored maximum and the three apply flags are read from the manager row, so
                // the drawing receives the full range and flag set rather than the new minimum
                // alone.
                bool applyToLayerSymbol = (bool)manager.FieldNamed("ApplyZoomThresholdToLayerSymbol").GetValue(manager.Position);
                bool applyToDecorations = (bool)manager.FieldNamed("ApplyZoomThresholdToDecorations").GetValue(manager.Position);
                bool applyToAnnotation = (bool)manager.FieldNamed("ApplyZoomThresholdToAnnotation").GetValue(manager.Position);
                // The layer symbol, all decorations and the annotation each get their own call,
                // each gated by its own apply flag, with the same minimum and maximum.
                m_featureManager.UpdateZoomDependentVisibility(this.CurrentProject, symbologyDefinitionId, elementTypeID, applyToLayerSymbol, minZoom, maxZoom);
                m_featureManager.UpdateSubObjectZoomDependentVisibility(this.CurrentProject, symbologyDefinitionId, elementTypeID, SubDrawingObject.AllDecorations, 
                    applyToDecorations, minZoom, maxZoom);
                m_featureManager.UpdateSubObjectZoomDependentVisibility(this.CurrentProject, symbologyDefinitionId, elementTypeID, SubDrawingObject.Annotation, 
                    applyToAnnotation, minZoom, maxZoom);

				//Refresh
				RefreshEditorModel(false);
			}
		}


		/// <summary>
		/// This method allows you to set the maximum annotation visibility zoom.
		/// </summary>
		/// <param name="node">Node to customize annotation visibility for</param>
		public void SetMaximumZoom(ElementSymbologyTreeNodeModel node)
		{
			// Mirror of SetMinimumZoom: the current zoom becomes the maximum threshold, and the
			// stored minimum is read back before the three drawing updates.
			int elementTypeID = node.ElementSymbology.ElementTypeID;
			ElementSymbologyElementTypeManager manager = GetElementTypeManager(elementTypeID);
			IEditField zoomDependentVisibilityField = manager.FieldNamed("ZoomDependentVisibilityEnabled") as IEditField;
			IEditField minimumZoomThresholdField = manager.FieldNamed("MinimumZoomThreshold") as IEditField;
			IEditField maximumZoomThresholdField = manager.FieldNamed("MaximumZoomThreshold") as IEditField;
            int symbologyDefinitionId = ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;

			if (zoomDependentVisibilityField != null && minimumZoomThresholdField != null && maximumZoomThresholdField != null)
			{
                // Here the apply flags are read before the threshold fields are written. The
                // writes touch only the threshold and enabled fields, so both methods send the
                // drawing the same kind of values.
                bool applyToLayerSymbol = (bool)manager.FieldNamed("ApplyZoomThresholdToLayerSymbol").GetValue(manager.Position);
                bool applyToDecorations = (bool)manager.FieldNamed("ApplyZoomThresholdToDecorations").GetValue(manager.Position);
                bool applyToAnnotation = (bool)manager.FieldNamed("ApplyZoomThresholdToAnnotation").GetValue(manager.Position);

                //Get Current Zoom
                double maxZoom = m_featureManager.GetCurrentZoom();

                //Update - 1) Symbology Manager, 2) this
                maximumZoomThresholdField.SetValue(manager.Position, maxZoom);
                // Setting a maximum also turns zoom-dependent visibility on.
                zoomDependentVisibilityField.SetValue(manager.Position, true);

                // This is a hack.  It is done here because after the field values are update above, there is a complicated chain of events that gets triggered
                //     by FeatureManager.UpdateZoomDependentVisibility below.
                //     Another way to handle this, which is more in line to the intended patterns in the code, would be to set the values directly in the manager and
                //     triggered an event indicating that there was a change.
                double minZoom = (double)minimumZoomThresholdField.GetValue(manager.Position);
                // The stored minimum and the new maximum go to the layer symbol first, then to
                // decorations and annotation.
                m_featureManager.UpdateZoomDependentVisibility(this.CurrentProject, symbologyDefinitionId, elementTypeID, applyToLayerSymbol, minZoom, maxZoom);
                m_featureManager.UpdateSubObjectZoomDependentVisibility(this.CurrentProject, symbologyDefinitionId, elementTypeID, SubDrawingObject.AllDecorations,
                    applyToDecorations, minZoom, maxZoom);
                m_featureManager.UpdateSubObjectZoomDependentVisibility(this.CurrentProject, symbologyDefinitionId, elementTypeID, SubDrawingObject.Annotation,
                    applyToAnnotation, minZoom, maxZoom);

				//Refresh
				RefreshEditorModel(false);
			}
		}

		/// <summary>
		/// This method allows you to reset annotation visibility to all at any time.
		/// </summary>
		/// <param name="node">Node to reset annotation visibility for</param>
		public void ResetZoom(ElementSymbologyTreeNodeModel node)
		{
			// Clears both limits at once for the node's element type, using the row the chosen
			// manager is positioned on.
			int elementTypeID = node.ElementSymbology.ElementTypeID;
			ElementSymbologyElementTypeManager manager = GetElementTypeManager(elementTypeID);
			IEditField zoomDependentVisibilityField = manager.FieldNamed("ZoomDependentVisibilityEnabled") as IEditField;
			IEditField minimumZoomThresholdField = manager.FieldNamed("MinimumZoomThreshold") as IEditField;
			IEditField maximumZoomThresholdField = manager.FieldNamed("MaximumZoomThreshold") as IEditField;
            int symbologyDefinitionId = ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;

			if (zoomDependentVisibilityField != null && minimumZoomThresholdField != null && maximumZoomThresholdField != null)
			{
				//Update - 1) Symbology Manager, 2) this
				zoomDependentVisibilityField.SetValue(manager.Position, false);
				// The thresholds return to 0 and 10000 with zoom-dependent visibility off. The
				// same pair is then sent to the drawing for the layer symbol, decorations and
				// annotation.
				minimumZoomThresholdField.SetValue(manager.Position, (double)0);
				maximumZoomThresholdField.SetValue(manager.Position, (double)10000);

                // All three drawing calls pass false as the enabled flag, so the limits stop
                // applying whatever apply flags the row still holds.
                m_featureManager.UpdateZoomDependentVisibility(this.CurrentProject, symbologyDefinitionId, elementTypeID, false, 0, 10000);
                m_featureManager.UpdateSubObjectZoomDependentVisibility(this.CurrentProject, symbologyDefinitionId, elementTypeID, SubDrawingObject.AllDecorations,
                    false, 0, 10000);
                m_featureManager.UpdateSubObjectZoomDependentVisibility(this.CurrentProject, symbologyDefinitionId, elementTypeID, SubDrawingObject.Annotation,
                    false, 0, 10000);

				//Refresh
				RefreshEditorModel(false);
			}
		}

		public void ZoomToLayer(ElementSymbologyTreeNodeModel node)
		{
            this.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ElementSymbologyZoomToLayer);

			int elementTypeID = node.ElementSymbology.ElementTypeID;
			// Asks the drawing to zoom to the extent of the node's element type in the current
			// project.
			m_featureManager.ZoomToElementType(CurrentProject, elementTypeID);
		}
        private void RemoveChild(ElementSymbologyChildManager amanager, int position)
        {
            // Deletes the provisional row at the position AddChild returned.
            amanager.Delete(position);
        }

        public AnnotationPropertiesFormModel NewAnnotationPropertiesFormModel(int domainElementType, ElementSymbologyTreeNodeModel parentNodeModel,
            bool offsetChecked, bool multiplierChecked, string helpID, bool isNew)
        {

            // Both the editor model and the form wrap the annotation manager's current Position.
            // Callers therefore position the manager on the definition they want edited first.
            ElementSymbologyAnnotationDefinitionEditorModel editorModel = new ElementSymbologyAnnotationDefinitionEditorModel(
                ElementSymbologyAnnotationDefinitionManager, 
                "ElementSymbology", 
                DomainApplicationModel, 
                ElementSymbologyAnnotationDefinitionManager.Position, 
                m_featureManager,
                this.ElementSymbologyManagerCollection);

            AnnotationPropertiesFormModel formModel = new AnnotationPropertiesFormModel(
                this.DomainApplicationModel, 
                editorModel, 
                domainElementType, 
                parentNodeModel, 
                offsetChecked, 
                multiplierChecked,
                helpID,
                isNew);        
            
            return formModel;
        }

		public ColorCodingPropertiesFormModel NewColorCodingPropertiesFormModel(int domainElementType)
		{
			// CanSupportTransparency reads the tree's selected node, so a node must be selected
			// before this method is called.
			bool canSupportTransparency = CanSupportTransparency();

			// The property editor wraps the color-coding manager's current row. Transparency is
			// offered only when CanSupportTransparency finds a polygon layer shown from a parent
			// form.
			ElementSymbologyColorCodingDefinitionPropertyEditorModel editorModel = new ElementSymbologyColorCodingDefinitionPropertyEditorModel(
				ElementSymbologyColorCodingDefinitionManager, 
				"ElementSymbology", 
				DomainApplicationModel, 
				ElementSymbologyColorCodingDefinitionManager.Position, 
				m_featureManager,
				this.ElementSymbologyManagerCollection,
				canSupportTransparency);

			ColorMappingManager colorMappingManager = ((ElementSymbologyColorCodingDefinition)ElementSymbologyColorCodingDefinitionManager.ElementAt(ElementSymbologyColorCodingDefinitionManager.Position)).ColorMappingManager;
			return new ColorCodingPropertiesFormModel(DomainApplicationModel, editorModel, domainElementType);
		}

		public ColorCodingPropertiesFormModel NewColorCodingDialogFormModel(string elementTypeName, int domainElementType)
		{
			bool canSupportTransparency = CanSupportTransparency();
			// The dialog's description is a localized text with the element type name substituted
			// into it.
			string description = TextManager.Current["ColorCodingPropertiesElementTypeName", elementTypeName];

			// Unlike NewColorCodingPropertiesFormModel, this builds the full definition editor
			// model rather than the property editor. Both bind to the manager's current Position.
			ElementSymbologyColorCodingDefinitionEditorModel editorModel = new ElementSymbologyColorCodingDefinitionEditorModel(
				ElementSymbologyColorCodingDefinitionManager, 
				description, 
				DomainApplicationModel, 
				ElementSymbologyColorCodingDefinitionManager.Position, 
				m_featureManager,
				this.ElementSymbologyManagerCollection,
				canSupportTransparency);

			ColorMappingManager colorMappingManager = ((ElementSymbologyColorCodingDefinition)ElementSymbologyColorCodingDefinitionManager.ElementAt(ElementSymbologyColorCodingDefinitionManager.Position)).ColorMappingManager;
			return new ColorCodingPropertiesFormModel(DomainApplicationModel, editorModel, domainElementType);
		}

		public ElementSymbologyTreeEditorModel NewTreeEditorModel()
		{
			// Replaces any earlier editor model. SupportsColorCoding and UseRootNodeOrder are read
			// here, once, when the tree editor is created.
			m_editormodel = new ElementSymbologyTreeEditorModel(this, this, this.SupportsColorCoding, this.UseRootNodeOrder);
            // The availability context is built from the application's project manager, cast to
            // IDomainProjectManager.
            m_editormodel.DomainElementAvailabilityContext = new DomainElementAvailabilityContext((IDomainProjectManager)AppModel.ProjectManager);

			//Initialize Image List After Creating EditorModel
			GetImageList(null);
			// UnavailableImageIndex is an offset from m_ImageIndexStart, which the GetImageList
			// call just before sets. Reversing these two steps would read an unset or earlier
			// offset.
			m_editormodel.UnavailableImageIndex = this.UnavailableImageIndex;
			// Subscriptions come after m_editormodel exists, because InitializeEvents hooks its
			// node added and removed events.
			InitializeEvents();
			return m_editormodel;
		}
		#region Element Symbology

		public void RefreshAllElementSymbology()
		{
			// Query-based selection sets are re-executed first, so the symbology refresh that
			// follows draws with current element IDs.
			RefreshAllQueryBasedSelectionSetSymbologyIdCaches();
			RefreshElementSymbology();
		}

		private void RefreshElementSymbology()
		{
            // For the project's own manager collection, the whole element symbology is rebuilt.
            // For any other collection a subclass returns, only annotation is refreshed.
            if (IsRefreshingPrimaryDrawingSymbology())
            {
                IMappingProject mappingProject = this.DomainApplicationModel.ProjectManager.CurrentProject as IMappingProject;
                MappingLibrary.RefreshElementSymbology(mappingProject, this.FeatureManager, ElementSymbologyManagerCollection);
            }
            else
            {
                ElementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager.RefreshAllAnnotation(this.FeatureManager, this.DomainApplicationModel);
            }
        }

        private bool IsRefreshingPrimaryDrawingSymbology()
        {
            // True when this model's manager collection, which subclasses may override, is the
            // very one owned by the current mapping project.
            return (CurrentProject as IMappingProject).ElementSymbologyManagerCollection == ElementSymbologyManagerCollection;
        }

        private void RefreshAllQueryBasedSelectionSetSymbologyIdCaches()
        {
            // The active definition is saved because the loop switches it per definition. The
            // finally block restores it even if a refresh throws.
            int activeSymbologyDefinition = ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;
            try
            {
                // Shared by both managers and all definitions, so each query selection set runs
                // its query once per call. For example, selection set 7 used by two definitions
                // executes only on its first visit.
                Dictionary<int, object> selectionSetIdMap = new Dictionary<int, object>();
                QuerySetElementManager querySetElementManager = (CurrentProject as DomainProjectBase).QuerySetElementManager;

                int[] activeSymbologyDefinitionIDs = GetSymbologyDefinitionsInUse();

                foreach (int symbologyDefinitionId in activeSymbologyDefinitionIDs)
                {
                    // Each definition in use is made active in turn. The two cache refreshes then
                    // see the annotation and color-coding rows under that definition.
                    ElementSymbologyManagerCollection.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(symbologyDefinitionId, true);
                    RefreshQueryBasedSelectionSetElementIdCaches(ElementSymbologyAnnotationDefinitionManager, querySetElementManager, ref selectionSetIdMap);
                    RefreshQueryBasedSelectionSetElementIdCaches(ElementSymbologyColorCodingDefinitionManager, querySetElementManager, ref selectionSetIdMap); 
                }
            }
            finally
            {
                ElementSymbologyManagerCollection.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(activeSymbologyDefinition, true);
            }
        }

        /// <summary>
        /// On the primary drawing the feature manager lists the definitions in use. Otherwise the
        /// only entry is the active definition, for example {4} when definition 4 is active.
        /// </summary>
        private int[] GetSymbologyDefinitionsInUse()
        {
            int[] idArray;
            if (IsRefreshingPrimaryDrawingSymbology())
            {
                m_featureManager.GetSymbologyDefinitionsInUse(CurrentProject as IMappingProject, out idArray);
            }
            else
            {
                idArray = new int[] { ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID };
            }
            return idArray;
        }
        
        /// <summary>
        /// Each pair holds a scenario ID in First and a symbology definition ID in Second. Outside
        /// the primary drawing, the single pair is the active scenario with the active definition.
        /// </summary>
        private GenericPair<int,int>[] GetScenarioSymbologyDefinitionPairsInUse()
        {
            GenericPair<int,int>[] scenarioSymbologyDefinitionPairArray;
            IMappingProject project = CurrentProject as IMappingProject;
            if (IsRefreshingPrimaryDrawingSymbology())
            {
                m_featureManager.GetScenarioSymbologyDefinitionPairsInUse(project, out scenarioSymbologyDefinitionPairArray);
            }
            else
            {
                scenarioSymbologyDefinitionPairArray = new GenericPair<int, int>[] {
                    new GenericPair<int, int>(project.ScenarioManager.ActiveScenarioID, ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID) };
            }
            return scenarioSymbologyDefinitionPairArray;
        }

        private void RefreshQueryBasedSelectionSetElementIdCaches(ElementSymbologyDefinitionManager symbologyDefinitionManager, QuerySetElementManager querySetElementManager, ref Dictionary<int,object> selectionSetIdMap)
        {
            // The selection-set field holds each set's element IDs. The first use of a set writes
            // them, and later uses read them back.
            IEditField field = (IEditField)this.CurrentProject.DomainDataSet.SelectionSetManager.SelectionSetField("SelectionSetElementIDs");
            
            foreach (IElementListManagerElement element in symbologyDefinitionManager.Elements())
            {
                ElementSymbologyDefinition symDef = (ElementSymbologyDefinition)element;
                // Only active definitions bound to a query-based selection set are refreshed; -1
                // means the definition has no selection set.
                if (symDef.Active && symDef.SelectionSet != -1 && querySetElementManager.IsQuerySelectionSet(symDef.SelectionSet))
                {
                    // On the first visit the query is run again, the IDs are stored in the
                    // selection-set field, and the set is marked as done.
                    if (!selectionSetIdMap.ContainsKey(symDef.SelectionSet))
                    {
                        symDef.RepopulateSelectedIDs(this.DomainApplicationModel);
                        field.SetValue(symDef.SelectionSet, symDef.SelectedElementIDs);
                        selectionSetIdMap[symDef.SelectionSet] = null;
                    }
                    else
                    {
                        // Later visits reuse the IDs stored by the first visit, without executing
                        // the query again.
                        HmIDCollection selectedIds = (HmIDCollection)field.GetValue(symDef.SelectionSet);
                        symDef.SelectedElementIDs = selectedIds;
                    }
                }
            }
        }

		public void AddAnnotation(ElementSymbologyAnnotationDefinition adefinition)
		{
			// The annotation manager receives the domain element manager of the definition's
			// element type, from which it reads the values to label.
			ElementSymbologyAnnotationDefinitionManager.AddAnnotation(CurrentProject, adefinition, m_featureManager, 
				this.DomainElementManager(adefinition.ElementTypeID));
		}

        
        public void RefreshAnnotation(ElementSymbologyAnnotationDefinition adefinition)
        {
            // Passing null gives the manager no pre-fetched element IDs for the whole-element-type
            // path.
            RefreshAnnotation(adefinition, null);
        }

        public void RefreshAnnotation(ElementSymbologyAnnotationDefinition adefinition, HmIDCollection allElementIds)       
        {
            // The query selection is re-run first, so SelectedElementIDs matches the current data
            // before it is tested.
            RefreshQuerySelection(adefinition);
            // A positive selection set that has IDs limits the refresh to those elements. The
            // collection is passed by ref and written back, because the manager may replace it.
            if (adefinition.SelectionSet > 0 && adefinition.SelectedElementIDs != null)
            {
                HmIDCollection selectedElementIDs = adefinition.SelectedElementIDs;
                ElementSymbologyAnnotationDefinitionManager.RefreshAnnotation(CurrentProject, adefinition, ref selectedElementIDs, m_featureManager,
                    this.DomainElementManager(adefinition.ElementTypeID));
                adefinition.SelectedElementIDs = selectedElementIDs;
            }
            else
            {
                // Otherwise the whole element type is refreshed, reusing allElementIds when the
                // caller already fetched them.
                ElementSymbologyAnnotationDefinitionManager.RefreshAnnotation(CurrentProject, adefinition, m_featureManager,
                    this.DomainElementManager(adefinition.ElementTypeID), allElementIds);
            }
        }

		public void OnFormatChanged(FormatChangeEventArgs afea)
		{
			// Nothing is redrawn when automatic refresh is off in the user options.
			if (((GraphicalDomainGlobalUserOptions)DomainApplicationModel.UserOptions).AutoRefresh)
			{
				//Refresh All Annotation
				for (int i = 0; i < ElementSymbologyAnnotationDefinitionManager.Count; i++)
				{
					ElementSymbologyAnnotationDefinition ased = (ElementSymbologyAnnotationDefinition)ElementSymbologyAnnotationDefinitionManager.ElementAt(i);

					IDomainElementManager manager = DomainElementManager(ased.ElementTypeID);
					// Only annotations that the changed format applies to are redrawn; the rest
					// keep their current text.
					if (ElementSymbologyAnnotationDefinitionManager.DoesFormatterApplyToAnnotation(ased, afea, manager))
					{
						RefreshAnnotation(ased);
					}
				}
			}
		}

		public void OnScenarioChanged(ScenarioChangedEventArgs e)
		{
            // Returns before any batching while the feature manager is switching views.
            if (m_featureManager.IsSwitchingViews)
                return;

            // A batch is opened only if none is active, and the finally block closes only a batch
            // opened here. Callers that already batch keep control of their own batch.
            bool autoEndUpdate = !m_featureManager.IsUpdateFeaturesActive();
            if (autoEndUpdate)
            {
                m_featureManager.BeginUpdateFeatures(CurrentProject);
            }
            try
            {
                // Only these four change types lead to a refresh. Any other type returns at once,
                // and the finally block still ends a batch opened above.
                switch (e.ScenarioChangeType)
                {
                    case ScenarioChangeType.SetCurrent:
                    case ScenarioChangeType.AlternativeUpdated:
                    case ScenarioChangeType.Renamed:
                    case ScenarioChangeType.CurrentReset:
                        break;
                    default:
                        return;
                }

                TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "OnScenarioChanged", "Begin refresh");

                if (((GraphicalDomainGlobalUserOptions)this.DomainApplicationModel.UserOptions).AutoRefresh)
                {
                    //cache element ids by element type the first time the element type is encountered
                    Dictionary<int, HmIDCollection> descriptionElementTypeToElementIdMap = new Dictionary<int, HmIDCollection>(DomainElementTypeIDs.Count);

                    //Refresh All Annotation
                    for (int i = 0; i < ElementSymbologyAnnotationDefinitionManager.Count; i++)
                    {
                        ElementSymbologyAnnotationDefinition ased = (ElementSymbologyAnnotationDefinition)ElementSymbologyAnnotationDefinitionManager.ElementAt(i);
                        // Annotations whose field cannot differ between the two scenarios are
                        // skipped; ScenarioAttributeChanged decides this.
                        if (ScenarioAttributeChanged(ased, e.ScenarioId, e.PreviousScenarioId))
                        {
                            // When the new scenario has no results for the annotated result field,
                            // the refresh is given every element of the type. For example, all IDs
                            // of type 5 are fetched once and reused for later type-5 annotations.
                            if (IsBasedOnResultFieldThatHasNoResults(ased, e.ScenarioId))
                            {
                                if (!descriptionElementTypeToElementIdMap.ContainsKey(ased.ElementTypeID))
                                {
                                    descriptionElementTypeToElementIdMap[ased.ElementTypeID] = GetElementIDsFromTypeID(ased.ElementTypeID);
                                }
                                RefreshAnnotation(ased, descriptionElementTypeToElementIdMap[ased.ElementTypeID]);
                            }
                            else
                            {
                                RefreshAnnotation(ased);
                            }
                        }
                    }

                    //build list of color coding definitions for color coding definitions
                    Dictionary<int, List<ElementSymbologyColorCodingDefinition>> ccdMap = new Dictionary<int, List<ElementSymbologyColorCodingDefinition>>(DomainElementTypeIDs.Count);
                    for (int i = 0; i < ElementSymbologyColorCodingDefinitionManager.Count; i++)
                    {
                        ElementSymbologyColorCodingDefinition cc = (ElementSymbologyColorCodingDefinition)ElementSymbologyColorCodingDefinitionManager.ElementAt(i);
                        // Only visible color-coding definitions are grouped, one list per element
                        // type.
                        if (cc.Visible)
                        {
                            if (!ccdMap.ContainsKey(cc.ElementTypeID))
                            {
                                ccdMap[cc.ElementTypeID] = new List<ElementSymbologyColorCodingDefinition>();
                            }
                            ccdMap[cc.ElementTypeID].Add(cc);
                        }
                    }

                    //Refresh All Color Coding
                    foreach (KeyValuePair<int, List<ElementSymbologyColorCodingDefinition>> pair in ccdMap)
                    {
                        // One changed definition is enough to redraw the whole element type. For
                        // example, type 3 with two visible definitions, the first unchanged and
                        // the second changed, gets a single RefreshColorCoding call.
                        bool refreshColorCoding = false;
                        for (int i = 0; i < pair.Value.Count; i++)
                        {
                            ElementSymbologyColorCodingDefinition cc = pair.Value[i];
                            if (ScenarioAttributeChanged(cc, e.ScenarioId, e.PreviousScenarioId))
                            {
                                refreshColorCoding = true;
                                break;
                            }
                        }
                        if (refreshColorCoding)
                        {
                            // This refresh covers only the pairs in use whose scenario is the new
                            // scenario.
                            RefreshColorCoding(pair.Key, e.ScenarioId);
                        }
                    }
                }
                TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "OnScenarioChanged", "End refresh");
            }
            finally
            {
                if (autoEndUpdate)
                {
                    // The batch opened here is ended with true, whereas HandleProjectOpened ends
                    // its batch with false.
                    m_featureManager.EndUpdateFeatures(CurrentProject, true);
                }
            }
		}

		public void RefreshTimeVariantAnnotation(ElementSymbologyAnnotationDefinition adefinition)
		{
            // Time-variant redraw of one annotation is delegated to the annotation manager.
            ElementSymbologyAnnotationDefinitionManager.RefreshTimeVariantAnnotation(adefinition, m_featureManager, this.DomainApplicationModel);
		}

		public void RemoveAnnotation(ElementSymbologyAnnotationDefinition adefinition)
		{
			// Removes only the drawn annotation; the definition row is left untouched.
			m_featureManager.RemoveAnnotation(CurrentProject, adefinition.AnnotationID, adefinition.ElementTypeID);
		}

		public void ShowAnnotation(ElementSymbologyAnnotationDefinition adefinition)
		{
			IDomainProject project = CurrentProject;
			IDomainElementManager manager = project.DomainDataSet.DomainElementManager(adefinition.ElementTypeID);
			// The field is found among the supported fields first, then the result fields, by
			// exact name.
			IField field = FieldAt(adefinition.FieldName.Name, manager);
			bool refreshScenario = ((GraphicalDomainGlobalUserOptions)DomainApplicationModel.UserOptions).AutoRefresh;

			//if user wants to show annotation, make sure the annotation is updated to represent the result
			if (field is IResultField && adefinition.Active && refreshScenario)
			{
				// An active result-field annotation is refreshed before being shown when automatic
				// refresh is on, so its values match the current results.
				RefreshAnnotation(adefinition);
			}

			// Visibility is set under the project's own active symbology definition and follows
			// the definition's Active flag.
			m_featureManager.ShowAnnotation(CurrentProject, ((IMappingProject)CurrentProject).ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID,
                adefinition.AnnotationID, adefinition.ElementTypeID, adefinition.Active);
		}

		public void ShowFeatures(ElementSymbologyElementType adefinition)
		{
			// Layer visibility follows the element type's Active flag under the project's active
			// symbology definition.
			m_featureManager.ShowFeatures(CurrentProject, ((IMappingProject)CurrentProject).ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID,
                adefinition.ElementTypeID, adefinition.Active);
		}

		public void UpdateAnnotationOffset(ElementSymbologyAnnotationDefinition adefinition)
		{
			// The offset and height updates both call UpdateAnnotation, one with InitialOffset and
			// one with HeightMultiplier.
			m_featureManager.UpdateAnnotation(CurrentProject, adefinition.AnnotationID, adefinition.ElementTypeID, adefinition.InitialOffset);
		}

		public void UpdateAnnotationHeight(ElementSymbologyAnnotationDefinition adefinition)
		{
			m_featureManager.UpdateAnnotation(CurrentProject, adefinition.AnnotationID, adefinition.ElementTypeID, adefinition.HeightMultiplier);
		}

		public void RefreshColorCoding(ElementSymbologyColorCodingDefinition acolorCodingDefinition)
		{
			// The query selection is re-run first so the element IDs used for coloring are
			// current. The refresh then covers every scenario and definition pair in use for the
			// element type.
			RefreshQuerySelection(acolorCodingDefinition);
			RefreshColorCoding(acolorCodingDefinition.ElementTypeID);
		}

		public void RefreshColorCoding(ElementSymbologyColorCodingDefinition[] acolorCodingDefinitionArray, int elementTypeID)
		{
			ElementSymbologyColorCodingDefinition csd = null;
			// Every definition's query selection is refreshed before one color-coding redraw
			// covers the whole element type.
			for (int i = 0; i < acolorCodingDefinitionArray.Length; i++)
			{
				csd = acolorCodingDefinitionArray[i];
			    RefreshQuerySelection(csd);
			}


			//Refresh Color Coding
			RefreshColorCoding(elementTypeID);
		}

		public void ReOrderColorCoding(int elementTypeID)
		{
			// The tree reorders the definitions first, then the redraw applies the new order.
			m_editormodel.ReOrderColorCodingDefinition(elementTypeID);
			RefreshColorCoding(elementTypeID);
		}

		public void RefreshColorCoding(int elementTypeID, int scenarioId, int symbologyDefinitionId)
		{
            // The one overload that draws. It works for one element type, scenario and definition,
            // and passes the default color stored for that type in that definition.
            ElementSymbologyColorCodingDefinitionManager.RefreshColorCoding(CurrentProject, elementTypeID, m_featureManager,
				DomainElementManager(elementTypeID), this.ElementSymbologyManagerCollection.GetDefaultColor(elementTypeID, symbologyDefinitionId), scenarioId, symbologyDefinitionId);
		}

        public void RefreshColorCoding(int elementTypeID, int scenarioId)
        {
            GenericPair<int,int>[] scenarioSymbologyDefinitionPairsInUse = GetScenarioSymbologyDefinitionPairsInUse();
            for (int i = 0; i < scenarioSymbologyDefinitionPairsInUse.Length; ++i)
            {
                // For example, pairs (1,10), (1,11) and (2,10) with scenarioId 1 redraw
                // definitions 10 and 11 only.
                if (scenarioSymbologyDefinitionPairsInUse[i].First == scenarioId)
                {
                    RefreshColorCoding(elementTypeID, scenarioId, scenarioSymbologyDefinitionPairsInUse[i].Second);
                }
            }
        }

        public void RefreshColorCoding(int elementTypeID)
        {
            GenericPair<int, int>[] scenarioSymbologyDefinitionPairsInUse = GetScenarioSymbologyDefinitionPairsInUse();
            // Every pair in use is redrawn; the three pairs above would give three calls.
            foreach (GenericPair<int, int> pair in scenarioSymbologyDefinitionPairsInUse)
            {
                RefreshColorCoding(elementTypeID, pair.First, pair.Second);
            }
        }

        public void RefreshColorCodingToDefault(IDomainProject project, int elementTypeId, int scenarioId, int symbologyDefinitionId)
        {
            IDomainElementManager manager = DomainElementManager(elementTypeId);
            // Every element of the type gets the default color and a size multiplier of 1.0. For
            // example, 3 elements give three copies of the color and {1.0, 1.0, 1.0}.
            HmIDCollection elementIds = manager.ElementIDs();

            int defaultColor = this.ElementSymbologyManagerCollection.GetDefaultColor(elementTypeId, symbologyDefinitionId);

            Int32Collection defaultColorCollection = new Int32Collection(elementIds.Count);
            defaultColorCollection.AddRange(defaultColor, elementIds.Count);

            DoubleCollection defaultSizeMultiplierCollection = new DoubleCollection(elementIds.Count);
            defaultSizeMultiplierCollection.AddRange(1.0, elementIds.Count);

            // Only the given scenario and definition are written, and no color-coding ranges are
            // consulted.
            this.FeatureManager.UpdateFeaturesAttributes(project, scenarioId, symbologyDefinitionId, elementTypeId, elementIds, 
                defaultColorCollection.ToArray(), defaultSizeMultiplierCollection.ToArray());
        }

		public void ShowColorCodingDefinitionIfApplicable(ElementSymbologyColorCodingDefinition colorCodingDefinition)
		{
			// A negative legend ID means no legend was created for this definition, so there is
			// nothing to show or hide.
			if (colorCodingDefinition.ColorCodingLegendID >= 0)
			{
				FeatureManager.ShowColorCodingLegend(CurrentProject, colorCodingDefinition.ElementTypeID, colorCodingDefinition.ColorCodingLegendID, colorCodingDefinition.Active);
			}
		}

		public void RefreshTimeVariantColorCoding(ElementSymbologyColorCodingDefinition acolorCodingDefinition)
		{
            // Time-variant redraw goes through the color-coding manager, which also receives the
            // manager collection.
            ElementSymbologyColorCodingDefinitionManager.RefreshTimeVariantColorCoding(acolorCodingDefinition, m_featureManager, this.DomainApplicationModel, this.ElementSymbologyManagerCollection);
		}

		public ColorCodingDefinitionViewerFormModel AddColorCodingLegend(ElementSymbologyColorCodingDefinition colorCodingDefinition)
		{
			// Shortcut that adds the legend to the drawing outside loading.
			return AddColorCodingLegend(colorCodingDefinition, true, false);
		}

		public ColorCodingDefinitionViewerFormModel AddColorCodingLegend(ElementSymbologyColorCodingDefinition colorCodingDefinition, bool addToDrawing, bool isLoading)
		{
			// Passes no project and does not ask for the default location.
			return AddColorCodingLegend(colorCodingDefinition, addToDrawing, isLoading, false, null);
		}

		public ColorCodingDefinitionViewerFormModel AddColorCodingLegend(ElementSymbologyColorCodingDefinition colorCodingDefinition,
			bool addToDrawing, bool isLoading, bool useDefaultLocation, IDomainProject project)
		{
            int elementTypeID = colorCodingDefinition.ElementTypeID;
            IDomainElementManager domainElementManager = DomainElementManager(elementTypeID);

            int legendId;
            // A definition without a legend ID draws the next free ID from its own color-coding
            // manager. A definition that already has one reuses it, so a refresh replaces the same
            // legend.
            if (colorCodingDefinition.ColorCodingLegendID < 0)
            {
                legendId = ((ElementSymbologyColorCodingDefinitionManager)colorCodingDefinition.ElementSymbologyManager).GetNextColorCodingLegendID();
            }
            else
            {
                legendId = colorCodingDefinition.ColorCodingLegendID;
            }

			string headerTitle = TextManager.Current["colorCodingLegend"];
            string elementTypeName = domainElementManager.DomainDataSet.DomainDataSetType().DomainElementType(elementTypeID).Label;
            // If the coded field cannot be resolved, null is returned before anything is drawn or
            // flagged.
            IDomainField field = (IDomainField)ElementSymbologyColorCodingDefinitionManager.FieldAt(colorCodingDefinition.FieldName, domainElementManager);

			if (field == null)
				return null;

			string desc1 = field.Label;

			//We have to account for when the field is not a unitized field but still is Numeric Field Type
			string formatKey = (field is IUnitizedField) ? field.FieldType.NumericFormatterName : null;
            NumericFormatter formatter = null;
            string displayUnit = null;
            if (formatKey != null)
            {
                formatter = CurrentNumericPresentationManager[formatKey];
                displayUnit = formatter.DisplayUnit.ShortLabel;
            }

			// The subtitle names the element type and the field, and the display unit when there
			// is one.
			string subTitle = displayUnit != null 
                ? string.Format(CultureInfo.InvariantCulture, TextManager.Current["colorCodingLegendDescriptionWithUnit"], elementTypeName, desc1, displayUnit)
                : string.Format(CultureInfo.InvariantCulture, TextManager.Current["colorCodingLegendDescriptionWithoutUnit"], elementTypeName, desc1);

			int mappedCount = colorCodingDefinition.ColorMappingManager.Count;
			int passCount = 1;

            // One extra catch-all row is reserved unless the field type has no out-of-range
            // values. For example, 4 mappings on a Real field give 5 rows, and 4 mappings on an
            // Integer field give 4.
            bool hasOutOfRange = HasOutOfRange(colorCodingDefinition.FieldName.FieldDataType);
            if (!hasOutOfRange)
            {
				passCount = 0;
            }
            
            // The colors, sizes and labels arrays run in parallel: entry i describes mapping i,
            // and the extra row, when present, sits at index mappedCount.
            DrawingColor[] rowColors = new DrawingColor[mappedCount + passCount];
			double[] ranges = new double[mappedCount + passCount];
            string[] item = new string[mappedCount + passCount];

			string inrangeOperator, aboveRangeOperator;
			GetOperatorStringsForType(colorCodingDefinition.FieldName.FieldDataType, out inrangeOperator, out aboveRangeOperator);

			// With a catch-all row the above-range operator is cleared. Without one, every row,
			// including the last, uses the in-range operator.
			if (hasOutOfRange)
				aboveRangeOperator = string.Empty;
			else
				aboveRangeOperator = inrangeOperator;

			// Only Real counts as numeric here, so Integer values are labelled by ToString.
			bool isNumericType = IsNumericFieldType(colorCodingDefinition.FieldName.FieldDataType);
            bool isEnumType = IsEnumeratedFieldType(colorCodingDefinition.FieldName.FieldDataType);
            bool isReferenceType = IsReferencedFieldType(colorCodingDefinition.FieldName.FieldDataType);
            
            bool isDateTimeType = colorCodingDefinition.FieldName.FieldDataType == FieldDataType.DateTime;

            // Color-only legends still show sizes of 1, and size-only legends show the fixed color
            // (0,0,0,255) in every row.
            bool shouldUseColors = (colorCodingDefinition.ColorCodingOptions == ElementSymbologyColorCodingOptions.Color) ||
								   (colorCodingDefinition.ColorCodingOptions == ElementSymbologyColorCodingOptions.ColorAndSize);

			bool shouldUseSizes = (colorCodingDefinition.ColorCodingOptions == ElementSymbologyColorCodingOptions.Size) ||
								  (colorCodingDefinition.ColorCodingOptions == ElementSymbologyColorCodingOptions.ColorAndSize);

            Unit colorCodingUnit = null;
            IEnumeratedField enumField = null;
            IReferenceField refField = null;

            // Each mapping becomes one row. Its label is chosen by field kind: formatted number,
            // short date from an OLE date value, enumeration label, referenced element label, or
            // plain text.
            for (int i = 0; i < colorCodingDefinition.ColorMappingManager.Elements().Count; i++)
            {
                ColorMapping colorMapping = (ColorMapping)colorCodingDefinition.ColorMappingManager.Elements()[i];

				if (shouldUseColors)
				{
					rowColors[i] = colorCodingDefinition.ConvertToDrawingColor(colorMapping.Color);
				}
				else
				{
					rowColors[i] = new DrawingColor(0, 0, 0, 255);
				}

				if (shouldUseSizes)
				{
					ranges[i] = colorMapping.SymbolSize;
				}
				else
				{
					ranges[i] = 1;
				}

				//Checks if numeric type and possesses a formatter
				if (isNumericType && formatter !=null)
				{
                    //Handle Unit Conversions
                    if (colorCodingUnit == null)
                    {
						// The storage unit is resolved once, from the first mapping's manager, and
						// reused for later rows.
						UnitConversionManager.UnitIndex storedColorCodingUnit = colorMapping.ColorMappingManager.GetValueStorageUnit();
						colorCodingUnit = Unit.FromIndex(storedColorCodingUnit);
                    }

					double cv = System.Convert.ToDouble(
						colorMapping.CompareValue,
						System.Globalization.CultureInfo.CurrentCulture);
                    
                    // When the stored unit's dimension differs from the display unit's, the
                    // field's own storage unit is used instead.
                    if (colorCodingUnit.Dimension != formatter.DisplayUnit.Dimension)
                    {
                        //get domain unit
                        colorCodingUnit = UnitConversionManager.Current.UnitAt(((IUnitizedField)field).StorageUnitIndex);
                    }

                    if (colorCodingUnit != Unit.UnitlessUnit && colorCodingUnit != Unit.None && colorCodingUnit != Unit.UnitlessPercent)
                    {
                        // convert the color-coded range from the storage unit to the formatter's display unit
                        cv = formatter.DisplayUnit.ConvertFrom(cv, colorCodingUnit);
                    }

                    //Convert from dimensioned compare value to formatter unit
                    NumericConversionHandler converter = new NumericConversionHandler(colorCodingUnit, formatter);
                    // The label comes from NumericConversionHandler, which converts the compare
                    // value, parsed with the invariant culture, from colorCodingUnit to the
                    // formatter's display unit.
                    item[i] = converter.ViewStringFromStorageDouble(
                        System.Convert.ToDouble(colorMapping.CompareValue, 
                            System.Globalization.CultureInfo.InvariantCulture));
				}
				else if (isDateTimeType)
				{
					//Get Date Format 
					item[i] = DateTime.FromOADate((double)colorMapping.CompareValue).ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
				}
				else if (isEnumType)
				{
                    //Get Actual Enum Value
                    if (enumField == null)
                    {
                        // The enumerated field is resolved once and reused for every row.
                        enumField = (IEnumeratedField)this.FieldAt(colorCodingDefinition.FieldName.Name, domainElementManager);
                    }

					IEnumeratedMember[] members = enumField.GetEnumeratedMembers();
					foreach (IEnumeratedMember member in members)
					{
						if (member.EnumerationValue == (int)colorMapping.CompareValue)
						{
							//Get Actual Value of Label
							if (((IDomainField)enumField).FieldType.IsStandardType)
							{
								// Standard enumeration types are labelled by the localized text
								// whose key is the lowercased field name, an underscore and the
								// lowercased member name. Other types use the member's own label.
								// If no member matches, the row label stays null.
								item[i] = TextManager.Current[enumField.Name.ToLowerInvariant() + "_" + member.Name.ToLowerInvariant()];
							}
							else
							{
								item[i] = member.Label;	
							}
							break;
						}
					}
				}
				else if (isReferenceType)
				{
                    //Get Actual Reference Element Name
                    if (refField == null)
                    {
                        refField = (IReferenceField)this.FieldAt(colorCodingDefinition.FieldName.Name, domainElementManager);
                    }

					// The referenced element label map is rebuilt for every row, and the first key
					// equal to the compare value gives the label.
					IDictionary dictLabels = MappingDomainLibrary.BuildReferencedLabelMap(refField);
					foreach (DictionaryEntry entry in dictLabels)
					{
						if ((int)entry.Key == (int)colorMapping.CompareValue)
						{
							item[i] = entry.Value.ToString();
							break;
						}
					}
				}
				else
				{
					item[i] = colorMapping.CompareValue.ToString();
				}
            }

			// The catch-all row uses the definition's above-range color and size, when those are
			// in use, under the localized "other" text.
			if (passCount == 1)
			{
				if (shouldUseColors)
				{
					rowColors[mappedCount] = colorCodingDefinition.AboveRangeColor;
				}
				else
				{
					rowColors[mappedCount] = new DrawingColor(0, 0, 0, 255);
				}

				if (shouldUseSizes)
				{
					ranges[mappedCount] = colorCodingDefinition.AboveRangeSize;
				}
				else
				{
					ranges[mappedCount] = 1;
				}
				
				item[mappedCount] = TextManager.Current["hma.ElementSymbologyUserControlModelAddColorCodingLegendOther"];
			}

        	if (addToDrawing)
			{
				bool didAddCcl = false;
				try
				{
					// The default location is tried only when asked for and a project is given.
					// The legend is anchored at the first point of the project's geometry bounding
					// box under the active scenario.
					if (useDefaultLocation && project != null)
					{
						IField labelField = project.DomainDataSet.FieldManager.SystemRecordField("HMIGeometryBoundingBox", "HmiDataSetGeometry");
						if (labelField != null)
						{
							int scenarioId = project.DomainDataSet.ScenarioManager.ActiveScenarioID;
							IScenario scenario = (IScenario)project.DomainDataSet.ScenarioManager.Element(scenarioId);
							GeometryPoint[] points = labelField.GetValue(scenario.AlternativeID("HmiDataSetGeometry")) as GeometryPoint[];
							if (points != null && points.Length > 0)
							{
								GeometryPoint topLeft = points[0];
								m_featureManager.CreateColorCodingLegend(project, elementTypeID, legendId, headerTitle, subTitle,
									rowColors, ranges, item, inrangeOperator, aboveRangeOperator, isNumericType,
									topLeft.X, topLeft.Y);
								m_featureManager.ShowColorCodingLegend(project, elementTypeID, legendId, colorCodingDefinition.Active);
								didAddCcl = true;
							}
						}
					}
				}
				catch (Exception)
				{
				}

				// Falls back to creating the legend without coordinates. With a null project no
				// legend is drawn on this path.
				if (!didAddCcl && project != null)
				{
					m_featureManager.CreateColorCodingLegend(project, elementTypeID, legendId, headerTitle, subTitle,
						rowColors, ranges, item, inrangeOperator, aboveRangeOperator, isNumericType);
					m_featureManager.ShowColorCodingLegend(project, elementTypeID, legendId, colorCodingDefinition.Active);
				}

				// The legend ID is stored whenever the legend goes to the drawing.
				// CreatedColorCodingLegend is set only outside loading, since a loaded definition
				// already carries its flag.
				colorCodingDefinition.ColorCodingLegendID = legendId;
				if (!isLoading)
				{
					colorCodingDefinition.CreatedColorCodingLegend = true;
				}
			}

			// The viewer model is built from the same rows as the drawn legend, with a flag
			// telling whether the last row is the catch-all.
			ColorCodingDefinitionViewerFormModel viewerFormModel = 
				viewerFormModel = new ColorCodingDefinitionViewerFormModel(this.DomainApplicationModel,
				colorCodingDefinition, headerTitle, subTitle, rowColors, ranges, 
				item, inrangeOperator, mappedCount + passCount, passCount == 1);

			// Building a model for a viewer, outside loading, marks the definition as having an
			// open viewer. The context menu uses that flag to disable the viewer item.
			if (!addToDrawing && !isLoading)
			{
				colorCodingDefinition.CreatedColorCodingLegendViewer = !addToDrawing;
			}
			
			// Only a given project is marked dirty; RebuildColorCodingLegends later undoes this on
			// open.
			if (project != null)
			{
				((ProjectBase)project).MakeDirty();
			}
			return viewerFormModel;
		}

		public void RemoveColorCodingLegend(ElementSymbologyColorCodingDefinition colorCodingDefinition)
		{
			// The drawn legend is removed and the flag cleared. The definition keeps its legend
			// ID, so a later add reuses it.
			m_featureManager.RemoveColorCodingLegend(CurrentProject, colorCodingDefinition.ElementTypeID, colorCodingDefinition.ColorCodingLegendID);
			colorCodingDefinition.CreatedColorCodingLegend = false;
		}

		public override void HandleProjectOpened(ProjectEventArgs e)
		{
            // Batching is opened only when none is active and closed in the finally block only if
            // opened here; the close passes false.
            bool autoEndUpdate = !m_featureManager.IsUpdateFeaturesActive();
            if (autoEndUpdate)
            {
                m_featureManager.BeginUpdateFeatures(e.Project as IDomainProject);
            }
            try
            {
                // Clearing the selection first keeps the property editor from showing a row of the
                // previous project during the rebuild.
                m_editormodel.SelectedNodeModel = null;

                //Refresh EditorModel
                RefreshEditorModel(true);

                //reverse order symbology definitions
                m_editormodel.ReOrderColorCodingDefinitions();

                //Refresh Annotation
                int count = ElementSymbologyAnnotationDefinitionManager.Count;

                IDomainProject project = e.Project as IDomainProject;
                // Legends recorded as created are drawn again at the default location. A project
                // that was clean stays clean.
                RebuildColorCodingLegends(project);

                // Subscribes to the new project's numeric format changes; HandleProjectClosed
                // removes the subscription.
                InitializeProjectEvents();

                int[] symbologyDefinitionIds = GetSymbologyDefinitionsInUse();
                // Size multipliers, line widths and attached-link visibility are pushed to the
                // drawing for every symbology definition in use, not only the active one.
                foreach (int symbologyDefinitionId in symbologyDefinitionIds)
                {
                    UpdateNodeSymbolSizeMultipliers(symbologyDefinitionId);
                    UpdateLinkSymbolSizeMultipliers(symbologyDefinitionId);
                    UpdateLineWidthMultipliers(symbologyDefinitionId);
                    UpdateConnectionVisibility(symbologyDefinitionId);
                }
            }
            finally
            {
                if (autoEndUpdate)
                {
                    m_featureManager.EndUpdateFeatures(e.Project as IDomainProject, false);
                }
            }

            //Copy Pasting
            ElementSymbologyManagerCollection.ElementSymbologyColorCodingDefinitionManager.SetRemoveColorCodingLegendDelegate(RemoveColorCodingLegend);
        }

		public override void HandleProjectChanged(ProjectEventArgs e)
		{
			// A project change rebuilds the tree as a project switch.
			RefreshEditorModel(true);
		}

		public override void HandleProjectClosed(ProjectEventArgs e)
		{
			RefreshEditorModel(true);
            // The tree is rebuilt first. Then the format subscription is removed from the closing
            // project's presentation manager, which is the one it was added to on open.
            DisposeProjectEvents(e.Project);
		}

		public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
		{
			IPropertyGridEditorModel editormodel = null;
			// While the tree reports a project change in progress, no property editor is offered.
			if (m_editormodel != null && m_editormodel.IsProjectChanging)
			{
				return editormodel;
			}

			if (m_editormodel != null && m_editormodel.SelectedNodeModel != null && ElementSymbologyManagerCollection != null)
			{
				NumericPresentationManager presentationmanager = this.CurrentNumericPresentationManager;

				// A property editor is built for the selected node's kind only when the matching
				// manager has a current row; -1 means none. Other node kinds yield null.
				switch ((ElementSymbologyTreeNodeType)m_editormodel.SelectedNodeModel.Type)
				{
					case ElementSymbologyTreeNodeType.NodeElementType:
						if (ElementSymbologyNodeElementTypeManager.Position != -1)
						{
							editormodel = new ElementSymbologyNodeElementTypePropertyEditorModel(ElementSymbologyNodeElementTypeManager, "ElementSymbology", DomainApplicationModel,
								ElementSymbologyNodeElementTypeManager.Position, m_featureManager, this.ElementSymbologyManagerCollection);
						}
						break;

					case ElementSymbologyTreeNodeType.LinkElementType:
						if (ElementSymbologyLinkElementTypeManager.Position != -1)
						{
							editormodel = new ElementSymbologyLinkElementTypePropertyEditorModel(ElementSymbologyLinkElementTypeManager, "ElementSymbology", DomainApplicationModel,
								ElementSymbologyLinkElementTypeManager.Position, m_featureManager, this.ElementSymbologyManagerCollection);
						}
						break;

					case ElementSymbologyTreeNodeType.Group:
						if (ElementSymbologyGroupManager.Position != -1)
						{
							editormodel = new ElementSymbologyGroupPropertyEditorModel(ElementSymbologyGroupManager, "ElementSymbology", DomainApplicationModel,
								ElementSymbologyGroupManager.Position, m_featureManager, this.ElementSymbologyManagerCollection);
						}
						break;

					case ElementSymbologyTreeNodeType.PolygonElementType:
						if (ElementSymbologyPolygonElementTypeManager.Position != -1)
						{
							bool canSupportTransparency = CanSupportTransparency();

							editormodel = new ElementSymbologyPolygonElementTypePropertyEditorModel(ElementSymbologyPolygonElementTypeManager, "ElementSymbology", DomainApplicationModel,
								ElementSymbologyPolygonElementTypeManager.Position, m_featureManager, this.ElementSymbologyManagerCollection, 
								canSupportTransparency);
						}
						break;

					case ElementSymbologyTreeNodeType.AnnotationDefinition:
						if (ElementSymbologyAnnotationDefinitionManager.Position != -1)
						{
							editormodel = new ElementSymbologyAnnotationDefinitionPropertyEditorModel(ElementSymbologyAnnotationDefinitionManager, "ElementSymbology", DomainApplicationModel,
								ElementSymbologyAnnotationDefinitionManager.Position, m_featureManager, this.ElementSymbologyManagerCollection);
						}
						break;

					case ElementSymbologyTreeNodeType.ColorCodingDefinition:
						if (ElementSymbologyColorCodingDefinitionManager.Position != -1)
						{
							bool colorCodingSupportsTransparency = CanSupportTransparency();
							editormodel = new ElementSymbologyColorCodingDefinitionPropertyEditorModel(ElementSymbologyColorCodingDefinitionManager, "ElementSymbology", DomainApplicationModel,
								ElementSymbologyColorCodingDefinitionManager.Position, m_featureManager, 
								this.ElementSymbologyManagerCollection, colorCodingSupportsTransparency);
						}
						break;
				}
			}
			return editormodel;
		}

		public ElementSymbologyElementTypeManager GetElementTypeManager(int adomainElementTypeID)
		{
			// Unknown element type IDs throw from the dictionary lookup inside GetGeometryType,
			// before this switch is reached.
			ElementSymbologyTreeNodeType geometryType = GetGeometryType(adomainElementTypeID);
			switch (geometryType)
			{
				case ElementSymbologyTreeNodeType.NodeElementType:
					return ElementSymbologyNodeElementTypeManager;
				case ElementSymbologyTreeNodeType.LinkElementType:
					return ElementSymbologyLinkElementTypeManager;
				case ElementSymbologyTreeNodeType.PolygonElementType:
					return ElementSymbologyPolygonElementTypeManager;
			}
			return null;
		}

		public void NotifyElementsChanged(ElementSymbology aelement, ElementSymbologyTreeNodeModel aparent, ElementSymbologyChangeType achangeType)
		{
			// Raised synchronously on the caller's thread with this model as sender.
			if (ElementsChanged != null)
			{
				ElementsChanged(this, new ElementSymbologyEventArgs(aelement, aparent, achangeType));
			}
		}
		#endregion

		public ImageList GetImageList(IContainer components)
		{
			// A fresh container is made when none is given, so a new image list always has an
			// owner.
			if (components == null)
			{
				components = new Container();
			}
			ImageList ilist = GetRootNodeImageList();
			if (ilist == null)
			{
				ilist = new ImageList(components);
			}

			// Icon offsets from the start are: annotation 0 and 1, color coding 2 and 3, open
			// folder 4 and 5, closed folder 6 and 7, closed folder again at 8, unavailable 9. With
			// a root list of 4 images, an active annotation shows image 4 and unavailable is 13.
			m_ImageIndexStart = ilist.Images.Count;
			ilist.Images.Add((Icon)GraphicResourceManager.Current["annotation"]);
			ilist.Images.Add((Icon)GraphicResourceManager.Current["annotationx"]);
			ilist.Images.Add((Icon)GraphicResourceManager.Current["colorcoding"]);
			ilist.Images.Add((Icon)GraphicResourceManager.Current["colorcodingx"]);
			ilist.Images.Add((Icon)GraphicResourceManager.Current["folderopen"]);
			ilist.Images.Add((Icon)GraphicResourceManager.Current["folderopenx"]);
			ilist.Images.Add((Icon)GraphicResourceManager.Current["folderclosed"]);
			ilist.Images.Add((Icon)GraphicResourceManager.Current["folderclosedx"]);
			ilist.Images.Add((Icon)GraphicResourceManager.Current["folderclosedx"]);
			ilist.Images.Add((Icon)GraphicResourceManager.Current["unavailable"]);

			return ilist;
		}

		public int UnavailableImageIndex
		{
			get
			{
				// Offset 9 matches the tenth icon appended by GetImageList.
				return m_ImageIndexStart + 9;
			}
		}

		public int GetImageIndex(ElementSymbologyTreeNodeModel anodeModel)
		{
			// Root element-type nodes defer to the subclass. The other kinds use the active or
			// inactive icon pair at their offset; groups also switch between open and closed
			// folder on Expanded.
			if (anodeModel is ElementSymbologyElementTypeTreeNodeModel)
			{
				return GetRootNodeImageIndex(anodeModel.ElementSymbology.ElementTypeID);
			}
			else if (anodeModel is ElementSymbologyAnnotationDefinitionTreeNodeModel)
			{
				if (anodeModel.ElementSymbology.Active)
				{
					return m_ImageIndexStart;
				}
				return m_ImageIndexStart + 1;
			}
			else if (anodeModel is ElementSymbologyColorCodingDefinitionTreeNodeModel)
			{
				if (anodeModel.ElementSymbology.Active)
				{
					return m_ImageIndexStart + 2;
				}
				return m_ImageIndexStart + 3;
			}
			else if (anodeModel is ElementSymbologyGroupTreeNodeModel)
			{
				if (anodeModel.Expanded)
				{
					if (anodeModel.ElementSymbology.Active)
					{
						return m_ImageIndexStart + 4;
					}
					return m_ImageIndexStart + 5;
				}
				if (anodeModel.ElementSymbology.Active)
				{
					return m_ImageIndexStart + 6;
				}
				return m_ImageIndexStart + 7;
			}
			// Any other node kind has no image (-1).
			return -1;
		}

		public void SetDrawingStyleForAllLayers(SymbolStyle drawingStyle)
		{
            int activeSymbologyDefinition = ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;
            // The drawing is restyled first. Then every symbology manager stores the style for the
            // active definition and is told through the application event channel.
            m_featureManager.SetDrawingStylesForAllLayers(CurrentProject, activeSymbologyDefinition, drawingStyle);
			
            this.ElementSymbologyManagerCollection.SetDrawingStyleForAllSymbologyManagers(drawingStyle, this.AppModel.ApplicationEventChannel, activeSymbologyDefinition);
		}




		public ElementSymbologyTreeNodeType GetGeometryType(int elementTypeId)
		{
			if (this.m_elementTypeIdToTreeNodeTypeMap == null)
			{
				// Built once from the current project's element types. Point, point-of-interest
				// and compressed-station-invert shapes map to Node, Polyline to Link, and Polygon
				// to Polygon; other shapes get no entry.
				DomainElementTypeCollection types = CurrentProject.DomainDataSet.DomainDataSetType().DomainElementTypes();

				this.m_elementTypeIdToTreeNodeTypeMap = new Dictionary<int, ElementSymbologyTreeNodeType>(types.Count);

				for (int i = 0; i < types.Count; i++)
				{
					DomainElementShapeType shapeType = types[i].DomainElementShapeType();

					int typeId = types[i].Id;

					switch (shapeType)
					{
						case DomainElementShapeType.Point:
						case DomainElementShapeType.PointofInterest:
						case DomainElementShapeType.CompressedStationInvert:
							this.m_elementTypeIdToTreeNodeTypeMap[typeId] = ElementSymbologyTreeNodeType.NodeElementType;
							break;
						case DomainElementShapeType.Polyline:
							this.m_elementTypeIdToTreeNodeTypeMap[typeId] = ElementSymbologyTreeNodeType.LinkElementType;
							break;
						case DomainElementShapeType.Polygon:
							this.m_elementTypeIdToTreeNodeTypeMap[typeId] = ElementSymbologyTreeNodeType.PolygonElementType;
							break;
					}
				}
			}

			// An element type with no entry throws KeyNotFoundException here.
			return this.m_elementTypeIdToTreeNodeTypeMap[elementTypeId];
		}

        public virtual void TreeNodeMenuRequested(object aobject, TreeNodeMenuEventArgs e)
		{
			// The node under the mouse is selected first, because every menu handler below acts on
			// SelectedNodeModel.
			if (m_editormodel.SelectedNodeModel != e.Node)
			{
				m_editormodel.SelectedNodeModel = e.Node;
			}

			if (e.Node is ElementSymbologyElementTypeTreeNodeModel)
			{
                // Element-type items are inserted from position 1 onward, keeping them
                // consecutive: separator, Paste, separator, then the zoom, table and selection
                // items.
                int index = 1;

                e.ContextMenu.MenuItems.Add(index++, new MenuItem("-"));

                e.ContextMenu.MenuItems.Add(index++, new MenuItem(TextManager.Current["EditPaste"], delegate(object obj, EventArgs args)
                {
                    PasteFromClipboard(((ElementSymbologyTreeNodeModel)m_editormodel.SelectedNodeModel));
                })); 

                e.ContextMenu.MenuItems.Add(index++, new MenuItem("-"));

				// Without a parent form only Zoom to layer follows. With one, the flex table,
				// zoom, select-all and select-by-attribute items are added.
				if (ParentFormUIModel == null)
				{
					e.ContextMenu.MenuItems.Add(index++, new MenuItem(TextManager.Current["ZoomToLayer"], new EventHandler(menuItemZoomToLayer_Click)));
				}

                if (ParentFormUIModel != null)
                {                    
                    e.ContextMenu.MenuItems.Add(index++, new MenuItem(TextManager.Current["ESOpenFlexTable"], new EventHandler(
                        delegate(Object s1, EventArgs e1)
                        {
                            LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ElementSymbologyOpenFlexTable);

                            // The flex table command receives the element type ID and whether
                            // Control alone was held at the click.
                            ParentFormUIModel.ExecuteCommand(CommandType.DomainElementTypeFlexTable,
                                new object[] { ((ElementSymbologyElementTypeTreeNodeModel)e.Node).DomainElementTypeId, Control.ModifierKeys == Keys.Control });
                        })));

                    e.ContextMenu.MenuItems.Add(index++, new MenuItem(TextManager.Current["ZoomToLayer"], new EventHandler(menuItemZoomToLayer_Click)));
                    
                    e.ContextMenu.MenuItems.Add(index++, new MenuItem("-"));

                    e.ContextMenu.MenuItems.Add(index++, new MenuItem(TextManager.Current["ESSelectAll"], new EventHandler(
                        delegate(Object s2, EventArgs e2)
                        {
                            this.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ElementSymbologySelectAll);

                            int elementTypeId = ((ElementSymbologyElementTypeTreeNodeModel)e.Node).DomainElementTypeId;
                            IDomainElementManager manager = CurrentProject.DomainDataSet.DomainElementManager(elementTypeId);
                            // Every element of the type is selected in the drawing, and the ID
                            // collection is disposed afterward.
                            HmIDCollection ids = manager.ElementIDs();

                            SelectionSetItemCollection items = new SelectionSetItemCollection();
                            items.Add(new SelectionSetItem(elementTypeId, ids));

                            FeatureManager.SelectElements(CurrentProject, items, true);
                            DisposeLibrary.SafeDispose(ref ids);
                        })));

                    e.ContextMenu.MenuItems.Add(index++, new MenuItem(TextManager.Current["ESSelectByAttribute"], new EventHandler(
                        delegate(Object s3, EventArgs e3)
                        {
                            this.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ElementSymbologySelectByAttribute);

                            int elementTypeId = ((ElementSymbologyElementTypeTreeNodeModel)e.Node).DomainElementTypeId;
                            // Opens the query tool for the element type through the parent form.
                            ParentFormUIModel.ExecuteCommand(CommandType.QueryTool, elementTypeId);
                        })));

				}

				// The zoom-limit submenu is offered only where the platform supports various
				// drawing styles.
				if (DoesPlatformSupportsVariousDrawingStyles)
				{
                    e.ContextMenu.MenuItems.Add(index++, new MenuItem("-"));

                    MenuItem mitem = new MenuItem(TextManager.Current["ESSetZoomLimits"]);
					mitem.MenuItems.Add(0, new MenuItem(TextManager.Current["SetMinimumZoom"], new EventHandler(menuItemSetMinimumZoom_Click)));
					mitem.MenuItems.Add(1, new MenuItem(TextManager.Current["SetMaximumZoom"], new EventHandler(menuItemSetMaximumZoom_Click)));
					mitem.MenuItems.Add(2, new MenuItem(TextManager.Current["ResetZoom"], new EventHandler(menuItemResetZoom_Click)));
                    e.ContextMenu.MenuItems.Add(index++, mitem);
				}
			}
			else if (e.Node is ElementSymbologyGroupTreeNodeModel)
			{
				e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1].Text = TextManager.Current["frameworkWinFormsEdit"];
                // For groups the last two items of the base menu are removed. Copy and Paste are
                // inserted at 1 and 2, then a separator at 1 pushes them to 2 and 3.
                e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
                e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);

                e.ContextMenu.MenuItems.Add(1, new MenuItem(TextManager.Current["EditCopy"], delegate(object obj, EventArgs args)
                {
                    CopyToClipboard(m_editormodel.SelectedNodeModel); 
                }));  

                e.ContextMenu.MenuItems.Add(2, new MenuItem(TextManager.Current["EditPaste"], delegate(object obj, EventArgs args)
                {
                    PasteFromClipboard(((ElementSymbologyTreeNodeModel)m_editormodel.SelectedNodeModel)); 
                }));

                e.ContextMenu.MenuItems.Add(1,new MenuItem("-"));
			}
			else if (e.Node is ElementSymbologyAnnotationDefinitionTreeNodeModel)
			{
				e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1].Text = TextManager.Current["frameworkWinFormsEdit"];

                // Copy is inserted at 1 and Paste at 2. The separator inserted at 1 afterward
                // gives the order: first item, separator, Copy, Paste.
                e.ContextMenu.MenuItems.Add(1, new MenuItem(TextManager.Current["EditCopy"], delegate(object obj, EventArgs args)
                {
                    CopyToClipboard(m_editormodel.SelectedNodeModel);
                }));

                e.ContextMenu.MenuItems.Add(2, new MenuItem(TextManager.Current["EditPaste"], delegate(object obj, EventArgs args)
                {
                   PasteFromClipboard(((ElementSymbologyTreeNodeModel)m_editormodel.SelectedNodeModel));
                })); 

                e.ContextMenu.MenuItems.Add(1, new MenuItem("-"));
			}
			else if (e.Node is ElementSymbologyColorCodingDefinitionTreeNodeModel)
			{
				e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1].Text = TextManager.Current["frameworkWinFormsEdit"];

                e.ContextMenu.MenuItems.Add(1, new MenuItem(TextManager.Current["EditCopy"], delegate(object obj, EventArgs args)
                {
                     CopyToClipboard(m_editormodel.SelectedNodeModel); 
                }));

                e.ContextMenu.MenuItems.Add(2, new MenuItem(TextManager.Current["EditPaste"], delegate(object obj, EventArgs args)
                {
                     PasteFromClipboard(((ElementSymbologyTreeNodeModel)m_editormodel.SelectedNodeModel));
                }));
 
				// The color-coding definition behind the node decides which legend items appear
				// below.
				ElementSymbologyColorCodingDefinition csd = (ElementSymbologyColorCodingDefinition)((ElementSymbologyColorCodingDefinitionTreeNodeModel)e.Node).ElementSymbology;

                e.ContextMenu.MenuItems.Add(1, new MenuItem("-"));
				// The legend items are gathered under a temporary parent item, then copied into an
				// array and appended to the end of the context menu.
				MenuItem mitemDummy = new MenuItem("Dummy");
				mitemDummy.MenuItems.Add(new MenuItem("-"));

				// A drawn legend offers refresh and remove; otherwise add is offered.
				if (csd.CreatedColorCodingLegend)
				{
					mitemDummy.MenuItems.Add(new MenuItem(TextManager.Current["refreshColorCodingLegend"], new EventHandler(menuItemAddColorCodingLegend_Click)));
					mitemDummy.MenuItems.Add(new MenuItem(TextManager.Current["removeColorCodingLegend"], new EventHandler(menuItemRemoveColorCodingLegend_Click)));
					mitemDummy.MenuItems.Add(new MenuItem("-"));
				}
				else
				{
					mitemDummy.MenuItems.Add(new MenuItem(TextManager.Current["addColorCodingLegend"], new EventHandler(menuItemAddColorCodingLegend_Click)));
					mitemDummy.MenuItems.Add(new MenuItem("-"));
				}
				mitemDummy.MenuItems.Add(new MenuItem(TextManager.Current["openColorCodingLegendViewer"], new EventHandler(menuItemOpenColorCodingLegendViewer_Click)));
				// The viewer item is disabled while the definition is recorded as having an open
				// viewer.
				mitemDummy.MenuItems[mitemDummy.MenuItems.Count - 1].Enabled = !csd.CreatedColorCodingLegendViewer;

				MenuItem[] nodeitems = new MenuItem[mitemDummy.MenuItems.Count];
				for (int idx = 0; idx < mitemDummy.MenuItems.Count; idx++)
				{
					nodeitems[idx] = mitemDummy.MenuItems[idx];
				}
                e.ContextMenu.MenuItems.AddRange(nodeitems);
            }
		}

		public void UpdateColorCodingViewerFormMap(IProject project)
		{
			// Each project gets its own map on first use, and the current map is switched to it.
			if (!ColorCodingViewerProjectMap.Contains(project))
			{
				ColorCodingViewerProjectMap[project] = new Hashtable();
			}
			ColorCodingViewerFormMap = (IDictionary)ColorCodingViewerProjectMap[project];
		}

		public void AddColorCodingLegendViewerForm(ColorCodingDefinitionViewerFormModel viewerFormModel, 
			ElementSymbologyColorCodingDefinition colorCodingDefinition)
		{
			AddColorCodingLegendViewerForm(viewerFormModel, colorCodingDefinition, false);
		}

		public void AddColorCodingLegendViewerForm(ColorCodingDefinitionViewerFormModel viewerFormModel,
			ElementSymbologyColorCodingDefinition colorCodingDefinition, bool fullRefresh)
		{
			// The current project's map is selected first, so the form is registered under the
			// right project.
			UpdateColorCodingViewerFormMap();

			if (viewerFormModel != null)
			{
				ColorCodingDefinitionViewerForm viewerForm = new ColorCodingDefinitionViewerForm(viewerFormModel);
				// A refresh from the viewer rebuilds it through ColorCodingLegendViwer_Refreshed.
				// Closing it removes its map entry.
				viewerForm.ColorCodingDefinitionRefresh += new Syrofen.Mapping.Forms.ColorCodingDefinitionViewerForm.ColorCodingDefintionRefreshDelegate(ColorCodingLegendViwer_Refreshed);

				viewerForm.Closed += new EventHandler(ColorCodingLegendViewerForm_Closed);
				// Registering under the definition ID replaces any earlier form stored for that
				// definition.
				ColorCodingViewerFormMap[colorCodingDefinition.ID] = viewerForm;
                FormLibrary.Show(viewerForm, viewerFormModel.OwnerWindow);

				if (fullRefresh)
				{
					viewerForm.FullRefresh();
				}
			}
		}
		
  
		public void ColorCodingLegendViewerForm_Closed(object sender, EventArgs e)
		{
			// Closing a viewer drops its map entry through the form's own ID.
			RemoveColorCodingLegendViewerForm((ColorCodingDefinitionViewerForm)sender);
		}

		public void RemoveColorCodingLegendViewerForm(ElementSymbologyColorCodingDefinition colorCodingDefinition)
		{
			UpdateColorCodingViewerFormMap();

			// Closing the form also triggers the Closed handler, which removes the map entry. The
			// definition's viewer flag is cleared here as well.
			if (ColorCodingViewerFormMap.Contains(colorCodingDefinition.ID))
			{
				Form form = (Form)ColorCodingViewerFormMap[colorCodingDefinition.ID];
				if (form != null && !form.IsDisposed)
				{
					form.Close();
				}
				colorCodingDefinition.CreatedColorCodingLegendViewer = false;
			}
		}

		public void RemoveColorCodingLegendViewerForm(ColorCodingDefinitionViewerForm form)
		{
			UpdateColorCodingViewerFormMap();
			// The entry is removed only if present, so a second close of the same form changes
			// nothing.
			if (ColorCodingViewerFormMap.Contains(form.ID))
			{
				form.CreatedColorCodingLegendViewer = false;
				ColorCodingViewerFormMap.Remove(form.ID);
			}
		}

		public void RemoveColorCodingViewerForm(ElementSymbologyColorCodingDefinition colorCodingDefinition)
		{
			UpdateColorCodingViewerFormMap();

			// Unlike RemoveColorCodingLegendViewerForm, this closes the form without clearing the
			// definition's viewer flag here.
			if (ColorCodingViewerFormMap.Contains(colorCodingDefinition.ID))
			{
				Form form = (Form)ColorCodingViewerFormMap[colorCodingDefinition.ID];
				if (form != null && !form.IsDisposed)
				{
					form.Close();
				}
			}
		}

		public void RefreshTreeNodes()
		{
			// Safe to call before NewTreeEditorModel; it does nothing until the tree exists.
			if (m_editormodel != null)
			{
				m_editormodel.RefreshTreeNodes(false);
			}
		}

        #region Properties

        /// <summary>
        /// Null when the application model is not an IMappingApplicationModelCore.
        /// </summary>
        private IViewAssociationsSymbologyModeManager ViewAssociationsModeManager
        { get { return this.DomainApplicationModel is IMappingApplicationModelCore ? ((IMappingApplicationModelCore)this.DomainApplicationModel).ViewAssociationsModeManager : null; } }

        public void ChangeViewAssociationsSymbologyDefinitionMode(ViewAssociationsMode mode)
        {
            // The mode manager is dereferenced directly, so this needs a mapping core application
            // model.
            this.ViewAssociationsModeManager.ChangeSymbologyDefinitionMode(mode);
        }

        public ViewAssociationsMode GetViewAssociationsSymbologyDefinitionMode()
        {
            // Falls back to Synchronized when no mode manager exists.
            return (this.ViewAssociationsModeManager == null) ? ViewAssociationsMode.Synchronized : this.ViewAssociationsModeManager.GetSymbologyDefinitionMode();
        }


        public ViewAssociationsManager ViewAssociationsManager
        { get { IDomainProject currentProject = CurrentProject; return currentProject == null ? null : ((IMappingProject)currentProject).ViewAssociationsManager; } }

        public ElementSymbologyTreeNodeModel GetOwningParentNode(ElementSymbologyTreeNodeModel parentNode)
        {

            ElementSymbologyTreeNodeModel owningParent = parentNode;
            // Returns the node itself when it already is a group or element-type node, and null
            // when no ancestor is. For example, color coding under group under link type returns
            // the group.
            while (owningParent != null && (owningParent.Type != (int)ElementSymbologyTreeNodeType.Group &&
                    owningParent.Type != (int)ElementSymbologyTreeNodeType.LinkElementType &&
                    owningParent.Type != (int)ElementSymbologyTreeNodeType.NodeElementType &&
                    owningParent.Type != (int)ElementSymbologyTreeNodeType.PolygonElementType))
            {
                owningParent = owningParent.Parent;
            }
            return owningParent;
        }

		public object UserInterfaceOwnerWindow
		{
            get { return this.DomainApplicationModel.UserInterface.OwnerWindow; }
		}

		public IDomainApplicationModel AppModel
		{
			get { return DomainApplicationModel; }
		}

		public DomainElementAvailabilityEventChannel DomainElementAvailabilityEventChannel
		{
			get { return AppModel.DomainElementAvailabilityEventChannel; }
		}

		public HmIDCollection DomainElementTypeIDs
		{
			get { return m_domainElementTypeIDs; }
		}

		public virtual ElementSymbologyManagerCollection ElementSymbologyManagerCollection
		{
			get
			{
				IProject project = this.CurrentProject;
				// Null unless a project is open. The manager properties below dereference it, so
				// they need an open project.
				if (project != null && project.IsOpen)
				{
					return ((IMappingProject)project).ElementSymbologyManagerCollection;
				}
				return null;
			}
		}
		public ElementSymbologyCopyPasteManager CopyPasteManager
		{
            get
            {
                // Built lazily so the copy-paste manager exists only once copy or paste is used.
                if (m_copyPasteManager == null)
                {
                    m_copyPasteManager = new ElementSymbologyCopyPasteManager(DomainApplicationModel, this);
                }
                return m_copyPasteManager;
            }
		}

		public virtual ElementSymbologyGroupManager ElementSymbologyGroupManager
		{
			// The manager properties are virtual, so subclasses can redirect which managers the
			// panel edits.
			get { return ElementSymbologyManagerCollection.ElementSymbologyGroupManager; }
		}

		public virtual ElementSymbologyNodeElementTypeManager ElementSymbologyNodeElementTypeManager
		{
			get { return ElementSymbologyManagerCollection.ElementSymbologyNodeElementTypeManager; }
		}

		public virtual ElementSymbologyLinkElementTypeManager ElementSymbologyLinkElementTypeManager
		{
			get { return ElementSymbologyManagerCollection.ElementSymbologyLinkElementTypeManager; }
		}

		public virtual ElementSymbologyPolygonElementTypeManager ElementSymbologyPolygonElementTypeManager
		{
			get { return ElementSymbologyManagerCollection.ElementSymbologyPolygonElementTypeManager; }
		}

		public virtual ElementSymbologyAnnotationDefinitionManager ElementSymbologyAnnotationDefinitionManager
		{
			get { return ElementSymbologyManagerCollection.ElementSymbologyAnnotationDefinitionManager; }
		}

		public virtual ElementSymbologyColorCodingDefinitionManager ElementSymbologyColorCodingDefinitionManager
		{
			get { return ElementSymbologyManagerCollection.ElementSymbologyColorCodingDefinitionManager; }
		}

		public bool IsStandalone
		{
			get
			{
				return !m_featureManager.IsAutoCADObserving();
			}
		}

		public bool IsAutoCADPlatform
		{
			get
			{
				return m_featureManager.PlatformType == PlatformType.AutoCADObserver;
			}
		}

        public bool DoesPlatformSupportsVariousDrawingStyles
        {
            get
            {
                return m_featureManager.HasSupportForVariousDrawingStyles;
            }
        }

        public bool DoesApplicationSupportSymbologyDefinitions
        {
            get
            {
                // False when the application model is not a mapping application model.
                return this.MappingApplicationModel != null && this.MappingApplicationModel.SupportsSymbologyDefinitions;
            }
        }

		public IDictionary ColorCodingViewerFormMap
		{
			get
			{
				return m_colorCodingViewerFormMap;
			}
			set
			{
				// Set by UpdateColorCodingViewerFormMap whenever the current project's map is
				// selected.
				m_colorCodingViewerFormMap = value;
			}
		}

		public IDictionary ColorCodingViewerProjectMap
		{
			get
			{
				return m_colorCodingViewerProjectMap;
			}
		}

		public virtual bool SupportsColorCoding
		{
			// Read once, when NewTreeEditorModel creates the tree editor.
			get { return true; }
		}

		public SymbologyDefinitionsSingleElementEditorModel SymbologyDefinitionsSingleElementEditorModel
		{
			get
			{
				if (m_symbologyDefinitionsSingleElementEditorModel == null)
				{
					// The delegate looks up the SymbologyDefinitionsManager at each call, so the
					// editor follows whichever project is open and gets null when none is.
					m_symbologyDefinitionsSingleElementEditorModel = new SymbologyDefinitionsSingleElementEditorModel(
						new SymbologyDefinitionsElement(), 
						new GenericGetOneObjectEventHandler<SymbologyDefinitionsManager>(delegate()
						{
							return (ElementSymbologyManagerCollection == null) ? null : ElementSymbologyManagerCollection.SymbologyDefinitionsManager;
						}));
				}
				return m_symbologyDefinitionsSingleElementEditorModel;
			}
		}

        public bool DoesApplicationSupportMultipleViewIndependence
        {
            get
            {
                // False when the application model is not a mapping application model.
                return this.MappingApplicationModel != null && this.MappingApplicationModel.SupportsMultipleViewIndependence;
            }
        }

	    public IFeaturesSupportedByPlatform FeaturesSupportedByPlatform
        {
            get { return m_featureManager; }
        }

        #endregion


        #region Protected Members
        /// <summary>
        /// Set once by the constructor. Whether it is null decides which element-type menu items
        /// appear.
        /// </summary>
        protected IParentFormUIModel ParentFormUIModel { get; private set; }

		/// <summary>
		/// This serves as the owner support for modal dialogs.<br />
		/// The value can be any value accepted by the ShowDialog methods
		/// in <see cref="Syrofen.Framework.Windows.Forms.Library.FormLibrary"/>
		/// </summary>
		protected virtual object OwnerWindow
		{
            // Owner for the modal dialogs here. CanSupportTransparency also requires it to be a
            // SyrofenParentForm.
            get { return this.ApplicationModel.UserInterface.OwnerWindow; }
		}

        protected virtual int SelectionSetID
        {
            get
            {
                // Default -1 is handed to the new-annotation editor in AddAnnotationDialog;
                // subclasses may return a real selection set.
                return -1;
            }
        }

        protected Syrofen.Framework.Application.IDomainProject CurrentProject
        {
            // Null when there is no current project or it is not an IDomainProject.
            get { return DomainApplicationModel.ProjectManager.CurrentProject as Syrofen.Framework.Application.IDomainProject; }
        }

        protected Syrofen.Mapping.Support.IMappingApplicationModel MappingApplicationModel
        {
            get { return AppModel as Syrofen.Mapping.Support.IMappingApplicationModel; }
        }

        public ElementSymbologyTreeEditorModel TreeEditorModel
        {
            get { return m_editormodel; }
        }

        public Syrofen.Mapping.Support.IFeatureAnnotationManager FeatureManager
        {
            get { return m_featureManager; }
        }

        protected virtual bool UseRootNodeOrder
        {
            // Default false, read when the tree editor is created.
            get { return false; }
        }
        #endregion


        #region Private Members

        private void UpdateColorCodingLegend(ElementSymbologyTreeNodeModel node)
        {
            // The cast expects a color-coding node. The handler called below acts on the tree's
            // selected node rather than on node, so that node must be the selection.
            ElementSymbologyColorCodingDefinition csd = (ElementSymbologyColorCodingDefinition)node.ElementSymbology;
            if (csd.CreatedColorCodingLegend)
            {
                menuItemAddColorCodingLegend_Click(this, EventArgs.Empty);
            }
        }

		private void RefreshQuerySelection(ElementSymbologyDefinition elementSymbologyDefinition)
		{
			DomainProjectBase project = (DomainProjectBase)DomainApplicationModel.ProjectManager.CurrentProject;
			QuerySetElementManager manager = project.QuerySetElementManager;
			int selectionSetID = elementSymbologyDefinition.SelectionSet;
			// Query-based sets are executed afresh. Other definitions repopulate their IDs from
			// their own selection set.
			if (manager.IsQuerySelectionSet(selectionSetID))
			{
				QuerySetElement qse = manager.QuerySetFor(selectionSetID);

				// The three query managers (project, shared, predefined) are attached once, the
				// first time the query set runs.
				if (qse.QueryElementManagers == null)
				{
					IHmIDToObjectDictionary queryManagerDictionary = new HmIDToObjectHashtable(3);
					((IDictionary)queryManagerDictionary)[QueryElementManagerType.Project] = project.ProjectQueryManager;
					((IDictionary)queryManagerDictionary)[QueryElementManagerType.Shared] = DomainApplicationModel.SharedQueryManager;
					((IDictionary)queryManagerDictionary)[QueryElementManagerType.Predefined] = DomainApplicationModel.PredefinedQueryManager;
					qse.QueryElementManagers = queryManagerDictionary;
				}

				// The result is stored on the definition and in the selection-set field, so cache
				// refreshes can read it back.
				elementSymbologyDefinition.SelectedElementIDs = manager.QuerySetFor(selectionSetID).Execute(project, project.NumericPresentationManager, null);

				IEditField field = (IEditField)this.CurrentProject.DomainDataSet.SelectionSetManager.SelectionSetField("SelectionSetElementIDs");
				field.SetValue(selectionSetID, elementSymbologyDefinition.SelectedElementIDs);

				return;
			}
			elementSymbologyDefinition.RepopulateSelectedIDs(DomainApplicationModel);

		}

		private void InitializeEvents()
		{
			// Node added and removed events mark the project dirty. The application-level channels
			// drive scenario relays and active-definition updates.
			m_editormodel.TreeNodeAdded += new TreeNodeAddedEventHandler(m_editormodel_TreeNodeAdded);
			m_editormodel.TreeNodeRemoved += new TreeNodeRemovedEventHandler(m_editormodel_TreeNodeRemoved);
            this.DomainApplicationModel.ScenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
            if (MappingApplicationModel != null)
            {
                MappingApplicationModel.SymbologyDefinitionEventChannel.ActiveSymbologyDefinitionChanged += new GenericTwoParameterEventHandler<IMappingProject, ActiveSymbologyDefinitionChangedEventArgs>(SymbologyDefinitionEventChannel_ActiveSymbologyDefinitionChanged);
            }
		}

		private void InitializeProjectEvents()
		{
			// Subscribes on the current project's presentation manager; DisposeProjectEvents
			// removes it from the closing project's manager.
			this.CurrentNumericPresentationManager.FormatChanged += new FormatChangeHandler(NumericPresentationManager_FormatChanged);
		}

		private void DisposeEvents()
		{
			if (m_editormodel != null)
			{
				// Removing with new delegate instances works because delegates with the same
				// target and method compare equal.
				m_editormodel.TreeNodeAdded -= new TreeNodeAddedEventHandler(m_editormodel_TreeNodeAdded);
				m_editormodel.TreeNodeRemoved -= new TreeNodeRemovedEventHandler(m_editormodel_TreeNodeRemoved);
			}
			this.DomainApplicationModel.ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
            if (MappingApplicationModel != null)
            {
                MappingApplicationModel.SymbologyDefinitionEventChannel.ActiveSymbologyDefinitionChanged -= new GenericTwoParameterEventHandler<IMappingProject, ActiveSymbologyDefinitionChangedEventArgs>(SymbologyDefinitionEventChannel_ActiveSymbologyDefinitionChanged);
            }
		}

		private void DisposeProjectEvents(IProject project)
		{
			if (project != null && project.NumericPresentationManager != null)
			{
				// A project without a presentation manager is skipped.
				project.NumericPresentationManager.FormatChanged -= new FormatChangeHandler(NumericPresentationManager_FormatChanged);
			}
		}

		private int AddChild(ElementSymbologyChildManager amanager, ref ElementSymbologyTreeNodeModel parentNode)
		{
            // parentNode is replaced for the caller by its owning group or element-type node.
            parentNode = GetOwningParentNode(parentNode); 

			if (parentNode == null)
			{
				return -1;
			}
			// The new row copies the parent's element type, node type, ID and Active flag. It is
			// then ordered after the existing children; for example, a parent with 3 children
			// gives Index 3.
			int result = amanager.AddElement(parentNode.ElementSymbology.ElementTypeID, parentNode.Type, parentNode.ElementSymbology.ID, parentNode.ElementSymbology.Active);
			((ElementSymbologyChild)amanager.ElementAt(result)).Index = parentNode.GetChildren().Length;
			return result;
		}


        private void GetOperatorStringsForType(FieldDataType fieldDataType, out string inrangeOperator, out string aboveRangeOperator)
        {
            // Real fields compare as ranges (at most, above). Every other type compares by
            // equality, with not-equal for the remainder.
            switch (fieldDataType)
            {
                case FieldDataType.Real:
                    inrangeOperator = TextManager.Current["lessThanOrEqualToOperator"];
                    aboveRangeOperator = TextManager.Current["greaterThanOperator"];
                    break;
                default:
                    inrangeOperator = TextManager.Current["equalToOperator"];
                    aboveRangeOperator = TextManager.Current["notEqualToOperator"];
                    break;
            }
        }

        private bool IsNumericFieldType(FieldDataType fieldDataType)
        {
            // Only Real counts as numeric, so only Real values get formatter-based labels.
            switch (fieldDataType)
            {
                case FieldDataType.Real:
                    return true;
            }
            return false;
        }

        private bool IsEnumeratedFieldType(FieldDataType fieldDataType)
        {
            if (fieldDataType == FieldDataType.Enumerated)
                return true;
            return false;
        }

        private bool IsReferencedFieldType(FieldDataType fieldDataType)
        {
            if (fieldDataType == FieldDataType.Referenced)
                return true;
            return false;
        }

        private bool HasOutOfRange(FieldDataType fieldDataType)
        {
            // Boolean, Integer, Referenced and Enumerated values map one to one, so their legends
            // get no catch-all row; Real, DateTime and other types get one.
            switch (fieldDataType)
            {
                case FieldDataType.Boolean:
                case FieldDataType.Integer:
                case FieldDataType.Referenced:
				case FieldDataType.Enumerated:
                    return false;
            }
            return true;
        }

		private bool CanSupportTransparency()
		{
			// we can't currently support transparency in floating forms.  So for now, we'll just disable this feature if we're working from a floating palette.
			bool validForm = ( this.OwnerWindow is SyrofenParentForm);

			//Check if is polygon
			ElementSymbologyTreeNodeModel parenttemp = (ElementSymbologyTreeNodeModel)m_editormodel.SelectedNodeModel;
			// Walks from the selected node to the tree root. A selected node is required, and only
			// a root whose identifier is a polygon element type allows transparency.
			while (parenttemp.Parent != null)
			{
				parenttemp = parenttemp.Parent;
			}

			bool isPolygon = parenttemp.Identifier is ElementSymbologyPolygonElementType;

			return validForm && isPolygon;
		}

        /// <summary>
        /// Determines if the annotation definition is based on a result field that has no results corresponding to the specified scenario
        /// </summary>
        private bool IsBasedOnResultFieldThatHasNoResults(ElementSymbologyAnnotationDefinition annotationDefinition, int scenarioId)
        {
            // Result fields are found by name and record type. A field that cannot be found counts
            // as having results, so false is returned.
            if (annotationDefinition.FieldName.FieldType == global::Syrofen.Framework.Support.FieldType.Result)
            {
                ResultFieldNameProperties name = annotationDefinition.FieldName as ResultFieldNameProperties;
                if (name != null)
                {
                    IResultField field = this.CurrentProject.DomainDataSet.DomainElementManager(annotationDefinition.ElementTypeID).ResultField(name.Name, name.RecordTypeName) as IResultField;
                    if (field != null)
                    {
                        return !field.HasResults(scenarioId);
                    }
                }
            }
            else if (annotationDefinition.FieldName.FieldType == global::Syrofen.Framework.Support.FieldType.Unassigned)
            {
                // Unassigned fields are matched by name, case-sensitively, against the result
                // fields only; a non-result field never matches here.
                FieldCollection resultFields = this.CurrentProject.DomainDataSet.DomainElementManager(annotationDefinition.ElementTypeID).SupportedResultFields();
                if (resultFields != null)
                {
                    for (int i = 0; i < resultFields.Count; i++)
                    {
                        if (String.Compare(resultFields[i].Name, annotationDefinition.FieldName.Name) == 0)
                        {
                            return !((IResultField)resultFields[i]).HasResults(scenarioId);
                        }
                    }                    
                }
            }
            return false;
        }

        private HmIDCollection GetElementIDsFromTypeID(int elementTypeId)
        {
            IModelingElementManager elementManager = this.CurrentProject.DomainDataSet.DomainElementManager(elementTypeId);
            // All element IDs of the type, fetched from the current project's domain element
            // manager.
            return elementManager.ElementIDs();
        }

		protected void Read()
		{
			try
			{
				// Reads the annotation definition manager from a binary storage file and swallows
				// any exception.
				IStorageManager storagemanager = new StorageManagerBase(new BinaryStorageFileBase("TempLabel", @"c:\TempPath.bin"));
				storagemanager.Register(ElementSymbologyAnnotationDefinitionManager);
				storagemanager.Read();
				storagemanager.Close();
			}
			catch { }
		}

		protected void Write()
		{
			try
			{
				IStorageManager storagemanager = new StorageManagerBase(new BinaryStorageFileBase("TempLabel", @"c:\TempPath.bin"));
				// Writes the annotation definition manager to the same file with a fixed write
				// context; exceptions are swallowed.
				StorageWriteContext context = new StorageWriteContext(1, new Version(1, 1, 1, 1), "111");
				storagemanager.Register(ElementSymbologyAnnotationDefinitionManager);
				storagemanager.Write(context);
				storagemanager.Close();
			}
			catch { }
		}

		private IDomainElementManager DomainElementManager(int elementTypeID)
		{
			// Always resolved against the current project.
			return CurrentProject.DomainDataSet.DomainElementManager(elementTypeID);
		}

		private IField FieldAt(string aname, IDomainElementManager manager)
		{
			// Ordinal, case-sensitive search: supported fields first, then result fields. The
			// first exact name match wins, and null is returned if none matches.
			FieldCollection collection = manager.SupportedFields();
			for (int i = 0; i < collection.Count; i++)
			{
				if (collection[i].Name.Equals(aname))
				{
					return collection[i];
				}
			}
			collection = manager.SupportedResultFields();
			for (int i = 0; i < collection.Count; i++)
			{
				if (collection[i].Name.Equals(aname))
				{
					return collection[i];
				}
			}
			return null;
		}

		private void RefreshEditorModel(bool isProjectChanging)
		{
			// On a project switch with an open project, the single-element editor is synced to the
			// active definition and SymbologyDefinitionIDChanged is raised before the tree
			// rebuild.
			if (isProjectChanging && CurrentProject != null && CurrentProject.IsOpen)
			{
				SymbologyDefinitionsSingleElementEditorModel.SymbologyDefinitionsElement.SymbologyDefinitionID = ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;
				OnSymbologyDefinitionIDChanged();
			}
			
			m_editormodel.RefreshTreeNodes(isProjectChanging);
		}

		private void RebuildColorCodingLegends(IDomainProject project)
		{
			// Remembers whether the project was dirty before the legends are drawn again.
			bool shouldMakeClean = project.IsDirty;

			for (int i = 0; i < ElementSymbologyColorCodingDefinitionManager.Count; i++)
			{
				ElementSymbologyColorCodingDefinition csd = (ElementSymbologyColorCodingDefinition)ElementSymbologyColorCodingDefinitionManager.ElementAt(i);
				if (csd.CreatedColorCodingLegend)
				{
					// Uses the default location for this project, which marks the project dirty.
					AddColorCodingLegend(csd, true, false, true, project);
				}
			}

			// A project that was clean before opening is made clean again, so redrawing legends
			// does not count as an edit.
			if (ElementSymbologyColorCodingDefinitionManager.Count > 0 &&
				!shouldMakeClean && project.IsDirty)
			{
				((ProjectBase)project).MakeClean();
			}
		}

		private void OnFormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			// Each event is raised only when it has subscribers.
			if (FormatChanged != null) FormatChanged(aobject, afea);
		}

		private void OnScenarioChanged(object sender, ScenarioChangedEventArgs a)
        {
			if (ScenarioChanged != null) ScenarioChanged(sender, a);
		}

        private void OnSymbologyDefinitionIDChanged()
        {
            if (SymbologyDefinitionIDChanged != null) SymbologyDefinitionIDChanged();
        }

        private void UpdateNodeSymbolSizeMultipliers(int symbologyDefinitionId)
        {
			int nodecount = ElementSymbologyNodeElementTypeManager.Count;
            // Values are gathered while the given definition is active and pushed to the drawing
            // after the previous definition is restored.
            Hashtable nodeElementTypeDataDictionary = new Hashtable(nodecount);

            int activeSymbologyDefinition = ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;
            // The active definition is switched so the manager reads this definition's field
            // values; the finally block restores it even on failure.
            ElementSymbologyManagerCollection.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(symbologyDefinitionId, true);
            try
            {
                for (int i = 0; i < nodecount; i++)
                {
                    ElementSymbologyElementType elementtype = ElementSymbologyNodeElementTypeManager.ElementAt(i) as ElementSymbologyElementType;
                    if (elementtype != null)
                    {
                        // Hashtable.Add throws if two rows report the same element type ID.
                        nodeElementTypeDataDictionary.Add(elementtype.ElementTypeID, ElementSymbologyNodeElementTypeManager.FieldNamed("SymbolSizeMultiplier").GetValue(i));
                    }
                }
            }
            finally
            {
                ElementSymbologyManagerCollection.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(activeSymbologyDefinition, true);
            }

            foreach (DictionaryEntry pair in nodeElementTypeDataDictionary)
            {
                int elementTypeId = (int)pair.Key;
                double sizeMultiplier = (double)pair.Value;
                // Each node type's multiplier goes to the drawing under the given definition, not
                // the active one.
                m_featureManager.UpdateElementTypeMultiplier(this.CurrentProject, symbologyDefinitionId, elementTypeId, sizeMultiplier);
            }
        }

        /// <summary>
        /// Same gather-then-push pattern as UpdateNodeSymbolSizeMultipliers, reading the link
        /// manager.
        /// </summary>
        private void UpdateLinkSymbolSizeMultipliers(int symbologyDefinitionId)
        {
			int linkcount = ElementSymbologyLinkElementTypeManager.Count;
            Hashtable linkElementTypeDataDictionary = new Hashtable(linkcount);

            int activeSymbologyDefinition = ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;
            ElementSymbologyManagerCollection.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(symbologyDefinitionId, true);
            try
            {
                for (int i = 0; i < linkcount; i++)
                {
                    ElementSymbologyElementType elementtype = ElementSymbologyLinkElementTypeManager.ElementAt(i) as ElementSymbologyElementType;
                    if (elementtype != null)
                    {
                        linkElementTypeDataDictionary.Add(elementtype.ElementTypeID, ElementSymbologyLinkElementTypeManager.FieldNamed("SymbolSizeMultiplier").GetValue(i));
                    }
                }
            }
            finally
            {
                ElementSymbologyManagerCollection.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(activeSymbologyDefinition, true);
            }

            foreach (DictionaryEntry pair in linkElementTypeDataDictionary)
            {
                int elementTypeId = (int)pair.Key;
                double sizeMultiplier = (double)pair.Value;
                m_featureManager.UpdateElementTypeMultiplier(this.CurrentProject, symbologyDefinitionId, elementTypeId, sizeMultiplier);
            }
        }

        /// <summary>
        /// Same pattern for link line widths, pushed through the line width update.
        /// </summary>
        private void UpdateLineWidthMultipliers(int symbologyDefinitionId)
        {
			int linkcount = ElementSymbologyLinkElementTypeManager.Count;
            Hashtable linkElementTypeDataDictionary = new Hashtable(linkcount);

            int activeSymbologyDefinition = ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;
            ElementSymbologyManagerCollection.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(symbologyDefinitionId, true);
            try
            {
                for (int i = 0; i < linkcount; i++)
                {
                    ElementSymbologyElementType elementtype = ElementSymbologyLinkElementTypeManager.ElementAt(i) as ElementSymbologyElementType;
                    if (elementtype != null)
                    {
                        linkElementTypeDataDictionary.Add(elementtype.ElementTypeID, ElementSymbologyLinkElementTypeManager.FieldNamed("LineWidthMultiplier").GetValue(i));
                    }
                }
            }
            finally
            {
                ElementSymbologyManagerCollection.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(activeSymbologyDefinition, true);
            }

            foreach (DictionaryEntry pair in linkElementTypeDataDictionary)
            {
                int elementTypeId = (int)pair.Key;
                double lineWidthMultiplier = (double)pair.Value;
                m_featureManager.UpdateLinkElementTypeLineWidthMultiplier(this.CurrentProject, symbologyDefinitionId, elementTypeId, lineWidthMultiplier);
            }
        }

        /// <summary>
        /// Same pattern for node types' attached-link decoration visibility, collected in a typed
        /// dictionary.
        /// </summary>
        private void UpdateConnectionVisibility(int symbologyDefinitionId)
        {
			int nodecount = ElementSymbologyNodeElementTypeManager.Count;
			IDictionary<int, bool> connectionsVisibilityDataDictionary = new Dictionary<int, bool>(nodecount);

            int activeSymbologyDefinition = ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID;
            ElementSymbologyManagerCollection.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(symbologyDefinitionId, true);
            try
            {
                for (int i = 0; i < nodecount; i++)
                {
                    ElementSymbologyElementType elementType = ElementSymbologyNodeElementTypeManager.ElementAt(i) as ElementSymbologyElementType;
                    if (elementType != null)
                    {
						connectionsVisibilityDataDictionary.Add(elementType.ElementTypeID, (bool)ElementSymbologyNodeElementTypeManager.FieldNamed("ShowAttachedLinkDecorations").GetValue(i));
                    }
                }
            }
            finally
            {
                ElementSymbologyManagerCollection.SymbologyDefinitionsManager.SetActiveSymbologyDefinitionID(activeSymbologyDefinition, true);
            }

			foreach (KeyValuePair<int, bool> pair in connectionsVisibilityDataDictionary)
            {
                m_featureManager.ShowFeatureConnectionForElementType(this.CurrentProject, symbologyDefinitionId, pair.Key, pair.Value);
            }
        }

        private bool ScenarioAttributeChanged(ElementSymbologyDefinition element, int newScenarioID, int previousScenarioID)
        {
            FieldType fieldType = element.FieldName.FieldType;
            // Defaults to changed, so unknown and result fields are always refreshed.
            bool changed = true;
            // Unassigned field names are resolved by a case-sensitive invariant comparison against
            // the supported fields to learn their kind.
            if (element.FieldName.FieldType == global::Syrofen.Framework.Support.FieldType.Unassigned)
            {
                FieldCollection fields = this.CurrentProject.DomainDataSet.DomainElementManager(element.ElementTypeID).SupportedFields();
                for (int i = 0; i < fields.Count; i++)
                {
                    if (String.Compare(fields[i].Name, element.FieldName.Name, false, CultureInfo.InvariantCulture) == 0)
                    {
                        if (fields[i] is IModelingElementField)
                        {
                            fieldType = global::Syrofen.Framework.Support.FieldType.Modeling;
                        }
                        else if (fields[i] is IDomainElementField)
                        {
                            fieldType = global::Syrofen.Framework.Support.FieldType.Domain;
                            // A generic name of a domain field is replaced on the element by
                            // domain-field name properties, a lasting side effect.
                            if (element.FieldName.GetType() == typeof(GenericFieldNameProperties))
                            {
                                //update id based field name properties
                                element.FieldName = new DomainElementFieldNameProperties((IDomainElementField)fields[i]);
                            }
                        }
                        break;
                    }
                }
            }

            // Modeling fields are never refreshed on a scenario change.
            if (fieldType == global::Syrofen.Framework.Support.FieldType.Modeling)
            {
                changed = false;
            }
            else if (fieldType == global::Syrofen.Framework.Support.FieldType.Domain)
            {
                // Domain fields stay unchanged only when both scenarios exist and use the same
                // alternative of the field's alternative type. For example, scenarios 2 and 5 both
                // on alternative 11 need no refresh.
                if (previousScenarioID > 0 && newScenarioID > 0)
                {
                    if (this.CurrentProject.DomainDataSet.Exists(previousScenarioID) && this.CurrentProject.DomainDataSet.Exists(newScenarioID))
                    {
                        IScenario previousScenario = (IScenario)this.CurrentProject.ScenarioManager.Element(previousScenarioID);
                        IScenario newScenario = (IScenario)this.CurrentProject.ScenarioManager.Element(newScenarioID);

                        string alternativeTypeName = ((DomainElementFieldNameProperties)element.FieldName).AlternativeTypeName;
                        int alternativeManagerTypeID = this.CurrentProject.DomainDataSet.AlternativeManager(alternativeTypeName).AlternativeType().Id;
                        if (previousScenario.AlternativeID(alternativeManagerTypeID) == newScenario.AlternativeID(alternativeManagerTypeID))
                        {
                            changed = false;
                        }
                    } 
                    else
                    {
                        changed = true;
                    }
                }
                else
                {
                    changed = true;
                }
            }
            return changed;
        }

		private void RefreshColorCodingViewerForm(ElementSymbologyColorCodingDefinition colorCodingDefinition)
		{
			UpdateColorCodingViewerFormMap();
			// Builds and opens a viewer only when none is registered for the definition.
			if (!ColorCodingViewerFormMap.Contains(colorCodingDefinition.ID))
			{
				ColorCodingDefinitionViewerFormModel viewerFormModel = AddColorCodingLegend(colorCodingDefinition, false, false);
				AddColorCodingLegendViewerForm(viewerFormModel, colorCodingDefinition);
			}
		}

		private void UpdateColorCodingViewerFormMap()
		{
			// The current project is taken from ProjectEventChannel cast to IProjectManager.
			UpdateColorCodingViewerFormMap(((IProjectManager)ProjectEventChannel).CurrentProject);
		}

		private bool IsColorCodingLegendViewerOpen(ElementSymbologyColorCodingDefinition colorCodingDefinition)
		{
			// Reads the map as last selected, so UpdateColorCodingViewerFormMap should run first.
			return ColorCodingViewerFormMap.Contains(colorCodingDefinition.ID);
		}

        private void DoSymbologyDefinitionChangesUpdate<TChangeType>(TChangeType[] changes, GenericOneParameterEventHandler<TChangeType> doChangeDelegate)
        {
            // Applies the delegate to each change in array order.
            for (int i = 0; i < changes.Length; i++)
            {
                TChangeType change = changes[i];
                doChangeDelegate(change);
            }
        }
		#endregion

		#region Event Handlers

		/// <summary>
		/// Tree node additions and removals both mark the current project dirty.
		/// </summary>
		private void m_editormodel_TreeNodeAdded(object aobject, TreeNodeAddedEventArgs e)
		{
			((ProjectBase)CurrentProject).MakeDirty();
		}

		private void m_editormodel_TreeNodeRemoved(object aobject, TreeNodeRemovedEventArgs e)
		{
			((ProjectBase)CurrentProject).MakeDirty();
		}

		private void NumericPresentationManager_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			OnFormatChanged(aobject, afea);
		}

		private void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
        {
			OnScenarioChanged(sender, e);
		}

        private void SymbologyDefinitionEventChannel_ActiveSymbologyDefinitionChanged(IMappingProject mappingProject, ActiveSymbologyDefinitionChangedEventArgs e)
        {
            // While switching views only the editor is synced and the event raised; nothing is
            // redrawn.
            if (this.FeatureManager.IsSwitchingViews)
            {
                // we don't need to do any of this since we are not really changing the symbology
                this.SymbologyDefinitionsSingleElementEditorModel.UpdateToActiveSymbologyDefinition();
                OnSymbologyDefinitionIDChanged();
                return;
            }

            SymbologyDefinitionChangeHelper helper = new SymbologyDefinitionChangeHelper();
            // Counts data differences between the two definitions and fills the helper's change
            // lists.
            int dataDifferenceCount = helper.CalculateDifferencesBetweenSymbologyDefinitions(e.FromSymbologyDefinition, e.ToSymbologyDefinition, mappingProject.ElementSymbologyManagerCollection);

            // With no differences, no batch is opened; only the editor sync and event remain.
            if (dataDifferenceCount <= 0)
            {
                this.SymbologyDefinitionsSingleElementEditorModel.UpdateToActiveSymbologyDefinition();
                OnSymbologyDefinitionIDChanged();
                return;
            }

            bool autoRefresh = ((GraphicalDomainGlobalUserOptions)this.DomainApplicationModel.UserOptions).AutoRefresh;
            // All updates below run in one drawing batch, ended with true in the finally block.
            this.FeatureManager.BeginUpdateFeatures(mappingProject);
            try
            {
                // =============
                // -- do any ElementTypeVisibility updates first because the other operations will overrite these otherwise
                DoSymbologyDefinitionChangesUpdate<SymbologyDefinitionChangeHelper.SymbologyDefinitionChangeElementTypeVisibility>(helper.ElementTypeVisibilityChanges, delegate(SymbologyDefinitionChangeHelper.SymbologyDefinitionChangeElementTypeVisibility change)
                {
                    // Visibility goes first, because later updates would override it otherwise.
                    FeatureManager.ShowFeatures(mappingProject, e.ToSymbologyDefinition.ID, change.ElementTypeID, change.Visible);
                });
                
                // =============
                // We need to do SharedElementTypeData before the node/link as the changes below depend on previous operations
                // we have to hold on to elementTypes with color changes because we will do a full color code refresh no matter what.
                Hashtable elementTypeIdToDisplayStyleMap = new Hashtable();
				Dictionary<int, object> elementTypeIdsThatNeedColorCodingRefresh = new Dictionary<int, object>();
                DoSymbologyDefinitionChangesUpdate<SymbologyDefinitionChangeHelper.SymbologyDefinitionChangeSharedElementTypeData>(helper.SharedElementTypeDataChanges, delegate(SymbologyDefinitionChangeHelper.SymbologyDefinitionChangeSharedElementTypeData change)
                {
                    // -- do color update before visbiility--but we should keep track and then do full refresh of color coding at the end
                    if (change.HasDefaultColorChange)
                    {
                        FeatureManager.UpdateElementTypeColor(mappingProject, e.ToSymbologyDefinition.ID, change.ElementTypeID, change.DefaultColor.ToArgb());
						// Color changes are noted for a full color-coding redraw at the end; the
						// same type twice makes Add throw.
						elementTypeIdsThatNeedColorCodingRefresh.Add(change.ElementTypeID, null);
                    }

                    // -- do display Style now as the others depend on it (they should probably be moved below the visibility change down further in this method)
                    if (change.HasDisplayStyleChange)
                    {
                        // -- we add this all at once at the end to do the whole 3D redraw at once
                        elementTypeIdToDisplayStyleMap.Add(change.ElementTypeID, change.DisplayStyle);
                    }

                    // -- we could put these inside of if (autoRefresh) {}, but the application model will refresh automatically when something is made visible
                    //    having this inside the loop ensures that we only blast the whole model out if a change was made
                    // -- zoom dependent visibility changes.  We do thresholds first as we may override the visibility one.  We do the visibility after since not all objects
                    //    respect the zoom ranges being changed.  We can't pass null into ApplyZoomThresholdsApplyChanges if SupportsZoomDependentVisibility is false
                    if (change.HasZoomDependentVisibilityEnabledChange)
                    {
                        // we update these as a group cause only the visibility change updates the layer sym.
                        FeatureManager.UpdateZoomDependentVisibility(mappingProject, e.ToSymbologyDefinition.ID, change.ElementTypeID, 
                            change.ZoomDependentVisibilityEnabled && change.ApplyZoomThresholdToLayerSymbol, change.MinimumZoomThreshold, change.MaximumZoomThreshold);
                    }
                    else
                    {
                        // individual items if only one of these changed.  Decorations are ok since they only use one threshold so we dont need to worry about the future range being broken.  The UI doesn't allow modification of range currently
                        if (change.HasMinimumZoomThresholdChange)
                        {
                            // Otherwise each threshold is sent alone when it changed.
                            FeatureManager.UpdateZoomDependentVisibilityMinimum(mappingProject, e.ToSymbologyDefinition.ID, change.ElementTypeID, change.MinimumZoomThreshold);
                        }

                        if (change.HasMaximumZoomThresholdChange)
                        {
                            FeatureManager.UpdateZoomDependentVisibilityMaximum(mappingProject, e.ToSymbologyDefinition.ID, change.ElementTypeID, change.MaximumZoomThreshold);
                        }
                    }

                    if (change.HasApplyZoomThresholdToDecorationsChange)
                    {
                        // Decorations and annotation are updated only when their apply flag
                        // changed, using the same enabled-and-apply rule.
                        FeatureManager.UpdateSubObjectZoomDependentVisibility(mappingProject, e.ToSymbologyDefinition.ID, change.ElementTypeID, SubDrawingObject.AllDecorations, 
                            change.ZoomDependentVisibilityEnabled && change.ApplyZoomThresholdToDecorations, change.MinimumZoomThreshold, change.MaximumZoomThreshold);
                    }

                    if (change.HasApplyZoomThresholdToAnnotationChange)
                    {
                        FeatureManager.UpdateSubObjectZoomDependentVisibility(mappingProject, e.ToSymbologyDefinition.ID, change.ElementTypeID, SubDrawingObject.Annotation,
                            change.ZoomDependentVisibilityEnabled && change.ApplyZoomThresholdToAnnotation, change.MinimumZoomThreshold, change.MaximumZoomThreshold);
                    }
                });

                // -- as this is only an issue if something else can change display style, I put it after the SharedElementTypeDataChnages
                if (elementTypeIdToDisplayStyleMap.Count > 0)
                {
                    // this will do all the refreshing in 3d.  If we call this once for each change (as was done before) it killed performance
                    this.DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.DisplayOptions, new GenericPair<int, IDictionary>(e.ToSymbologyDefinition.ID, elementTypeIdToDisplayStyleMap));
                }

                // =============
                // Node Element Type Changes
                DoSymbologyDefinitionChangesUpdate<SymbologyDefinitionChangeHelper.SymbologyDefinitionChangeNodeElementTypeData>(helper.NodeElementTypeDataChanges, delegate(SymbologyDefinitionChangeHelper.SymbologyDefinitionChangeNodeElementTypeData change)
                {
                    if (change.HasSymbologySizeMultiplierChange)
                    {
                        FeatureManager.UpdateElementTypeMultiplier(mappingProject, e.ToSymbologyDefinition.ID, change.ElementTypeID, change.SymbolSizeMutliplier);                        
                    }

                    if (change.HasShowAttachedLinkDecorationsChange)
                    {
                        FeatureManager.ShowFeatureConnectionForElementType(mappingProject, e.ToSymbologyDefinition.ID, change.ElementTypeID, change.ShowAttachedLinkDecorations);
                    }
                });

                // =============
                // Link Element Type Changes
                DoSymbologyDefinitionChangesUpdate<SymbologyDefinitionChangeHelper.SymbologyDefinitionChangeLinkElementTypeData>(helper.LinkElementTypeDataChanges, delegate(SymbologyDefinitionChangeHelper.SymbologyDefinitionChangeLinkElementTypeData change)
                {
                    if (change.HasShowFlowArrowsChange)
                    {
                        FeatureManager.ShowFeaturesLandaVioions(mappingProject, e.ToSymbologyDefinition.ID, change.ElementTypeID, change.ShowFlowArrows);                        
                    }

                    if (change.HasSymbologySizeMultiplierChange)
                    {
                        FeatureManager.UpdateElementTypeMultiplier(mappingProject, e.ToSymbologyDefinition.ID, change.ElementTypeID, change.SymbolSizeMutliplier);
                    }

                    if (change.HasLineWidthMultiplierChange)
                    {
                        FeatureManager.UpdateLinkElementTypeLineWidthMultiplier(mappingProject, e.ToSymbologyDefinition.ID, change.ElementTypeID, change.LineWidthMultiplier);
                    }
                });

                // =============
                // Annotation Visibility Changes
                DoSymbologyDefinitionChangesUpdate<SymbologyDefinitionChangeHelper.SymbologyDefinitionChangeAnnotationVisibility>(helper.AnnotationVisibilityChanges, delegate(SymbologyDefinitionChangeHelper.SymbologyDefinitionChangeAnnotationVisibility change)
                {
                    // Shows or hides each changed annotation under the new definition.
                    FeatureManager.ShowAnnotation(mappingProject, e.ToSymbologyDefinition.ID, change.AnnotationID, change.ElementTypeID, change.Visible);
                });

				// =============
				// Color Coding Legend Changes - an active one shows up anyway
				int[] colorCodingVisibilityElementTypeIds = new int[helper.ElementTypeIDToColorCodingVisibilityChangesMap.Count];
				// Color-coding visibility changes redraw their element types: full color coding
				// with auto refresh, defaults without.
				helper.ElementTypeIDToColorCodingVisibilityChangesMap.Keys.CopyTo(colorCodingVisibilityElementTypeIds, 0);
				DoSymbologyDefinitionChangesUpdate<int>(colorCodingVisibilityElementTypeIds, delegate(int elementTypeId)
				{
					if (autoRefresh)
					{
						this.RefreshColorCoding(elementTypeId);
					}
					else
					{
						RefreshColorCodingToDefault(mappingProject, elementTypeId, mappingProject.ScenarioManager.ActiveScenarioID, e.ToSymbologyDefinition.ID);
					}

					// A type handled here is dropped from the pending color set, so it is not
					// redrawn twice.
					if (elementTypeIdsThatNeedColorCodingRefresh.ContainsKey(elementTypeId))
					{
						// no need to double update this.
						elementTypeIdsThatNeedColorCodingRefresh.Remove(elementTypeId);
					}
				});

				// For example, types 4 and 9 had default color changes and 4 also changed
				// visibility: only 9 remains here.
				int[] remainingElementTypeIds = new int[elementTypeIdsThatNeedColorCodingRefresh.Count];
				elementTypeIdsThatNeedColorCodingRefresh.Keys.CopyTo(remainingElementTypeIds, 0);

                if (autoRefresh)
                {
                    // this will refresh all elements in scenario to apply color-coding.  It has already done this to all elements in this symbology 
                    //     definition except for those that changed color so we only refresh those that have a default color change.
					DoSymbologyDefinitionChangesUpdate<int>(remainingElementTypeIds, delegate(int elementTypeId)
                    {
                        RefreshColorCoding(elementTypeId);
                    });
                }
                else
                {
					DoSymbologyDefinitionChangesUpdate<int>(remainingElementTypeIds, delegate(int elementTypeId)
                    {
						// Without auto refresh, remaining types are reset to the default color and
						// size.
						RefreshColorCodingToDefault(mappingProject, elementTypeId, mappingProject.ScenarioManager.ActiveScenarioID, e.ToSymbologyDefinition.ID);
                    });
                }
            }
            finally
            {
                this.FeatureManager.EndUpdateFeatures(mappingProject, true);
            }

            // =============
            SymbologyDefinitionsSingleElementEditorModel.UpdateToActiveSymbologyDefinition();
            // Always reached after the batch ends, so listeners see the new definition last.
            OnSymbologyDefinitionIDChanged();
        }

        public void ShowWarning(string astringMessage)
		{
		}
        #endregion

        #region Menu Item Support
        private void menuItemZoomToLayer_Click(object sender, EventArgs e)
        {
			// The zoom handlers do nothing when no tree node is selected.
			ElementSymbologyTreeNodeModel node = m_editormodel.SelectedNodeModel as ElementSymbologyTreeNodeModel;
			if (node != null)
			{
				ZoomToLayer(node);
			}
        }

		private void menuItemSetMinimumZoom_Click(object sender, EventArgs e)
		{
			ElementSymbologyTreeNodeModel node = m_editormodel.SelectedNodeModel as ElementSymbologyTreeNodeModel;
			if (node != null)
			{
				SetMinimumZoom(node);
			}
		}

		private void menuItemSetMaximumZoom_Click(object sender, EventArgs e)
		{
			ElementSymbologyTreeNodeModel node = m_editormodel.SelectedNodeModel as ElementSymbologyTreeNodeModel;
			if (node != null)
			{
				SetMaximumZoom(node);
			}
		}

		private void menuItemAddColorCodingLegend_Click(object sender, EventArgs e)
		{
			ElementSymbologyTreeNodeModel node = (ElementSymbologyTreeNodeModel)m_editormodel.SelectedNodeModel;
			ElementSymbologyColorCodingDefinition csd = (ElementSymbologyColorCodingDefinition)node.ElementSymbology;

			// An inactive definition gets an info message instead of a legend.
			if (!csd.Active)
			{
				MessageBoxLibrary.ShowInfo(
					this.ApplicationModel.UserInterface.OwnerWindow as IWin32Window, 
                    TextManager.Current["colorCodingDefinitionNeedsToBeOnToInsertLegend"],
                    this.ApplicationModel.Description.LabelShort);
				return;
			}

			// Draws the legend for the current project, replacing one with the same ID.
			ColorCodingDefinitionViewerFormModel viewerFormModel = AddColorCodingLegend(csd, true, false, false, CurrentProject);
		}

		private void menuItemRemoveColorCodingLegend_Click(object sender, EventArgs e)
		{
			ElementSymbologyTreeNodeModel node = (ElementSymbologyTreeNodeModel)m_editormodel.SelectedNodeModel;
			ElementSymbologyColorCodingDefinition csd = (ElementSymbologyColorCodingDefinition)node.ElementSymbology;
			RemoveColorCodingLegend(csd);
		}

		private void menuItemOpenColorCodingLegendViewer_Click(object sender, EventArgs e)
		{
			ElementSymbologyTreeNodeModel node = (ElementSymbologyTreeNodeModel)m_editormodel.SelectedNodeModel;
			ElementSymbologyColorCodingDefinition csd = (ElementSymbologyColorCodingDefinition)node.ElementSymbology;
			// The viewer model is built without drawing, then the viewer form is opened and
			// registered.
			ColorCodingDefinitionViewerFormModel viewerFormModel = AddColorCodingLegend(csd, false, false);
			AddColorCodingLegendViewerForm(viewerFormModel, csd);
		}

		private void menuItemResetZoom_Click(object sender, EventArgs e)
		{
			ElementSymbologyTreeNodeModel node = m_editormodel.SelectedNodeModel as ElementSymbologyTreeNodeModel;
			if (node != null)
			{
				ResetZoom(node);
			}
		}

		public void ColorCodingLegendViwer_Refreshed(ColorCodingDefinitionRefreshArgs e)
		{
			// Order matters: the new model marks the viewer open, closing the old form clears the
			// flag, and the last line sets it again for the new form.
			ColorCodingDefinitionViewerFormModel viewerFormModel = AddColorCodingLegend(e.ColorCodingDefinition, false, false);
			RemoveColorCodingLegendViewerForm(e.ColorCodingDefinition);
			AddColorCodingLegendViewerForm(viewerFormModel, e.ColorCodingDefinition);
			e.ColorCodingDefinition.CreatedColorCodingLegendViewer = true;
		}
		#endregion
	}
}
