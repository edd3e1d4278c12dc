/*
 * Hosts the project explorer tree in a user control and turns tree events into actions on the
 * parent MDI form: selecting nodes, opening or focusing worksheet windows, building context menus,
 * and deleting or printing several worksheets together. The tree view control raises
 * selection-changed, selection-edited and menu-requested events. The handlers first pass each
 * event through HandleMultipleSelection, which keeps a Shift/Ctrl selection set. They then call
 * SelectWorksheet, which makes a project current and activates a worksheet's window or opens one
 * through OpenWorksheet. Nearly every method uses the ProjectExplorerTreeEditorModel and the
 * parent form, so both must be assigned before the tree raises events. Two flags keep selection
 * changes from editing the selection set while a batch delete or batch print runs.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Support.Support;

using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.ProjectExplorer;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Application.Channels;
using Syrofen.FlowMaster.Application.Inlets;
using Syrofen.FlowMaster.Application.Orifices;
using Syrofen.FlowMaster.Application.Pipes;
using Syrofen.FlowMaster.Application.Weirs;
using Syrofen.FlowMaster.Images;
using Syrofen.FlowMaster.Support;
using Syrofen.FlowMaster.Domain;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.FlowMaster.Forms.Components
{
	/// <summary>
	/// User control that fills itself with one TreeViewControl. Its public members let the parent
	/// form set the tree model and itself, load and refresh the tree, set the image list, open
	/// worksheets for tree node models and clear the selection set.
	/// </summary>
	public class ProjectExplorerTreeControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Created in InitializeComponent. Its TreeModel is the ProjectExplorerTreeEditorModel that
        /// every handler here casts and uses, and it raises the three tree events subscribed in
        /// InitializeEvents.
        /// </summary>
        private TreeViewControl m_treeViewControl;
        /// <summary>
        /// Set through the write-only FlowMasterParentForm property. It is the MDI parent of opened
        /// worksheets, the source of the MdiChildren searched when selecting and printing, and the
        /// owner of the menu-enabling methods, so it must be assigned before those paths run.
        /// </summary>
        private FlowMasterParentForm m_FlowMasterParentForm;

        /// <summary>
        /// Parallel lists: entry i of m_nodesSelected is the TreeNode that AddToSelectionSet added
        /// together with entry i of m_modelsSelected. The nodes drive highlighting and the choice
        /// between single and batch menu items; the models drive batch delete and batch print.
        /// </summary>
        private ArrayList m_nodesSelected;
        private ArrayList m_modelsSelected;
        /// <summary>
        /// True only while HandleBatchDelete removes elements. Selection changes raised by those
        /// removals then pass through HandleMultipleSelection without touching the selection set.
        /// </summary>
        private bool m_isDeleting;
        /// <summary>
        /// True while HandleBatchPrint runs, and reset in its finally block. It has the same effect
        /// on HandleMultipleSelection as m_isDeleting.
        /// </summary>
        private bool m_isPrinting;

		/// <summary>
		/// Starts with an empty selection set and with neither batch flag raised.
		/// </summary>
		public ProjectExplorerTreeControl()
		{
			m_isDeleting = false;

			m_nodesSelected = new ArrayList();
			m_modelsSelected = new ArrayList();

            m_isPrinting = false;

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Must follow InitializeComponent, which creates m_treeViewControl; subscribing
			// earlier would dereference a null field.
			InitializeEvents();
		}

		/// <summary>
		/// Delegates to the tree model, so the ProjectExplorerTreeEditorModel property must be set
		/// first.
		/// </summary>
		public void RefreshProjectExplorer()
		{
			ProjectExplorerTreeEditorModel.RefreshProjectExplorer();
		}


		/// <summary>
		/// Gives the tree view the worksheet image list, from which its node icons are drawn.
		/// </summary>
		public void InitializeImageList()
		{
			m_treeViewControl.TreeViewImageList = WorksheetImages.Images;
		}

        /// <summary>
        /// Opens the specified element's worksheet form in the flowmaster project explorer
        /// </summary>
        /// <param name="amodel"></param>
        /// <returns>The worksheet form instance it creates.</returns>
        public WorksheetForm OpenWorksheet(ITreeNodeModel amodel, out FlowMasterFormModel formModel)
        {
            // Each case below follows one pattern. It looks up the element's position in the
            // current project's manager for that worksheet kind and builds the matching editor
            // form model on the shared project application model. It copies the position into the
            // element editor model, then creates the form from that model, the element identifier
            // and the node model. Some kinds also receive a new EngineeringLibrarySelector; the
            // irregular, orifice, weir, in-sag combination, in-sag ditch and in-sag slot kinds do
            // not.
            int position = 0;
            // If the node type matches no case below, formModel stays null, null is returned, and
            // no window is created or shown.
            formModel = null;

            WorksheetForm worksheetForm = null;
            ProjectExplorerTreeEditorModel tempTreeEditorModel = (ProjectExplorerTreeEditorModel)m_treeViewControl.TreeModel;
            // The identifier is unboxed to int, so a node whose Identifier holds a
            // FlowMasterProject or FolderElement would make this cast throw before the switch is
            // reached.
            int iElementID = (int)amodel.Identifier;

            ProjectExplorerTreeNodeType currentNodeType = (ProjectExplorerTreeNodeType)amodel.Type;
            switch (currentNodeType)
            {
                case ProjectExplorerTreeNodeType.RectangularWorksheet:
                    // The position is looked up in ProjectManager.CurrentProject, not in the
                    // project the node belongs to. Callers therefore make the node's project
                    // current first; SelectWorksheet does this by walking up the tree to the
                    // node's project.
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).RectangularWorksheetElementManager.ElementPosition(iElementID);
                    RectangularWorksheetEditorFormModel r = new RectangularWorksheetEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = r;
                    r.RectangularElementEditorModel.Position = position;
                    r.RectangularElementEditorModel.EngineeringLibrarySelector = new EngineeringLibrarySelector();

                    worksheetForm = new RectangularWorksheetForm(r, iElementID, amodel);
                    break;

               case ProjectExplorerTreeNodeType.TriangularWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).TriangularWorksheetElementManager.ElementPosition(iElementID);
                    TriangularWorksheetEditorFormModel tri = new TriangularWorksheetEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = tri;
                    tri.TriangularElementEditorModel.Position = position;
                    tri.TriangularElementEditorModel.EngineeringLibrarySelector = new EngineeringLibrarySelector();

                    worksheetForm = new TriangularWorksheetForm(tri, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.TrapezoidalWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).TrapezoidalWorksheetElementManager.ElementPosition(iElementID);
                    TrapezoidalWorksheetEditorFormModel trap = new TrapezoidalWorksheetEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = trap;
                    trap.TrapezoidalElementEditorModel.Position = position;
                    trap.TrapezoidalElementEditorModel.EngineeringLibrarySelector = new EngineeringLibrarySelector();
                    
                    worksheetForm = new TrapezoidalWorksheetForm(trap, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.CircularWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).CircularWorksheetElementManager.ElementPosition(iElementID);
                    CircularWorksheetEditorFormModel cir = new CircularWorksheetEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = cir;
                    cir.CircularElementEditorModel.Position = position;
                    cir.CircularElementEditorModel.EngineeringLibrarySelector = new EngineeringLibrarySelector();
                    
                    worksheetForm = new CircularWorksheetForm(cir, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.PressurePipeWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).PressurePipeWorksheetElementManager.ElementPosition(iElementID);
                    PressurePipeWorksheetEditorFormModel p = new PressurePipeWorksheetEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = p;
                    p.PressurePipeElementEditorModel.Position = position;
                    p.PressurePipeElementEditorModel.EngineeringLibrarySelector = new EngineeringLibrarySelector();
                    
                    worksheetForm = new PressurePipeWorksheetForm(p, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.IrregularWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).IrregularWorksheetElementManager.ElementPosition(iElementID);
                    IrregularWorksheetEditorFormModel irregular = new IrregularWorksheetEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = irregular;
                    irregular.IrregularElementEditorModel.Position = position;

                    worksheetForm = new IrregularWorksheetForm(irregular, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.GutterWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).GutterWorksheetElementManager.ElementPosition(iElementID);
                    GutterWorksheetEditorFormModel gutter = new GutterWorksheetEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = gutter;
                    gutter.GutterElementEditorModel.Position = position;
                    gutter.GutterElementEditorModel.EngineeringLibrarySelector = new EngineeringLibrarySelector();

                    worksheetForm = new GutterWorksheetForm(gutter, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.GenericOrificeWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).GenericOrificeWorksheetElementManager.ElementPosition(iElementID);
                    GenericOrificeWorksheetEditorFormModel gwf = new GenericOrificeWorksheetEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = gwf;
                    gwf.GenericOrificeElementEditorModel.Position = position;

                    worksheetForm = new GenericOrificeWorksheetForm(gwf, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.CircularOrificeWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).CircularOrificeWorksheetElementManager.ElementPosition(iElementID);
                    CircularOrificeWorksheetEditorFormModel cof = new CircularOrificeWorksheetEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = cof;
                    cof.CircularOrificeElementEditorModel.Position = position;

                    worksheetForm = new CircularOrificeWorksheetForm(cof, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.RectangularOrificeWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).RectangularOrificeWorksheetElementManager.ElementPosition(iElementID);
                    RectangularOrificeWorksheetEditorFormModel rof = new RectangularOrificeWorksheetEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = rof;
                    rof.RectangularOrificeElementEditorModel.Position = position;

                    worksheetForm = new RectangularOrificeWorksheetForm(rof, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.RectangularWeirWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).RectangularWeirWorksheetElementManager.ElementPosition(iElementID);
                    RectangularWeirWorksheetEditorFormModel wf = new RectangularWeirWorksheetEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = wf;
                    wf.RectangularWeirElementEditorModel.Position = position;

                    worksheetForm = new RectangularWeirWorksheetForm(wf, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.VNotchWeirWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).VNotchWeirWorksheetElementManager.ElementPosition(iElementID);
                    VNotchWeirWorksheetEditorFormModel vwf = new VNotchWeirWorksheetEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = vwf;
                    vwf.VNotchWeirElementEditorModel.Position = position;

                    worksheetForm = new VNotchWeirWorksheetForm(vwf, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.CipollettiWeirWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).CipollettiWeirWorksheetElementManager.ElementPosition(iElementID);
                    CipollettiWeirWorksheetEditorFormModel cwf = new CipollettiWeirWorksheetEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = cwf;
                    cwf.CipollettiWeirElementEditorModel.Position = position;

                    worksheetForm = new CipollettiWeirWorksheetForm(cwf, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.GenericWeirWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).GenericWeirWorksheetElementManager.ElementPosition(iElementID);
                    GenericWeirWorksheetEditorFormModel gwwf = new GenericWeirWorksheetEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = gwwf;
                    gwwf.GenericWeirElementEditorModel.Position = position;

                    worksheetForm = new GenericWeirWorksheetForm(gwwf, iElementID, amodel);
                    break;                    
                    
                case ProjectExplorerTreeNodeType.BroadCrestedWeirWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).BroadCrestedWeirWorksheetElementManager.ElementPosition(iElementID);
                    BroadCrestedWeirWorksheetEditorFormModel bwf = new BroadCrestedWeirWorksheetEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = bwf;
                    bwf.BroadCrestedWeirElementEditorModel.Position = position;

                    worksheetForm = new BroadCrestedWeirWorksheetForm(bwf, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.CombinationInletInSagWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).CombinationInletInSagWorksheetElementManager.ElementPosition(iElementID);
                    CombinationInletInSagEditorFormModel combo = new CombinationInletInSagEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = combo;
                    combo.CombinationInletInSagElementEditorModel.Position = position;

                    worksheetForm = new CombinationInletInSagWorksheetForm(combo, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.CombinationInletOnGradeWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).CombinationInletOnGradeWorksheetElementManager.ElementPosition(iElementID);
                    CombinationInletOnGradeEditorFormModel combo2 = new CombinationInletOnGradeEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = combo2;
                    combo2.CombinationInletOnGradeElementEditorModel.Position = position;
                    combo2.CombinationInletOnGradeElementEditorModel.EngineeringLibrarySelector = new EngineeringLibrarySelector();

                    worksheetForm = new CombinationInletOnGradeWorksheetForm(combo2, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.CurbInletInSagWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).CurbInletInSagWorksheetElementManager.ElementPosition(iElementID);
                    CurbInletInSagEditorFormModel curb = new CurbInletInSagEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = curb;
                    curb.CurbInletInSagElementEditorModel.Position = position;
                    curb.CurbInletInSagElementEditorModel.EngineeringLibrarySelector = new EngineeringLibrarySelector();

                    worksheetForm = new CurbInletInSagWorksheetForm(curb, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.CurbInletOnGradeWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).CurbInletOnGradeWorksheetElementManager.ElementPosition(iElementID);
                    CurbInletOnGradeEditorFormModel curb2 = new CurbInletOnGradeEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = curb2;
                    curb2.CurbInletOnGradeElementEditorModel.Position = position;
                    curb2.CurbInletOnGradeElementEditorModel.EngineeringLibrarySelector = new EngineeringLibrarySelector();

                    worksheetForm = new CurbInletOnGradeWorksheetForm(curb2, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.DitchInletInSagWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).DitchInletInSagWorksheetElementManager.ElementPosition(iElementID);
                    DitchInletInSagEditorFormModel dif = new DitchInletInSagEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = dif;
                    dif.DitchInletInSagElementEditorModel.Position = position;

                    worksheetForm = new DitchInletInSagWorksheetForm(dif, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.DitchInletOnGradeWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).DitchInletOnGradeWorksheetElementManager.ElementPosition(iElementID);
                    DitchInletOnGradeEditorFormModel dif2 = new DitchInletOnGradeEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = dif2;
                    dif2.DitchInletOnGradeElementEditorModel.Position = position;
                    dif2.DitchInletOnGradeElementEditorModel.EngineeringLibrarySelector = new EngineeringLibrarySelector();

                    worksheetForm = new DitchInletOnGradeWorksheetForm(dif2, iElementID, amodel);
                    break;
                    
				case ProjectExplorerTreeNodeType.GrateInletInSagWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).GrateInletInSagWorksheetElementManager.ElementPosition(iElementID);
                    GrateInletInSagEditorFormModel grate = new GrateInletInSagEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = grate;
                    grate.GrateInletInSagElementEditorModel.Position = position;
                    grate.GrateInletInSagElementEditorModel.EngineeringLibrarySelector = new EngineeringLibrarySelector();

                    worksheetForm = new GrateInletInSagWorksheetForm(grate, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.GrateInletOnGradeWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).GrateInletOnGradeWorksheetElementManager.ElementPosition(iElementID);
                    GrateInletOnGradeEditorFormModel grate2 = new GrateInletOnGradeEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = grate2;
                    grate2.GrateInletOnGradeElementEditorModel.Position = position;
                    grate2.GrateInletOnGradeElementEditorModel.EngineeringLibrarySelector = new EngineeringLibrarySelector();

                    worksheetForm = new GrateInletOnGradeWorksheetForm(grate2, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.SlotInletInSagWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).SlotInletInSagWorksheetElementManager.ElementPosition(iElementID);
                    SlotInletInSagEditorFormModel slot = new SlotInletInSagEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = slot;
                    slot.SlotInletInSagElementEditorModel.Position = position;

                    worksheetForm = new SlotInletInSagWorksheetForm(slot, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.SlotInletOnGradeWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).SlotInletOnGradeWorksheetElementManager.ElementPosition(iElementID);
                    SlotInletOnGradeEditorFormModel slot2 = new SlotInletOnGradeEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = slot2;
                    slot2.SlotInletOnGradeElementEditorModel.Position = position;
                    slot2.SlotInletOnGradeElementEditorModel.EngineeringLibrarySelector = new EngineeringLibrarySelector();

                    worksheetForm = new SlotInletOnGradeWorksheetForm(slot2, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.BoxSectionWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).BoxWorksheetElementManager.ElementPosition(iElementID);
                    BoxWorksheetEditorFormModel box = new BoxWorksheetEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = box;
                    box.BoxElementEditorModel.Position = position;
                    box.BoxElementEditorModel.EngineeringLibrarySelector = new EngineeringLibrarySelector();

                    worksheetForm = new BoxSectionWorksheetForm(box, iElementID, amodel);
                     break;

                case ProjectExplorerTreeNodeType.EllipseSectionWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).EllipseWorksheetElementManager.ElementPosition(iElementID);
                    EllipseWorksheetEditorFormModel ws = new EllipseWorksheetEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = ws;
                    ws.EllipseElementEditorModel.Position = position;
                    ws.EllipseElementEditorModel.EngineeringLibrarySelector = new EngineeringLibrarySelector();

                    worksheetForm = new EllipseSectionWorksheetForm(ws, iElementID, amodel);
                    break;

                case ProjectExplorerTreeNodeType.ParabolicWorksheet:
                    position = ((FlowMasterProject)tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject).ParabolicWorksheetElementManager.ElementPosition(iElementID);
                    ParabolicWorksheetEditorFormModel par = new ParabolicWorksheetEditorFormModel(tempTreeEditorModel.ProjectApplicationModel);
                    formModel = par;
                    par.ParabolicElementEditorModel.Position = position;
                    par.ParabolicElementEditorModel.EngineeringLibrarySelector = new EngineeringLibrarySelector();
                    
                    worksheetForm = new ParabolicWorksheetForm(par, iElementID, amodel);
                    break;
            }

            // Only a created form is attached and shown. It becomes an MDI child of the parent
            // form, and its caption is the localized worksheet text, " : ", then the node label; a
            // node labelled Channel 1 gets the fmWorksheet text followed by " : Channel 1".
            if (worksheetForm != null)
            {
                worksheetForm.MdiParent = m_FlowMasterParentForm;
                // The label cast requires amodel to be a ProjectExplorerTreeNodeModel rather than
                // any other ITreeNodeModel.
                worksheetForm.Text = TextManager.Current["fmWorksheet"] + " : " + ((ProjectExplorerTreeNodeModel)amodel).Label;

                // Show displays the window inside the parent; the form is also returned so that
                // callers can keep a reference to it.
                worksheetForm.Show();
            }
            return worksheetForm;
        }

        /// <summary>
        /// Loads the project explorer tree editor model into the tree view control.
        /// </summary>
		public void LoadControlWithTreeModel()
        {
            // Rebuilds the tree from the model already assigned through the
            // ProjectExplorerTreeEditorModel property, whereas LoadControl calls the parameterless
            // overload.
            m_treeViewControl.InitializeTree(m_treeViewControl.TreeModel);
        }

        public void LoadControl()
        {
            m_treeViewControl.InitializeTree();
        }

		/// <summary>
		/// Typed view of the tree control's TreeModel. The getter casts, so a model of another type
		/// assigned to the control would throw InvalidCastException when read.
		/// </summary>
		public ProjectExplorerTreeEditorModel ProjectExplorerTreeEditorModel
		{
			get
			{
				return (ProjectExplorerTreeEditorModel)m_treeViewControl.TreeModel;
			}
			set
			{
				m_treeViewControl.TreeModel = value;
			}
		}

		/// <summary>
		/// Write-only. Each assignment stores the form and adds a ProjectAdded handler to its
		/// project event channel, so adding a project clears the selection set.
		/// </summary>
		public FlowMasterParentForm FlowMasterParentForm
		{
			set 
			{
				m_FlowMasterParentForm = value;
				m_FlowMasterParentForm.FlowMasterParentFormModel.ProjectEventChannel.ProjectAdded += new Syrofen.Framework.Application.ProjectEventHandler(ProjectEventChannel_ProjectAdded);
			}
		}

		/// <summary>
		/// Exposes the underlying WinForms TreeView of the tree control.
		/// </summary>
		public System.Windows.Forms.TreeView ProjectExplorerTreeView
		{
            get { return m_treeViewControl.TreeView; }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{  
			// Components are disposed and the tree handlers detached only on an explicit Dispose,
			// not during finalization.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
					
				// Detaching with new delegate instances works because delegates compare equal when
				// they share the same target and method.
				DisposeEvents();
			}
			base.Dispose( disposing );
		}

		#region Event Handlers
        /// <summary>
        /// An edit event on a node opens its worksheet when no window shows it. A plain selection
        /// change only focuses a window that is already open.
        /// </summary>
        private void HandleTreeNodeSelectionEdited(object aobject, TreeNodeSelectionEditedEventArgs e)
        {
            SelectWorksheet(e.TreeNodeModel, true);
        }

        /// <summary>
        /// Selecting a project makes it the current project. Selecting a worksheet focuses its open
        /// window if one exists. When openClosedForm is true, a worksheet with no open window is
        /// opened as well. A folder node is neither focused nor opened.
        /// </summary>
        private void SelectWorksheet(ITreeNodeModel treeNodeModel, bool openClosedForm)
        {
            ProjectExplorerTreeEditorModel tempTreeEditorModel = (ProjectExplorerTreeEditorModel)m_treeViewControl.TreeModel;
            
            // A project node makes that project current and nothing else happens.
            if (treeNodeModel.Identifier is FlowMasterProject)
            {
                tempTreeEditorModel.ProjectManager.CurrentProject = (FlowMasterProject)treeNodeModel.Identifier;
            }
            else
            {
                // Folders have no worksheet window, so the search below is skipped for them.
                if (!(treeNodeModel.Identifier is FolderElement))
                {
                    //Loop through the current child forms looking for one matching the identifier
                    for (int i = 0; i < m_FlowMasterParentForm.MdiChildren.Length; i++)
                    {
                        // MDI children that are not worksheet forms are passed over.
                        object mdiChild = m_FlowMasterParentForm.MdiChildren[i];
                        if (mdiChild is WorksheetForm)
                        {
                            ITreeNodeModel FormNodeModel = ((FlowMasterForm)mdiChild).ProjectExplorerTreeNodeModel;
                            // The first entry of the form's node path is taken as its project
                            // node. A window therefore matches only when it shows the same element
                            // identifier within the current project, which tells apart equal
                            // identifiers that belong to two projects.
                            ITreeNodeModel[] nodeModelPath = ProjectExplorerTreeEditorModel.GetNodeModelPath(FormNodeModel);
                            FlowMasterProject formProject = ((ProjectExplorerTreeProjectNodeModel)nodeModelPath[0]).Project;

                            if (((WorksheetForm)mdiChild).Identifier == (int)treeNodeModel.Identifier
                                && formProject == tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject)
                            {
                                // A minimized window is restored first, so that Activate brings
                                // it into view as the active window (Print reads it from there).
                                if (((WorksheetForm)mdiChild).WindowState == FormWindowState.Minimized) ((WorksheetForm)mdiChild).WindowState = FormWindowState.Normal;
                                ((WorksheetForm)mdiChild).Activate();
                                // Returning here reuses the open window, so no second window is
                                // created for the same worksheet.
                                return;
                            }
                        }
                    }
                }

                // Reached when no open window matched. With openClosedForm false, as on a plain
                // selection change, nothing more happens.
                if (openClosedForm && !(treeNodeModel.Identifier is FolderElement))
                {
                    ProjectExplorerTreeNodeModel p = null;

                    //Change ProjectManagerCurrentProject as necessary.
                    p = ((ProjectExplorerTreeNodeModel)treeNodeModel).Parent;
                    // A node without a parent leaves the current project unchanged. Otherwise the
                    // loop climbs to the nearest ancestor whose identifier is a FlowMasterProject,
                    // for example worksheet to folder to project, and makes that project current.
                    if (p != null)
                    {
                        while (!(p.Identifier is FlowMasterProject))
                        {
                            p = p.Parent;
                        }

                        tempTreeEditorModel.ProjectManager.CurrentProject = (FlowMasterProject)p.Identifier;
                    }

                    FlowMasterFormModel formModel;
                    // The returned form model is not used here, because OpenWorksheet already
                    // shows the window.
                    OpenWorksheet(treeNodeModel, out formModel);
                }
            }
        }

        private void HandleTreeNodeSelectionChanged(object aobject, TreeNodeSelectionChangedEventArgs e)
        {
            // True means the multi-selection logic consumed the event (a modifier click on a
            // worksheet, or no selected node). The model is then not told, and the menu states
            // stay as they were.
            if (HandleMultipleSelection()) return;

            if (e.Selection != null)
            {
                // The model handles the change before the switch reads SelectedNodeModel to decide
                // which menu commands to enable.
                ProjectExplorerTreeEditorModel.TreeNodeSelectionChangedHandler(e);

                // A project disables all four command groups. A folder allows only Delete. A
                // worksheet allows copy/duplicate, Delete and Undo/Redo. Cut/copy/paste is
                // disabled for every node type here.
                switch (ProjectExplorerTreeEditorModel.SelectedNodeModel.Type)
                {
                    case (int)ProjectExplorerTreeNodeType.Project:
                        m_FlowMasterParentForm.EnableCopyAndDuplicateWorksheet(false);
                        m_FlowMasterParentForm.EnableCutCopyPaste(false);
                        m_FlowMasterParentForm.EnableDelete(false);
                        m_FlowMasterParentForm.EnableUndoRedo(false);
                        break;
                    case (int)ProjectExplorerTreeNodeType.Folder:
                        m_FlowMasterParentForm.EnableCopyAndDuplicateWorksheet(false);
                        m_FlowMasterParentForm.EnableCutCopyPaste(false);
                        m_FlowMasterParentForm.EnableDelete(true);
                        m_FlowMasterParentForm.EnableUndoRedo(false);
                        break;
                    default:
                        m_FlowMasterParentForm.EnableCopyAndDuplicateWorksheet(true);
                        m_FlowMasterParentForm.EnableCutCopyPaste(false);
                        m_FlowMasterParentForm.EnableDelete(true);
                        m_FlowMasterParentForm.EnableUndoRedo(true);
                        break;
                }

                // False: a plain selection brings an open window forward but does not open a
                // closed worksheet.
                SelectWorksheet(e.Selection, false);
            }
        }

		/// <summary>
		/// Hooks up form events to methods when the form is initiallized
		/// </summary>
		private void InitializeEvents()
		{
            // Each subscription here has a matching removal in DisposeEvents; keep the two lists
            // in step when adding events.
            m_treeViewControl.TreeNodeSelectionEdited += new TreeNodeSelectionEditedEventHandler(this.HandleTreeNodeSelectionEdited);
            m_treeViewControl.TreeNodeSelectionChanged += new TreeNodeSelectionChangedEventHandler(HandleTreeNodeSelectionChanged);
            m_treeViewControl.TreeNodeMenuRequested += new TreeNodeMenuRequestedHandler(treeViewControl_TreeNodeMenuRequested);
		}

		/// <summary>
		/// Dehooks events from their respective handlers.
		/// </summary>
		private void DisposeEvents()
		{
            m_treeViewControl.TreeNodeSelectionEdited -= new TreeNodeSelectionEditedEventHandler(this.HandleTreeNodeSelectionEdited);
            m_treeViewControl.TreeNodeSelectionChanged -= new TreeNodeSelectionChangedEventHandler(HandleTreeNodeSelectionChanged);
            m_treeViewControl.TreeNodeMenuRequested -= new TreeNodeMenuRequestedHandler(treeViewControl_TreeNodeMenuRequested);
	
		}

		#region Menu Event events
		/// <summary>
		/// The selection set is cleared before the parent form adds the worksheet.
		/// </summary>
		private void HandleAddWorksheet(object sender, EventArgs e)
		{
			ClearSelectionSet();
			m_FlowMasterParentForm.AddWorksheet(-1);
		}

		private void HandleAddFolder(object sender, EventArgs e)
		{
			// The new folder is added under whichever node the model has selected.
			ProjectExplorerTreeEditorModel.AddElement(ProjectExplorerTreeEditorModel.SelectedNodeModel, (int)ProjectExplorerTreeNodeType.Folder);
		}

		private void HandleDeleteWorksheet(object sender, EventArgs e)
		{
			// Removes only the model's selected element. The context menu offers this item for a
			// folder, or for a worksheet when at most one node is in the set.
			ProjectExplorerTreeEditorModel.RemoveElement(ProjectExplorerTreeEditorModel.SelectedNodeModel);
		}

		private void HandleBatchDelete(object sender, EventArgs e)
		{
			// The flag keeps selection changes raised by each removal from editing
			// m_modelsSelected while this loop reads it by index.
			m_isDeleting = true;
			for(int i = 0; i < m_modelsSelected.Count; i++)
			{
                ProjectExplorerTreeEditorModel.RemoveElement(((ITreeNodeModel)m_modelsSelected[i]));

			}
			m_isDeleting = false;
			ClearSelectionSet();

			// The first root node is selected and its identifier is cast to FlowMasterProject. The
			// first root node must therefore be a project, and the model's SelectedNodeModel must
			// follow that new selection before the cast.
			m_treeViewControl.TreeView.SelectedNode = m_treeViewControl.TreeView.Nodes[0];
            ProjectExplorerTreeEditorModel.ProjectManager.CurrentProject = (FlowMasterProject)ProjectExplorerTreeEditorModel.SelectedNodeModel.Identifier;
		}

		private void HandleClickRename(object sender, EventArgs e)
		{
			// Starts in-place label editing on the tree's selected node.
			m_treeViewControl.TreeView.SelectedNode.BeginEdit();
		}

		/// <summary>
		/// Project properties, save, save as and close are all carried out by the parent form.
		/// </summary>
		private void HandleProperties(object sender, EventArgs e)
		{
			m_FlowMasterParentForm.CreateProjectPropertiesForm();
		}

		private void HandleSaveProject(object sender, EventArgs e)
		{
			m_FlowMasterParentForm.FileSave();
		}

		private void HandleSaveAsProject(object sender, EventArgs e)
		{
			m_FlowMasterParentForm.FileSaveAs();
		}

		private void HandleCloseProject(object sender, EventArgs e)
		{
			m_FlowMasterParentForm.FileClose();
		}

		private void HandleDuplicateWorksheet(object sender, EventArgs e)
		{
			// Duplication is left to the tree model.
			ProjectExplorerTreeEditorModel.DuplicateWorksheet();
		}
		#endregion
		#endregion

        #region Context Menu Popup Event Handlers

        /// <summary>
        /// Builds a fresh menu on every request and hands it back through e.ContextMenu, replacing
        /// the menu the event carried. The items depend on the selected model's type and, for
        /// worksheets, on how many nodes the selection set holds.
        /// </summary>
        private void treeViewControl_TreeNodeMenuRequested(object aobject, TreeNodeMenuEventArgs e)
        {
            ContextMenu contextMenu = e.ContextMenu;
            ContextMenu newContextMenu = new ContextMenu();

            MenuItem addMenu = new MenuItem(TextManager.Current["fmAdd"]);
            MenuItem renameMenu = new MenuItem(TextManager.Current["fmRename"], new EventHandler(HandleClickRename));
            MenuItem propertyMenu = new MenuItem(TextManager.Current["fmProperties"], new EventHandler(HandleProperties));

            // New Worksheet and New Folder are added as submenu items under the Add item for
            // projects and folders.
            MenuItem worksheetSubmenu = new MenuItem(TextManager.Current["fmNewWorksheet"], new EventHandler(HandleAddWorksheet));
            MenuItem folderSubmenu = new MenuItem(TextManager.Current["fmNewFolder"], new EventHandler(HandleAddFolder));

            MenuItem deleteMenu = new MenuItem(TextManager.Current["fmDelete"], new EventHandler(HandleDeleteWorksheet));

            switch (ProjectExplorerTreeEditorModel.SelectedNodeModel.Type)
            {
                // Project menu: Add (worksheet or folder), Properties, separator, Save, Save As,
                // separator, Close Project. An item captioned "-" is drawn as a separator line.
                case (int)ProjectExplorerTreeNodeType.Project:
                    addMenu.MenuItems.Add(worksheetSubmenu);
                    addMenu.MenuItems.Add(folderSubmenu);

                    newContextMenu.MenuItems.Add(addMenu);
                    newContextMenu.MenuItems.Add(propertyMenu);
                    newContextMenu.MenuItems.Add("-");

                    MenuItem saveMenu = new MenuItem(TextManager.Current["fmSave"], new EventHandler(HandleSaveProject));
                    MenuItem saveAsMenu = new MenuItem(TextManager.Current["fmSaveAs"], new EventHandler(HandleSaveAsProject));
                    MenuItem closeMenu = new MenuItem(TextManager.Current["fmCloseProject"], new EventHandler(HandleCloseProject));

                    newContextMenu.MenuItems.Add(saveMenu);
                    newContextMenu.MenuItems.Add(saveAsMenu);
                    newContextMenu.MenuItems.Add("-");
                    newContextMenu.MenuItems.Add(closeMenu);
                    break;

                // Folder menu: Add, Rename and Delete.
                case (int)ProjectExplorerTreeNodeType.Folder:
                    addMenu.MenuItems.Add(worksheetSubmenu);
                    addMenu.MenuItems.Add(folderSubmenu);

                    newContextMenu.MenuItems.Add(addMenu);
                    newContextMenu.MenuItems.Add(renameMenu);
                    newContextMenu.MenuItems.Add(deleteMenu);
                    break;

                default:

                    MenuItem duplicateMenu = new MenuItem(TextManager.Current["fmDuplicate"], new EventHandler(HandleDuplicateWorksheet));
                    MenuItem batchPrintMenu = new MenuItem(TextManager.Current["fmBatchPrint"], new EventHandler(HandleBatchPrint));
                    MenuItem printMenu = new MenuItem(TextManager.Current["fmPrintWorksheet"], new EventHandler(HandlePrint));

                    // One selected worksheet, or an empty set, gets Rename, Delete, Duplicate and
                    // Print; two or more get Batch Print alone. For example, once Ctrl-clicks have
                    // put three worksheets in the set, right-clicking one of them keeps all three,
                    // and the menu shows only Batch Print.
                    if (m_nodesSelected.Count <= 1)
                    {
                        newContextMenu.MenuItems.Add(renameMenu);
                        newContextMenu.MenuItems.Add(deleteMenu);
                        newContextMenu.MenuItems.Add(duplicateMenu);
                        newContextMenu.MenuItems.Add(printMenu);
                    }
                    else
                    {
                        newContextMenu.MenuItems.Add(batchPrintMenu);
                    }

                    break;
            }

            e.ContextMenu = newContextMenu;
        }



        /// <summary>
        /// Returns true when the caller should stop handling the selection change. The mouse button
        /// and modifier keys are read when the event fires. The comparisons are exact, so Shift and
        /// Ctrl held together count as neither and take the single-selection branch.
        /// </summary>
        private bool HandleMultipleSelection()
        {
            bool isRightClick = (Control.MouseButtons == MouseButtons.Right);
            bool hasShiftModifier = (Control.ModifierKeys == Keys.Shift);
            bool hasControlModifier = (Control.ModifierKeys == Keys.Control);

            TreeNode node = m_treeViewControl.TreeView.SelectedNode;
            ITreeNodeModel model = ProjectExplorerTreeEditorModel.SelectedNodeModel;

            // Ensure that Project Explorer has focus
            if (!this.Focused) this.Focus();

            // With no selected node there is nothing to do. This also ends any selection event
            // that follows setting SelectedNode to null below.
            if (node == null)
            {
                return true;
            }

            // During a batch delete or print the set is left alone and normal selection handling
            // continues.
            if (m_isDeleting || m_isPrinting) return false;


            // A Shift or Ctrl click toggles the worksheet node in the selection set.
            if (hasShiftModifier || hasControlModifier)
            {
                // Projects can only be made into singular selections.
                if (model.Type == (int)ProjectExplorerTreeNodeType.Project
                    || model.Type == (int)ProjectExplorerTreeNodeType.Folder)
                {
                    // Returning false lets a modifier click on a project or folder run as an
                    // ordinary selection; the set is not cleared on this path.
                    return false;
                }

                // A modified right click leaves membership unchanged, so the context menu can act
                // on the existing set.
                if (!isRightClick)
                {
                    // Highlights are removed before the set changes, so a node toggled out loses
                    // its colors. HighlightSelectedNodes then repaints the members that remain.
                    RemoveHighlightFromNodes();
                    if (!IsInSelectionSet(node)) AddToSelectionSet(node, model);
                    else RemoveFromSelectionSet(node, model);
                }

                HighlightSelectedNodes();
                // Clearing the tree's own selection keeps its native highlight from marking only
                // the clicked node. Returning true stops further handling of this event.
                m_treeViewControl.TreeView.SelectedNode = null;
                return true;
            }
            else
            {
                // Projects and folders can only be made into singular selections.
                if (model.Type == (int)ProjectExplorerTreeNodeType.Project
                    || model.Type == (int)ProjectExplorerTreeNodeType.Folder)
                {
                    // The project or folder itself is not added to the set.
                    ClearSelectionSet();
                }
                else
                {
                    // A left click resets the set to the clicked node. A right click inside the
                    // set keeps the whole set, so the menu offers Batch Print; a right click
                    // outside the set resets it to that node.
                    if (!isRightClick || !IsInSelectionSet(node))
                    {
                        ClearSelectionSet();
                        AddToSelectionSet(m_treeViewControl.TreeView.SelectedNode, ProjectExplorerTreeEditorModel.SelectedNodeModel);
                    }
                }
                // Returning false lets HandleTreeNodeSelectionChanged pass the selection on to the
                // model.
                HighlightSelectedNodes();
                return false;
            }
        }
        #endregion

        private void HandleBatchPrint(object sender, System.EventArgs e)
        {
            int nMdiChildren = m_FlowMasterParentForm.MdiChildren.GetLength(0);
            int nNodesSelected = m_modelsSelected.Count;

            System.Drawing.Printing.PrinterSettings settings = null;

            // Raised before worksheets are activated, so any selection change raised meanwhile
            // leaves the selection set intact. The finally block clears it even if a step throws.
            m_isPrinting = true;

            try
            {

            // Run report
            ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
            // Only selected worksheets that already have an open window are printed. Each matching
            // window is activated through SelectWorksheet and printed from ActiveMdiChild, with
            // its tree label as title. For example, three selected models of which two have open
            // windows give two report generators. The casts expect every MDI child to be a
            // WorksheetForm, and matching compares the element identifier only.
            for (int j = 0; j < nNodesSelected; j++)
            {
                for (int i = 0; i < nMdiChildren; i++)
                {
                    if ((int)((ITreeNodeModel)m_modelsSelected[j]).Identifier == ((WorksheetForm)m_FlowMasterParentForm.MdiChildren[i]).Identifier)
                    {
                        SelectWorksheet((ITreeNodeModel)m_modelsSelected[j], true);
                        string title = m_treeViewControl.TreeModel.GetLabel((ITreeNodeModel)m_modelsSelected[j]);
                        reportGeneratorCollection.Add(((WorksheetForm)m_FlowMasterParentForm.ActiveMdiChild).Print(title));
                    }
                }
            }

            ProjectExplorerTreeEditorModel tempTreeEditorModel = (ProjectExplorerTreeEditorModel)m_treeViewControl.TreeModel;
            // The combined report is built for the current project. The Graphics from
            // CreateGraphics supplies MeasureString for text sizing and is disposed when the
            // report finishes, and printing happens only when RunReport returns true.
            using (XtraGenericReportModel xtraGenericReportModel = new XtraGenericReportModel(tempTreeEditorModel.ProjectApplicationModel.ProjectManager.CurrentProject, reportGeneratorCollection))
            {
                using (Graphics graphics = this.CreateGraphics())
                {
                    xtraGenericReportModel.MeasureStringDelegate = new MeasureStringDelegate(graphics.MeasureString);

                    if (xtraGenericReportModel.RunReport())
                        xtraGenericReportModel.PrintReport();
                }
            }
            }
            finally
            {
                m_isPrinting = false; 
            }
        }

        /// <summary>
        /// Reports whether any MDI child shows a worksheet with the node's identifier, without
        /// comparing projects. With zero children it returns false at once.
        /// </summary>
        private bool SelectedNodeWorksheetOpen(ITreeNodeModel model)
        {
            int nMdiChildren = m_FlowMasterParentForm.MdiChildren.GetLength(0);

            if (nMdiChildren == 0) return false;

            for (int i = 0; i < nMdiChildren; i++)
            {
                if (((WorksheetForm)m_FlowMasterParentForm.MdiChildren[i]).Identifier == (int)model.Identifier) return true;
            }
            return false;
        }

        #region Print Event handler
        private void HandlePrint(object sender, EventArgs e)
        {
            // SelectWorksheet with true focuses or opens the selected worksheet, so ActiveMdiChild
            // is that window when Print is called.
            SelectWorksheet(ProjectExplorerTreeEditorModel.SelectedNodeModel, true);
            ((WorksheetForm)m_FlowMasterParentForm.ActiveMdiChild).Print();
        }
        #endregion
        #region Multiple Selection Features

        /// <summary>
        /// Adds the node and its model at the same index in their lists. Once more than one node is
        /// selected, dropping onto the tree is turned off, except while a test unit runs;
        /// ClearSelectionSet turns it back on.
        /// </summary>
        private void AddToSelectionSet(TreeNode node, ITreeNodeModel model)
        {
            m_nodesSelected.Add(node);
            m_modelsSelected.Add(model);

            if (m_nodesSelected.Count > 1
                && !TestUnitPermission.IsTestUnitRunning())
                m_treeViewControl.TreeView.AllowDrop = false;
        }

        /// <summary>
        /// Removes the first equal entry from each list. AllowDrop is left unchanged, even when
        /// only one node remains.
        /// </summary>
        private void RemoveFromSelectionSet(TreeNode node, ITreeNodeModel model)
        {
            m_nodesSelected.Remove(node);
            m_modelsSelected.Remove(model);
        }

        /// <summary>
        /// Membership is checked against the TreeNode list only.
        /// </summary>
        private bool IsInSelectionSet(TreeNode node)
        {
            return m_nodesSelected.Contains(node);
        }

        /// <summary>
        /// Paints every set member in the system highlight colors, standing in for the tree's
        /// native selection look.
        /// </summary>
        private void HighlightSelectedNodes()
        {
            int nNodesSelected = m_nodesSelected.Count;
            TreeNode node;

            for (int i = 0; i < nNodesSelected; i++)
            {
                node = (TreeNode)m_nodesSelected[i];
                node.BackColor = SystemColors.Highlight;
                node.ForeColor = SystemColors.HighlightText;
            }
        }

        /// <summary>
        /// Resets each member to a fixed white background and black text, rather than to system
        /// colors.
        /// </summary>
        private void RemoveHighlightFromNodes()
        {
            int nNodesSelected = m_nodesSelected.Count;
            TreeNode node;

            for (int i = 0; i < nNodesSelected; i++)
            {
                node = (TreeNode)m_nodesSelected[i];
                node.BackColor = Color.White;
                node.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Highlights are removed before the lists are emptied; clearing the lists first would
        /// leave the former members painted. Drag and drop is then allowed again, except while a
        /// test unit runs.
        /// </summary>
        public void ClearSelectionSet()
        {
            RemoveHighlightFromNodes();
            m_nodesSelected.Clear();
            m_modelsSelected.Clear();

            if (!TestUnitPermission.IsTestUnitRunning()) m_treeViewControl.TreeView.AllowDrop = true;
        }

        /// <summary>
        /// When a project is added, clear the selection set. Otherwise, if the node in question is
        /// in the selection set, the ForeColor formatting will not be reset and text will be displayed in
        /// the highlight color when it should be black.
        /// </summary>
        /// <param name="aobject"></param>
        /// <param name="apea"></param>
        private void ProjectEventChannel_ProjectAdded(object aobject, ProjectEventArgs apea)
        {
            ClearSelectionSet();
        }
        #endregion
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_treeViewControl = new Syrofen.Framework.Windows.Forms.Components.TreeViewControl();
            this.SuspendLayout();
            // 
            // m_treeViewControl
            // 
            this.m_treeViewControl.AutoScroll = true;
            this.m_treeViewControl.BackColor = System.Drawing.SystemColors.Window;
            this.m_treeViewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_treeViewControl.Font = new System.Drawing.Font("Arial", 8.25F);
            this.m_treeViewControl.Location = new System.Drawing.Point(0, 0);
            this.m_treeViewControl.Name = "m_treeViewControl";
            this.m_treeViewControl.ReflectChildOrder = false;
            this.m_treeViewControl.Size = new System.Drawing.Size(242, 470);
            this.m_treeViewControl.TabIndex = 0;
            this.m_treeViewControl.TreeModel = null;
            this.m_treeViewControl.TreeViewImageList = null;
            // 
            // ProjectExplorerTreeControl
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.m_treeViewControl);
            this.Name = "ProjectExplorerTreeControl";
            this.Size = new System.Drawing.Size(242, 470);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
