/*
 * Connects a host drawing environment to the product's parent-form UI model: it creates, opens,
 * saves and closes projects through file dialogs, imports old-version files, and turns numeric
 * host command ids plus element ids into UI-model commands or actions. Old-version imports share
 * state through gemsMap, which OpenOldVersionFile fills, FeatureIdFromGEMS reads and
 * FinishOldVersionFileOpen clears. So the expected order is to open the old file, translate any
 * stored IDs, then finish the open. Element commands come either as a Hashtable of entries or as a
 * single id/type pair. Dispose tears down the model link, events and every hosted control proxy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Application;

using Syrofen.Domain;
using Syrofen.Drawing.Domain;

using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.StormSewerProduct.Library;

namespace Syrofen.Melrevik.AutoCAD
{
    public partial class ApplicationManager : IWin32Window, IUserInterface, IDisposable, IStoredResponseMessageQuestionHandler
    {
        #region Constructors & Finalizers

        /// <summary>
        /// Detaches the UI model's COM user interface before anything else is disposed, then
        /// unhooks events, then disposes each control proxy. The null-conditional calls let proxies
        /// that were never created be skipped. m_ProductParentFormUIModel itself is not
        /// null-checked, so it must exist by the time Dispose runs.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            m_ProductParentFormUIModel.SetCOMUserInterface(null);
            DisposeEvents();
            scenariomanagerProxy?.Dispose();
            alternativemanagerProxy?.Dispose();
            calculationoptionsmanagerProxy?.Dispose();
            propertygridProxy?.Dispose();
            layerControlLayers?.Dispose();
            profilemanagerProxy?.Dispose();
            elementThemeUserControlProxy?.Dispose();
            flexTableManagerUserControlProxy?.Dispose();
            scenarioanimationsmanagerProxy?.Dispose();
            namedViewControlProxy?.Dispose();
            selectionsetmanagerProxy?.Dispose();
            drawingNavigatorUserControlProxy?.Dispose();
            userNotificationListViewControlProxy?.Dispose();
            graphListViewUserControlProxy?.Dispose();
            quickGraphViewUserControlProxy?.Dispose();
            prototypesManagerViewUserControlProxy?.Dispose();
            queryManagerViewUserControlProxy?.Dispose();
            contourUserControlProxy?.Dispose();
            customizationControlProxy?.Dispose();
            computeCenterUserControlProxy?.Dispose();
        }

        #endregion
        #region Public Methods
        /// <summary>
        /// Completes an old-version import after IDs have been translated. It refreshes annotations
        /// and synchronises the layout with the database behind a progress form. It then updates
        /// connection decorations for the active scenario only.
        /// </summary>
        public bool FinishOldVersionFileOpen()
        {
            m_ProductParentFormUIModel.ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetRefreshAnnotationAction().Execute();

            ProductParentFormModel.LayoutController.SynchronizeWithDatabase((IGraphicalProject)ProductParentFormModel.CurrentProject, new ProgressIndicatorForm(false, ProductApplicationModel.UserInterface.OwnerWindow));
            ProductLayoutController_UpdateAllConnectionDecorations(new[] { ((IDomainProject)ProductParentFormModel.CurrentProject).ScenarioManager.ActiveScenarioID });

            // Clearing the map makes FeatureIdFromGEMS return its argument unchanged from now on.
            this.gemsMap = null;
            return true;
        }
        /// <summary>
        /// Runs the import action and then reads the new current project. The cast throws if that
        /// project is not a StormSewerProductProject. When domain elements carry an "HMIGemsID"
        /// field, its values are inverted into gemsMap; when they do not, gemsMap is set to null,
        /// which gives an identity mapping.
        /// </summary>
        public bool OpenOldVersionFile(string aProjectMDB)
        {
            m_ProductParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetImportStmAction(aProjectMDB).Execute();
            StormSewerProductProject newproject = ((StormSewerProductProject)this.ProductParentFormModel.CurrentProject);
            IDomainDataSet dataset = newproject.DomainDataSet;
            IDomainDataSetType type = dataset.DomainDataSetType();
            if (type.ModelingElementType(ModelingElementType.DomainElement).ModelingElementFieldTypeExists("HMIGemsID", 0))
            {
                IField field = dataset.FieldManager.ModelingElementField("HMIGemsID", ModelingElementType.DomainElement, 0);
                IDictionary fieldMap = field.GetValues();
                // An empty field returns false before gemsMap is assigned, so whatever map was
                // there before stays in place.
                if (fieldMap.Count == 0)
                    return false;
                this.gemsMap = new Hashtable(fieldMap.Count);
                IDictionaryEnumerator enumerator = fieldMap.GetEnumerator();
                // Keys of the field values are element ids and values are the stored IDs, so the
                // loop stores the reverse. For example, {12: 7, 15: null, 20: 9} becomes {7: 12,
                // 9: 20}. Null values are skipped, and if two elements share a stored ID, the one
                // enumerated last wins.
                while (enumerator.MoveNext())
                {
                    if (enumerator.Value != null)
                    {
                        // These are unboxing casts, so each key and value must be a boxed int; any
                        // other boxed numeric type throws InvalidCastException.
                        int FlexunitID = (int)enumerator.Key;
                        int GemsID = (int)enumerator.Value;
                        this.gemsMap[GemsID] = FlexunitID;
                    }
                }
            }
            else
                this.gemsMap = null;
            return true;
        }
        /// <summary>
        /// Translates a stored ID into the current element id. With no map, the input comes back
        /// unchanged. A Hashtable lookup on a missing key yields null, which becomes -1. Example:
        /// with map {7: 12}, an input of 7 gives 12 and 8 gives -1; with a null map, 8 gives 8.
        /// </summary>
        public int FeatureIdFromGEMS(int GemsID)
        {
            if (this.gemsMap == null)
                return GemsID;
            object retval = gemsMap[GemsID];
            if (retval == null)
                return -1;
            return (int)retval;
        }

        /// <summary>
        /// Creates an untitled project using the default project properties.
        /// </summary>
        public void NewUntitledProject()
        {
            var aPP = ProjectProperties.Default;
            ProductParentFormModel.NewUntitledProject(aPP);
        }

        /// <summary>
        /// Shows the save dialog owned by this window. On OK it saves to the chosen name, passing
        /// true to SaveAsProject, and returns true. Any other result returns false without saving.
        /// </summary>
        public bool SaveAs()
        {
            IProject currentProject = ProductParentFormModel.CurrentProject;
            SaveFileDialog dlg = NewSaveFileDialog(currentProject);
            DialogResult rslt = dlg.ShowDialog(this);
            if (rslt == DialogResult.OK)
            {
                SaveAsProject(dlg.FileName, true);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Virtual so a derived class can supply a different dialog. It is pre-filled with the
        /// project's label and folder and uses the project's lead extension as its default. It does
        /// not check for existence, because the target is usually a new file, but it prompts before
        /// overwriting an existing one.
        /// </summary>
        protected virtual System.Windows.Forms.SaveFileDialog NewSaveFileDialog(IProject aiproject)
        {
            System.Windows.Forms.SaveFileDialog retval = new System.Windows.Forms.SaveFileDialog();

            retval.AddExtension = true;
            retval.CheckFileExists = false;
            retval.CheckPathExists = false;
            retval.DefaultExt = aiproject.LeadFileExtension;
            retval.Filter = FileFilter(aiproject.LeadFileExtension);
            retval.OverwritePrompt = true;
            retval.ShowHelp = false;
            retval.Title = GetText("SaveAs");
            retval.FileName = aiproject.Label;
            retval.InitialDirectory = aiproject.FullPath;
            return retval;
        }

        /// <summary>
        /// Returns the application-wide project filter, so the save and open dialogs show the same
        /// file types.
        /// </summary>
        protected string FileFilter(string asExtensionNoPeriod)
        {
            return ProductParentFormModel.ApplicationDescription.ProjectFileFilter;
        }

        /// <summary>
        /// On OK the out parameter gets the chosen path and the method returns true. On any other
        /// result it gets an empty string and false. The dialog is disposed on both paths.
        /// </summary>
        public bool OpenProjectDialog(out String aProjPath)
        {
            OpenFileDialog dlg = NewOpenFileDialog();
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                aProjPath = dlg.FileName;


                dlg.Dispose();


                return true;
            }
            dlg.Dispose();
            aProjPath = "";
            return false;
        }

        /// <summary>
        /// Only lets the user pick a file and folder that already exist. The default extension
        /// comes from the application description, not from a project, because none may be open
        /// yet.
        /// </summary>
        public System.Windows.Forms.OpenFileDialog NewOpenFileDialog()
        {
            OpenFileDialog retval = new OpenFileDialog();
            retval.CheckFileExists = true;
            retval.CheckPathExists = true;
            retval.DefaultExt = ProductParentFormModel.ApplicationDescription.LeadFileExtension;
            retval.Filter = FileFilter(null);
            retval.ShowReadOnly = false;
            return retval;
        }

        /// <summary>
        /// Replaces the parent-form model's current project.
        /// </summary>
        public void SetCurrentProject(IProject aproject)
        {
            ProductParentFormModel.CurrentProject = aproject;
        }

        /// <summary>
        /// A null project is ignored. Remove runs only if Close actually left the project closed,
        /// so a project that stays open after Close is kept.
        /// </summary>
        public void CloseProject(IProject aproject)
        {
            if (aproject != null)
            {
                aproject.Close();
                if (!aproject.IsOpen)
                {
                    aproject.Remove();
                }
            }
        }
        #region IUserInterface Members

        /// <summary>
        /// Looks up a display string by key in the current text manager.
        /// </summary>
        public String GetText(String aString)
        {
            return TextManager.Current[aString];
        }

        /// <summary>
        /// Same lookup, with the given arguments substituted into the text.
        /// </summary>
        public String GetText(String aString, String[] args)
        {
            return TextManager.Current[aString, args];
        }

        /// <summary>
        /// Shows a modal error box using the exception's message and title text.
        /// </summary>
        public void ShowApplicationError(HmiStartUpException e)
        {
            MessageBox.Show(e.Message, e.TitleMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        #endregion
        
        /// <summary>
        /// Closes the current project with the default project properties.
        /// </summary>
        public virtual void CloseCurrentProject()
        {
            ProductParentFormModel.CloseCurrentProject(ProjectProperties.Default);
        }

        /// <summary>
        /// Stops the application model before closing the parent-form UI model.
        /// </summary>
        public virtual void CloseUIModel()
        {
            ProductApplicationModel.Stop();
            m_ProductParentFormUIModel.CloseParentFormUIModel();
        }

        /// <summary>
        /// Delegates creation to the UI model and returns its result.
        /// </summary>
        public virtual bool NewProject(string path)
        {
            return m_ProductParentFormUIModel.NewProject(path);
        }

        /// <summary>
        /// A path beginning with "&lt;Document" is treated as a document specification rather than
        /// a file path. It is checked out first, and the method returns false if the checkout
        /// yields no client project. Otherwise the project opens with a WinForm message handler,
        /// plus a progress form owned by this window if none was set. Ordinary paths always return
        /// true.
        /// </summary>
        public virtual bool OpenProject(string path)
        {
            if (path.StartsWith("<Document"))
            {
                ProjectWiseDocumentSpecification pwSpec = new ProjectWiseDocumentSpecification(path);
                var aClientProject = ProductParentFormModel.ProjectWiseCheckOut(pwSpec);

                if (aClientProject != null)
                {
                    ProjectProperties aPP = ProjectProperties.DefaultClientProject(aClientProject);

                    ProductParentFormModel.NotifyStartFileOpenCreate();
                    aPP.MessageQuestionHandler = new WinFormMessageHandler();
                    if (aPP.ProgressIndicator == null)
                        aPP.ProgressIndicator = new ProgressIndicatorForm(false, this);

                    ProductParentFormModel.OpenProject(aPP);

                    return true;
                }
                return false;
            }

            m_ProductParentFormUIModel.OpenProject(path);

            // Annotations are refreshed after an ordinary open only when the global AutoRefresh
            // option is on.
            if (((IGraphicalGlobalUserOptions)ProductParentFormModel.LazyGlobalUserOptions).AutoRefresh)
                m_ProductParentFormUIModel.ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetRefreshAnnotationAction().Execute();
            return true;
        }

        /// <summary>
        /// Number of projects held by the project manager.
        /// </summary>
        public int ProjectCount()
        {
            return ProductApplicationModel.ProjectManager.Count;
        }

        /// <summary>
        /// Dispatches host commands that carry a Hashtable of elements. The result is false for
        /// every command except the pipe flowdown report, whose result is passed through. Unknown
        /// ids do nothing and return false.
        /// </summary>
        public bool ExecuteCommandByElements(long commandId, Hashtable hash)
        {
            bool retValue = false;
            switch (commandId)
            {
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.EditXY:
                    m_ProductParentFormUIModel.ExecuteCommand(CommandType.CreateDrawingEditXYManipulator, 
                                                    new GraphRequestedEventArgs(hash));
                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.ViewProperties:
                    m_ProductParentFormUIModel.ExecuteCommand(CommandType.ShowCurrentCustomPropertyQueryPage,
                                                    new GraphRequestedEventArgs(hash));
                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.Graph:
                    m_ProductParentFormUIModel.ExecuteCommand(CommandType.Graph,
                                                    new GraphRequestedEventArgs(hash));
                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.Table:
                    m_ProductParentFormUIModel.ExecuteCommand(CommandType.DataTable,
                                                    new GraphRequestedEventArgs(hash));
                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.OpenSolver:
                    // Only the first enumerated entry is used, with its key as the element id and
                    // its value as the type id. Hashtable order does not follow insertion, so with
                    // several entries the chosen element is not fixed. MoveNext is not checked, so
                    // an empty table makes reading Value throw.
                    IDictionaryEnumerator solverEnumerator = hash.GetEnumerator();
                    solverEnumerator.MoveNext();
                    ElementIdentifier solverElement = new ElementIdentifier((int)solverEnumerator.Value, (int)solverEnumerator.Key);
                    // Runs the morph-link action on the single element, using the fixed code
                    // passed here.
                    m_ProductParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetMorphLinkAction(14, solverElement).Execute();
                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.ConvertLink:
                    IDictionaryEnumerator convertEnumerator = hash.GetEnumerator();
                    convertEnumerator.MoveNext();
                    ElementIdentifier convertElement = new ElementIdentifier((int)convertEnumerator.Value, (int)convertEnumerator.Key);
                    // Same single-entry pattern as the solver case, with a different fixed morph
                    // code.
                    m_ProductParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetMorphLinkAction(3, convertElement).Execute();
                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.OpenOutletStrucSolver:
                    IDictionaryEnumerator outletEnumerator = hash.GetEnumerator();
                    outletEnumerator.MoveNext();
                    ElementIdentifier outletElement = new ElementIdentifier((int)outletEnumerator.Value, (int)outletEnumerator.Key);
                    // Only the element id reaches the graph action; the type id is built but not
                    // passed on.
                    m_ProductParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenEQTGraphAction("OutletStructureEQT", outletElement.ID).Execute();
                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.OpenOvertopWeirSolver:
                    IDictionaryEnumerator weirEnumerator = hash.GetEnumerator();
                    weirEnumerator.MoveNext();
                    ElementIdentifier weirElement = new ElementIdentifier((int)weirEnumerator.Value, (int)weirEnumerator.Key);
                    // Same as the outlet structure case, but for the overtopping weir graph.
                    m_ProductParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenEQTGraphAction("OvertoppingWeirEQT", weirElement.ID).Execute();
                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.SelectionSelect:
                    // Expects the table to hold an HmIDCollection under
                    // DomainElementType.DomainObjects. The as cast yields null if the entry is
                    // missing or of another type. The layout's domain manager must implement
                    // ISelectionSetInteraction, or the cast throws.
                    ISelectionSetInteraction selectionSetInteraction = (ISelectionSetInteraction)ProductParentFormModel.LayoutController.DomainManager;

                    selectionSetInteraction.AddToDomainSelectionSet(hash[DomainElementType.DomainObjects] as HmIDCollection, ProductParentFormModel.LayoutController.DomainManager.CurrentProject);

                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.SelectionDeselect:
                    ISelectionSetInteraction selectionSetInteraction1 = (ISelectionSetInteraction)ProductParentFormModel.LayoutController.DomainManager;

                    // Mirror of the select case: removes the same collection from the domain
                    // selection set.
                    selectionSetInteraction1.RemoveFromDomainSelectionSet(hash[DomainElementType.DomainObjects] as HmIDCollection, ProductParentFormModel.LayoutController.DomainManager.CurrentProject);

                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.MoveContentToBack:
                    // Passes the same DomainObjects collection to update the element screen
                    // sequence.
                    m_ProductParentFormUIModel.ExecuteCommand(CommandType.UpdateElementScreenSequence, 
                        hash[DomainElementType.DomainObjects] as HmIDCollection);
                    break;

                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.EditProfilePoint:
                    m_ProductParentFormUIModel.ExecuteCommand(CommandType.CreateDrawingEditProfileGadgetManipulator,
                                                               new GraphRequestedEventArgs(hash));
                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.CreateCalcProfile:
                    IDictionaryEnumerator calcEnumerator1 = hash.GetEnumerator();
                    // Unlike the solver cases, this checks MoveNext, so an empty table is skipped.
                    // Only the first key is passed on.
                    if (calcEnumerator1.MoveNext())
                        m_ProductParentFormUIModel.ExecuteCommand(CommandType.CreateCalculationProfile,
                                                       calcEnumerator1.Key);
                    break;
                case (long)(Syrofen.Melrevik.AutoCAD.Application.CommandType.CreatePipeFlowdownReport):
                    retValue = ExecuteReportCommand(hash);
                    break;
            }
            return retValue;
        }

        /// <summary>
        /// Builds one identifier per entry, in enumeration order. For example, {101: 3, 102: 3}
        /// gives (3, 101) and (3, 102). Convert.ToBoolean turns a null command result into false
        /// and throws if the result is not convertible.
        /// </summary>
        private bool ExecuteReportCommand(Hashtable hash)
        {
            List<ElementIdentifier> idList = new List<ElementIdentifier>(hash.Count);
            IDictionaryEnumerator enumerator = hash.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // key is id.  value is domain element type.
                idList.Add(new ElementIdentifier((int)enumerator.Value, (int)enumerator.Key));
            }

            return Convert.ToBoolean(m_ProductParentFormUIModel.ExecuteCommand(CommandType.Report, idList.ToArray()));
        }

        /// <summary>
        /// Single-element version of the dispatcher. The result defaults to true, so unknown ids
        /// and plain command cases return true. Only ReverseLink, IsCulvert and HasOvertoppingWeir
        /// can return false.
        /// </summary>
        public bool ExecuteCommandByElement(long commandId, int elementId, int elementTypeId)
        {
            bool retValue = true;
            switch (commandId)
            {
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.CreatePipeFlowdownReport:
                    ElementIdentifier element = new ElementIdentifier(elementTypeId, elementId);
                    m_ProductParentFormUIModel.ExecuteCommand(CommandType.Report, new ElementIdentifier[] { element });
                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.CreatePrototype:
                    CreatePrototypeEventArgs createPrototypeEventArgs = new CreatePrototypeEventArgs(elementTypeId, elementId);
                    m_ProductParentFormUIModel.ExecuteCommand(CommandType.CreatePrototypeFromElement, createPrototypeEventArgs);
                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.PrototypeUpdate:
                    ElementIdentifier element1 = new ElementIdentifier(elementTypeId, elementId);
                    m_ProductParentFormUIModel.ExecuteCommand(CommandType.UpdateElementFromPrototype, element1);
                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.SetLocation:
                    ElementIdentifier element2 = new ElementIdentifier(elementTypeId, elementId);
                    m_ProductParentFormUIModel.ExecuteCommand(CommandType.EditElementXY, element2);
                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.Profile:
                    // Profile, profile report and report commands all pass the type id, the
                    // element id and this window as the owner.
                    m_ProductParentFormUIModel.ExecuteCommand(CommandType.CreateProfileDrawingReport, new Object[] { elementTypeId, elementId, this });
                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.ProfileReport:
                    m_ProductParentFormUIModel.ExecuteCommand(CommandType.CreateProfileReport, new Object[] { elementTypeId, elementId, this });
                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.Report:
                    m_ProductParentFormUIModel.ExecuteCommand(CommandType.CreateDrawingReport, new Object[] { elementTypeId, elementId, this });
                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.ReverseLink:
                    IDomainProject currentProject = 
                        (IDomainProject)ProductApplicationModel.ProjectManager.CurrentProject;
                    IDomainDataSet dataset = currentProject.DomainDataSet;
					IDomainElementManager manager = dataset.DomainElementManager(elementTypeId);

                    IField startField = manager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
                    IField stopField = manager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

                    // A topology value that is not a boxed Int32, such as null, counts as 0. If
                    // either end is 0, the method returns false and nothing is reversed.
                    object upstreamID = startField.GetValue(elementId);
                    object downstreamID = stopField.GetValue(elementId);
                    int startID = upstreamID is Int32 ? (int)upstreamID : 0;
                    int stopID = downstreamID is Int32 ? (int)downstreamID : 0;

                    if (startID == 0 || stopID == 0) return false;

                    // The type of each end node is looked up from the dataset, because only the
                    // element's own type id was supplied.
                    int startElementTypeID = dataset.DomainElementTypeID(startID);
                    int stopElementTypeID = dataset.DomainElementTypeID(stopID);

                    ElementIdentifier upstreamManhole = new ElementIdentifier(startElementTypeID, startID);
                    ElementIdentifier downstreamManhole = new ElementIdentifier(stopElementTypeID, stopID);
                    ElementIdentifier conduit = new ElementIdentifier(elementTypeId, elementId);

                    // Swaps the conduit's start and stop nodes. The current project must implement
                    // ILabeledElementDomainProject, or the cast throws.
                    ProductParentFormModel.LayoutController.DomainManager.ReverseStartStopNodes(conduit, upstreamManhole, downstreamManhole, (ILabeledElementDomainProject)currentProject);

                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.GraphByType:
                    // Graphs a whole element type; the element id is not used.
                    m_ProductParentFormUIModel.ExecuteCommand(CommandType.GraphElementType, elementTypeId);
                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.ViewReport:
                    m_ProductParentFormUIModel.ExecuteCommand(CommandType.CreateDrawingReport, new Object[] { elementTypeId, elementId, this });

                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.Alternatives:
                    // Only the element id is passed to the alternative selection.
                    m_ProductParentFormUIModel.ExecuteCommand(CommandType.SelectAlternative, elementId);
                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.IsCulvert:
                    // These two cases return the state query result instead of running a command.
                    retValue = ElementStateLibrary.IsCulvert((IDomainProject)ProductParentFormModel.CurrentProject, elementId);
                    break;
                case (long)Syrofen.Melrevik.AutoCAD.Application.CommandType.HasOvertoppingWeir:
                    retValue = ElementStateLibrary.HasOvertoppingWeir((IDomainProject)ProductParentFormModel.CurrentProject, elementId);
                    break;
            }
            return retValue;
        }

        /// <summary>
        /// Returns true for every file name.
        /// </summary>
        public bool ImportDatabase(string aFilename)
        {
            return true;
        }
            
        #endregion
    }
}
