/*
 * Shows storm event groups as a tree: one root node for each storm group kind that the active
 * product filter allows, with group elements beneath each root. Most per-node questions (labels,
 * images, permissions, children, paths) are passed on to the node objects by casting to
 * IDFStormEventTreeNodeModelBase. New groups are created through undoable actions on the storm
 * event group support element manager, and return events are inserted into a group's
 * StormEventsCollection in ascending order. Export, import, connect and synchronization link
 * support elements to engineering library entries; each sets IsSynchronizing for its duration and
 * clears it in a finally block before raising a tree-change notification for the selected node.
 * Expanded state is copied into a shared TreeExpandedStateManager so that recreated node models
 * can read it back.
 */
namespace Syrofen.StormSewer.EditorModel.StormEvents
{
    using System;
    using System.Collections;

    #region Using Directives

    using Syrofen.Domain;
    using Syrofen.Domain.LibraryObjects;
    using Syrofen.Support.Library;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Windows.Forms.Library;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Application;
    using Syrofen.StormSewer.Library.StormEvents;
    using Syrofen.StormSewer.Support.StormEvents;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using System.Windows.Forms;
    using Syrofen.ProjectWiseFacade;
    using Syrofen.Domain.StormSewer;

    #endregion

    /// <summary>
    /// Holds the dirty and synchronizing flags plus two behaviour switches: AddOnImport, which
    /// defaults to true and makes imports create a new group first, and IgnoreRefresh, which
    /// defaults to false and lets the final tree refresh run after library operations.
    /// </summary>
    public class IDFStormEventsTreeViewEditorModel : TreeEditorModelBase, ISynchronizableTreeEditorModel
    {
        #region Constructors *********************************************************************
        /// <summary>
        /// Only stores the collaborators and does not check them. The message handler goes to the
        /// base class and is also kept locally for the MessageHandler property, which
        /// SynchronizeToLibrary checks for null before use.
        /// </summary>
        public IDFStormEventsTreeViewEditorModel(int id, Syrofen.Support.User.IMessageHandler messageHandler,
            IDomainDataSet domainDataSet, NumericPresentationManager npm, IDomainApplicationModel domainApplicationModel,
            TreeExpandedStateManager stormEventTreeExpandedStateManager) : base(messageHandler)
        {
            m_npm = npm;
            m_domainDataSet = domainDataSet;
            m_messageHandler = messageHandler;
            m_domainApplicationModel = domainApplicationModel;
            m_stormEventTreeExpandedStateManager = stormEventTreeExpandedStateManager;
        }
        #endregion

        #region ITreeEditorModel Members *********************************************************

        /// <summary>
        /// Sends the full path from the root to the node, not just the node, so the view can find
        /// it in the tree.
        /// </summary>
        public void Refresh(ITreeNodeModel node, TreeNodeChangedType changeType)
        {
            OnTreeNodeChanged(GetNodeModelPath(node), changeType);
        }

        public void Refresh()
        {
            // Assumes a selection exists and is one of this model's node types. A null selection
            // fails when Parent is read, and any other node type fails the cast.
            IDFStormEventTreeNodeModelBase nodeToRefresh = (IDFStormEventTreeNodeModelBase)this.SelectedNodeModel;

            // If it is a child, refresh the parent.
            if (nodeToRefresh.Parent != null)
            {
                // Moving up to the parent replaces the whole group subtree, so sibling nodes are
                // redrawn as well. This goes up one level only.
                nodeToRefresh = nodeToRefresh.Parent;
            }
            OnTreeNodeChanged(GetNodeModelPath(nodeToRefresh), TreeNodeChangedType.Replaced);
        }

        public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
        {
            // Drag and drop is turned off here, and this matches SupportsDragDrop returning false
            // and DropElementBasic doing nothing.
            return false;
        }

        public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
        {
            // A null parent means the top level, where adding is always allowed. Otherwise the
            // parent node decides.
            if (aparentNodeModelOrNull == null)
            {
                return true;
            }

            IDFStormEventTreeNodeModelBase idfStormEventTreeNodeModel =
                (IDFStormEventTreeNodeModelBase)aparentNodeModelOrNull;

            return (idfStormEventTreeNodeModel.AllowNew());
        }

        public override bool AllowEdit(ITreeNodeModel anodeModel)
        {
            // With no node there is nothing to edit. The same null guard appears in AllowLabelEdit
            // and AllowRemove.
            if (anodeModel == null)
            {
                return false;
            }

            IDFStormEventTreeNodeModelBase idfStormEventTreeNodeModel = (IDFStormEventTreeNodeModelBase)anodeModel;
            return (idfStormEventTreeNodeModel.AllowEdit());
        }

        public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
        {
            if (anodeModel == null)
            {
                return false;
            }

            IDFStormEventTreeNodeModelBase idfStormEventTreeNodeModel = (IDFStormEventTreeNodeModelBase)anodeModel;
            return (idfStormEventTreeNodeModel.AllowLabelEdit());
        }

        public override bool AllowRemove(ITreeNodeModel anodeModel)
        {
            if (anodeModel == null)
            {
                return false;
            }

            IDFStormEventTreeNodeModelBase idfStormEventTreeNodeModel = (IDFStormEventTreeNodeModelBase)anodeModel;
            return (idfStormEventTreeNodeModel.AllowRemove());
        }

        /// <summary>
        /// Nothing is written here and the result is always 0. The edits in this class go straight
        /// to the domain data set through undoable actions or field setters.
        /// </summary>
        public override int Commit()
        {
            return 0;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// No node is ever reported as checked, which matches SupportsCheckBoxes returning false.
        /// </summary>
        public override bool GetChecked(ITreeNodeModel anodeModel)
        {
            return false;
        }

        public override int GetIndexOfImage(ITreeNodeModel anodeModel)
        {
            IDFStormEventTreeNodeModelBase idfStormEventTreeNodeModel = (IDFStormEventTreeNodeModelBase)anodeModel;
            return (idfStormEventTreeNodeModel.GetIndexOfImage());
        }

        public override string GetLabel(ITreeNodeModel anodeModel)
        {
            IDFStormEventTreeNodeModelBase idfStormEventTreeNodeModel = (IDFStormEventTreeNodeModelBase)anodeModel;
            return (idfStormEventTreeNodeModel.Label);
        }

        /// <summary>
        /// Each node builds its own path, so the base class does not walk the tree itself.
        /// </summary>
        public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
        {
            IDFStormEventTreeNodeModelBase idfStormEventTreeNodeModel = (IDFStormEventTreeNodeModelBase)anodeModel;
            return (idfStormEventTreeNodeModel.GetNodeModelPath());
        }

        /// <summary>
        /// Builds a fresh set of roots on every call and returns the first one whose Type equals
        /// the given number. For example, (int)IDFStormEventTreeNodeType.Hydro35 returns the root
        /// built with -4. If that kind is filtered out by IsStormGroupTypeSupported, or no root
        /// matches, the result is null.
        /// </summary>
        public ITreeNodeModel GetRootTreeNodeModel(int type)
        {
            ITreeNodeModel[] rootNodes = GetRootTreeNodeModels();
            for (int i = 0; i < rootNodes.Length; i++)
            {
                if (rootNodes[i].Type == type)
                {
                    return (rootNodes[i]);
                }
            }

            return (null);
        }

        /// <summary>
        /// With no parent the result is null, so the top level gets no New menu. A group-kind root
        /// gets a "&amp;New" composite with a single item that calls the matching Add… handler. A
        /// parent type not listed below leaves the composite empty.
        /// </summary>
        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
            CompositeCommandItem compositeCommandItem = null;

            if (aparentNodeModelOrNull != null)
            {
                compositeCommandItem = new CompositeCommandItem(TextManager.Current["&New"]);

                switch ((IDFStormEventTreeNodeType)aparentNodeModelOrNull.Type)
                {
                    case IDFStormEventTreeNodeType.Depth:
                        compositeCommandItem.CommandItems.Add(new CommandItem(TextManager.Current["menuItemTimeDepth"], new SimpleCommand(AddTimeDepth)));
                        break;

                    case IDFStormEventTreeNodeType.Hydro35:
                        compositeCommandItem.CommandItems.Add(new CommandItem(TextManager.Current["menuItemHydro35"], new SimpleCommand(AddHydro35)));
                        break;

                    case IDFStormEventTreeNodeType.IdfCurveEquation:
                        compositeCommandItem.CommandItems.Add(new CommandItem(TextManager.Current["menuItemIDFCurveEquation"], new SimpleCommand(AddIDFCurveEquation)));
                        break;

                    case IDFStormEventTreeNodeType.IdfLogPolynomial:
                        compositeCommandItem.CommandItems.Add(new CommandItem(TextManager.Current["menuItemIDFLogPolynomial"], new SimpleCommand(AddIDFLogPolynomial)));
                        break;

                    case IDFStormEventTreeNodeType.IdfTable:
                        compositeCommandItem.CommandItems.Add(new CommandItem(TextManager.Current["menuItemIDFTable"], new SimpleCommand(AddIDFTable)));
                        break;

                    case IDFStormEventTreeNodeType.Intensity:
                        compositeCommandItem.CommandItems.Add(new CommandItem(TextManager.Current["menuItemTimeIntensity"], new SimpleCommand(AddTimeIntensity)));
                        break;

                    case IDFStormEventTreeNodeType.TableEquation:
                        compositeCommandItem.CommandItems.Add(new CommandItem(TextManager.Current["menuItemTableEquation"], new SimpleCommand(AddTableEquation)));
                        break;

                    case IDFStormEventTreeNodeType.RainFile:
                        compositeCommandItem.CommandItems.Add(new CommandItem(TextManager.Current["menuItemRainFile"], new SimpleCommand(AddRainFile)));
                        break;

                    // The last three kinds use the enum member name as the text key. For example,
                    // UKStandard looks up TextManager.Current["UKStandard"] instead of a menuItem
                    // key.
                    case IDFStormEventTreeNodeType.UKStandard:
                        compositeCommandItem.CommandItems.Add(new CommandItem(TextManager.Current[((IDFStormEventTreeNodeType)aparentNodeModelOrNull.Type).ToString()], new SimpleCommand(AddUKStandard)));
                        break;

                    case IDFStormEventTreeNodeType.AustralianRainfall:
                        compositeCommandItem.CommandItems.Add(new CommandItem(TextManager.Current[((IDFStormEventTreeNodeType)aparentNodeModelOrNull.Type).ToString()], new SimpleCommand(AddAustralianRainfall)));
                        break;

                    case IDFStormEventTreeNodeType.FloodEstimationUK:
                        compositeCommandItem.CommandItems.Add(new CommandItem(TextManager.Current[((IDFStormEventTreeNodeType)aparentNodeModelOrNull.Type).ToString()], new SimpleCommand(AddFloodEstimationUK)));
                        break;
                }
            }

            return compositeCommandItem;
        }

        /// <summary>
        /// Builds one root for each group kind in a fixed order, which is also the order they
        /// appear on screen: Depth, Intensity, IdfTable, Hydro35, TableEquation, IdfCurveEquation,
        /// IdfLogPolynomial, RainFile, UKStandard, AustralianRainfall, FloodEstimationUK. Each root
        /// gets a distinct negative number from -1 to -11. A root is always constructed, but it is
        /// added to the list only when its kind is supported.
        /// </summary>
        public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
            ArrayList rootNodes = new ArrayList();

            ITreeNodeModel rootNodeModel =
                new IDFStormEventRootTreeNodeModel(IDFStormEventTreeNodeType.Depth, -1, DomainDataSet, null,
                    DomainApplicationModel.ProjectManager.CurrentProject);
            if (this.IsStormGroupTypeSupported(IDFStormEventTreeNodeType.Depth))
            {
                rootNodes.Add(rootNodeModel);
            }
            rootNodeModel =
                new IDFStormEventRootTreeNodeModel(IDFStormEventTreeNodeType.Intensity, -2, DomainDataSet, null,
                    DomainApplicationModel.ProjectManager.CurrentProject);

            if (this.IsStormGroupTypeSupported(IDFStormEventTreeNodeType.Intensity))
            {
                rootNodes.Add(rootNodeModel);
            }

            rootNodeModel =
                new IDFStormEventRootTreeNodeModel(IDFStormEventTreeNodeType.IdfTable, -3, DomainDataSet, null,
                    DomainApplicationModel.ProjectManager.CurrentProject);

            if (this.IsStormGroupTypeSupported(IDFStormEventTreeNodeType.IdfTable))
            {
                rootNodes.Add(rootNodeModel);
            }

            rootNodeModel =
                new IDFStormEventRootTreeNodeModel(IDFStormEventTreeNodeType.Hydro35, -4, DomainDataSet, null,
                    DomainApplicationModel.ProjectManager.CurrentProject);

            if (this.IsStormGroupTypeSupported(IDFStormEventTreeNodeType.Hydro35))
            {
                rootNodes.Add(rootNodeModel);
            }

            rootNodeModel =
                new IDFStormEventRootTreeNodeModel(IDFStormEventTreeNodeType.TableEquation, -5, DomainDataSet, null,
                    DomainApplicationModel.ProjectManager.CurrentProject);

            if (this.IsStormGroupTypeSupported(IDFStormEventTreeNodeType.TableEquation))
            {
                rootNodes.Add(rootNodeModel);
            }

            rootNodeModel =
                new IDFStormEventRootTreeNodeModel(IDFStormEventTreeNodeType.IdfCurveEquation, -6, DomainDataSet, null,
                    DomainApplicationModel.ProjectManager.CurrentProject);

            if (this.IsStormGroupTypeSupported(IDFStormEventTreeNodeType.IdfCurveEquation))
            {
                rootNodes.Add(rootNodeModel);
            }

            rootNodeModel =
                new IDFStormEventRootTreeNodeModel(IDFStormEventTreeNodeType.IdfLogPolynomial, -7, DomainDataSet, null,
                    DomainApplicationModel.ProjectManager.CurrentProject);

            if (this.IsStormGroupTypeSupported(IDFStormEventTreeNodeType.IdfLogPolynomial))
            {
                rootNodes.Add(rootNodeModel);
            }

            rootNodeModel =
                new IDFStormEventRootTreeNodeModel(IDFStormEventTreeNodeType.RainFile, -8, DomainDataSet, null,
                    DomainApplicationModel.ProjectManager.CurrentProject);

            if (this.IsStormGroupTypeSupported(IDFStormEventTreeNodeType.RainFile))
            {
                rootNodes.Add(rootNodeModel);
            }

            rootNodeModel =
               new IDFStormEventRootTreeNodeModel(IDFStormEventTreeNodeType.UKStandard, -9, DomainDataSet, null,
                    DomainApplicationModel.ProjectManager.CurrentProject);

            if (this.IsStormGroupTypeSupported(IDFStormEventTreeNodeType.UKStandard))
            {
                rootNodes.Add(rootNodeModel);
            }

            rootNodeModel =
               new IDFStormEventRootTreeNodeModel(IDFStormEventTreeNodeType.AustralianRainfall, -10, DomainDataSet, null,
                    DomainApplicationModel.ProjectManager.CurrentProject);

            if (this.IsStormGroupTypeSupported(IDFStormEventTreeNodeType.AustralianRainfall))
            {
                rootNodes.Add(rootNodeModel);
            }

            rootNodeModel =
               new IDFStormEventRootTreeNodeModel(IDFStormEventTreeNodeType.FloodEstimationUK, -11, DomainDataSet, null,
                    DomainApplicationModel.ProjectManager.CurrentProject);

            if (this.IsStormGroupTypeSupported(IDFStormEventTreeNodeType.FloodEstimationUK))
            {
                rootNodes.Add(rootNodeModel);
            }

            // The untyped ArrayList is copied into a typed ITreeNodeModel array, which is what the
            // tree interface expects.
            return (ITreeNodeModel[])rootNodes.ToArray(typeof(ITreeNodeModel));
        }

        /// <summary>
        /// The node itself decides whether it has children and which children they are.
        /// </summary>
        public override bool GetHasChildren(ITreeNodeModel anodeModel)
        {
            IDFStormEventTreeNodeModelBase nodeModelBase = (IDFStormEventTreeNodeModelBase)anodeModel;

            return (nodeModelBase.GetHasChildren());
        }

        public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
        {
            IDFStormEventTreeNodeModelBase nodeModelBase = (IDFStormEventTreeNodeModelBase)aparentNodeModel;
            return (nodeModelBase.GetChildTreeNodeModels());
        }

        public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
        {
            // During test runs every node is forced to expanded before it is read, so the whole
            // tree is built.
            if (TestUnitPermission.IsTestUnitRunning())
            {
                this.StormEventTreeExpandedStateManager.SetExpanded(anodeModel.Identifier, true);
            }
            // The state is looked up by node Identifier, so it carries over to node objects
            // recreated by GetRootTreeNodeModels or GetChildTreeNodeModels.
            return (StormEventTreeExpandedStateManager.GetExpanded(anodeModel.Identifier));
        }

        /// <summary>
        /// Updates both the live node and the shared manager. Without the second write, the
        /// expanded state would be lost the next time the tree asks GetInitiallyExpanded.
        /// </summary>
        public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
        {
            IDFStormEventTreeNodeModelBase nodeModelBase = (IDFStormEventTreeNodeModelBase)anodeModel;
            nodeModelBase.Expanded = aboolexpanded;
            this.StormEventTreeExpandedStateManager.SetExpanded(anodeModel.Identifier, aboolexpanded);
        }
        #endregion

        #region ISynchronizableTreeEditorModel Members

        /// <summary>
        /// Returns false at the first failed check: the node is a root, ElementID is below 1, the
        /// element is missing from the data set or from its type's manager, either link GUID is
        /// empty, the library is not registered for Product, its source is unavailable, or the
        /// reference is not in it. True needs every one of these checks to pass.
        /// </summary>
        public bool IsSupportElementConnected(ISynchronizableTreeNodeModel node)
        {
            if (node is IDFStormEventRootTreeNodeModel)
            {
                return false;
            }

            if (node.ElementID < 1)
            {
                return false;
            }

            if (!DomainDataSet.Exists(node.ElementID))
            {
                return false;
            }

            // The support element type is looked up from the id before the manager is chosen, so
            // this works for any support element type and not only storm event groups.
            int supportElementTypeID = DomainDataSet.SupportElementTypeID(node.ElementID);
            ISupportElementManager ektManager = DomainDataSet.SupportElementManager(supportElementTypeID);

            if (ektManager.Exists(node.ElementID))
            {
                ISupportElement ekt = (ISupportElement)ektManager.Element(node.ElementID);

                bool boolLibraryIsSourceAvailable = false;
                bool boolConnectedObjectAvailable = false;

                if ((ekt.EngineeringLibraryGuid != System.Guid.Empty) && (ekt.EngineeringReferenceGuid != System.Guid.Empty))
                {
                    if (EngineeringLibraryService.Exists(ekt.EngineeringLibraryGuid, this.Product))
                    {
                        IEngineeringLibrary idfTableLibrary = EngineeringLibraryService.EngineeringLibrary(ekt.EngineeringLibraryGuid, this.Product);
                        boolLibraryIsSourceAvailable = idfTableLibrary.IsSourceAvailable();

                        if (boolLibraryIsSourceAvailable)
                        {
                            boolConnectedObjectAvailable = idfTableLibrary.Exists(ekt.EngineeringReferenceGuid);
                        }
                    }
                    return ((ekt.EngineeringLibraryGuid != System.Guid.Empty) && (ekt.EngineeringReferenceGuid != System.Guid.Empty)
                        && boolLibraryIsSourceAvailable && boolConnectedObjectAvailable);
                }
            }
            return false;
        }

        /// <summary>
        /// The node decides whether it can take part in synchronization.
        /// </summary>
        public bool IsSynchronizable(ISynchronizableTreeNodeModel node)
        {
            return (node.IsSynchronizable);
        }

        /// <summary>
        /// Creates a new library entry, optionally places it under folder, copies the element into
        /// it, and then copies the entry back into the element. The returned GUID pair is read from
        /// the element after that second copy.
        /// </summary>
        public System.Guid[] ExportToLibrary(ISynchronizableTreeNodeModel node, IEngineeringLibrary aengineeringlibrary,
                                         ITreeElement folder, string astringLibraryReferenceName)
        {
            IsSynchronizing = true;
            IEngineeringReference idft = null;

            try
            {
                int supportElementTypeID = DomainDataSet.SupportElementTypeID(node.ElementID);
                ISupportElementManager ektManager = DomainDataSet.SupportElementManager(supportElementTypeID);

                ISupportElement ekt = (ISupportElement)ektManager.Element(node.ElementID);

                // Add returns the id of the new library element, and Element(newIdftId) retrieves
                // it, first as a tree element to set its parent folder and then as an engineering
                // reference.
                int newIdftId = aengineeringlibrary.Add();
                if (folder != null)
                {
                    ((ITreeElement)aengineeringlibrary.Element(newIdftId)).ParentID = folder.Id;
                }
                idft = (IEngineeringReference)aengineeringlibrary.Element(newIdftId);

                idft.SynchronizeFrom(ekt);
                ekt.SynchronizeFrom(idft);
                

                return new Guid[] { ekt.EngineeringLibraryGuid, ekt.EngineeringReferenceGuid };
            }
            finally
            {
                // The flag is cleared even on failure. The library is committed and the tree
                // refreshed only if the new entry was actually retrieved. The refresh and event
                // use SelectedNodeModel, not the node argument.
                IsSynchronizing = false;
                if (idft != null)
                {
                    aengineeringlibrary.Commit();
                    OnTreeNodeChanged(GetNodeModelPath(SelectedNodeModel), TreeNodeChangedType.Replaced);
                    OnAfterSynchronization(SelectedNodeModel);
                }
            }
        }

        /// <summary>
        /// Copies the linked library reference into the support element. A ProjectWise library is
        /// refreshed first so the read uses its current contents.
        /// </summary>
        public void SynchronizeFromLibrary(ISynchronizableTreeNodeModel node)
        {
            IsSynchronizing = true;

            try
            {
                int supportElementTypeID = DomainDataSet.SupportElementTypeID(node.ElementID);
                ISupportElementManager ektManager = DomainDataSet.SupportElementManager(supportElementTypeID);

                ISupportElement ekt = (ISupportElement)ektManager.Element(node.ElementID);

                if (EngineeringLibraryService.Exists(ekt.EngineeringLibraryGuid, this.Product))
                {
                    IEngineeringLibrary idfTableLibrary =
                        EngineeringLibraryService.EngineeringLibrary(ekt.EngineeringLibraryGuid, this.Product);

                    // The source must be reachable before the library is read. Otherwise a warning
                    // naming the library Source is shown.
                    if ((idfTableLibrary != null) && idfTableLibrary.IsSourceAvailable())
                    {
                        try
                        {
                            if (idfTableLibrary.IsInProjectWise)
                            {
                                IProjectWiseEngineeringLibrary pwtEngLibrary = (IProjectWiseEngineeringLibrary)idfTableLibrary;
                                pwtEngLibrary.Refresh();
                            }
                            // A library that exists but no longer holds the reference only
                            // produces a warning, and the element is left unchanged.
                            if (idfTableLibrary.Exists(ekt.EngineeringReferenceGuid))
                            {
                                IEngineeringReference ekr = idfTableLibrary.GetEngineeringObject(ekt.EngineeringReferenceGuid);
                                ekt.SynchronizeFrom(ekr);
                            }
                            else
                            {
                                MessageHandler.ShowWarning(TextManager.Current["sourceElementNotAvailable"]);
                            }
                            return;
                        }
                        catch (ProjectWiseException pwX)
                        {
                            MessageHandler.ShowWarning(pwX.FriendlyMessage);
                            return;
                        }
                    }

                    MessageHandler.ShowWarning(TextManager.Current["sourceNotAvailable", idfTableLibrary.Source]);
                    return;
                }

                // Reached only when the library is not registered for Product. This case only
                // writes a trace line and shows no message.
                TraceLibrary.WriteLine(HmTraceLevel.Informational, this, "SynchronizeFromLibrary", "Synchronization Failed:  " + ekt.Label);
            }
            finally
            {
                // Runs after every path, including the early returns, so the selected node is
                // always redrawn.
                IsSynchronizing = false;
                OnTreeNodeChanged(GetNodeModelPath(SelectedNodeModel), TreeNodeChangedType.Replaced);
            }
        }

        /// <summary>
        /// Copies the support element into its linked library reference. This needs a reachable
        /// source that FileLibrary authorizes for writing, and a ProjectWise library is checked out
        /// first if it is not checked out already.
        /// </summary>
        public void SynchronizeToLibrary(ISynchronizableTreeNodeModel node)
        {
            try
            {
                IsSynchronizing = true;

                int supportElementTypeID = DomainDataSet.SupportElementTypeID(node.ElementID);
                ISupportElementManager ektManager = DomainDataSet.SupportElementManager(supportElementTypeID);

                ISupportElement ekt = (ISupportElement)ektManager.Element(node.ElementID);

                if (EngineeringLibraryService.Exists(ekt.EngineeringLibraryGuid, this.Product))
                {
                    IEngineeringLibrary idfTableLibrary =
                        EngineeringLibraryService.EngineeringLibrary(ekt.EngineeringLibraryGuid, this.Product);

                    if ((idfTableLibrary != null) &&
                        idfTableLibrary.IsSourceAvailable() &&
                        FileLibrary.IsAuthorizedForWrite(idfTableLibrary.Source))
                    {
                        try
                        {
                            if (idfTableLibrary.IsInProjectWise)
                            {
                                IProjectWiseEngineeringLibrary pwtEngLibrary = (IProjectWiseEngineeringLibrary)idfTableLibrary;
                                if (!pwtEngLibrary.IsCheckedOut())
                                {
                                    pwtEngLibrary.CheckOut();
                                }
                            }

                            if (idfTableLibrary.Exists(ekt.EngineeringReferenceGuid))
                            {
                                IEngineeringReference engineeringReference = idfTableLibrary.GetEngineeringObject(ekt.EngineeringReferenceGuid);
                                // Commits right after each reference is updated, so repeated calls
                                // for several elements each save their own change.
                                engineeringReference.SynchronizeFrom(ekt);
                                // We have to commit if we are synchronizing multiple elements into pwit IDN source
                                idfTableLibrary.Commit();
                            }
                            else
                            {
                                MessageHandler.ShowWarning(TextManager.Current["sourceElementNotAvailable"]);
                            }
                            // The library is disposed only on this success path. The catch and
                            // warning paths return without disposing it.
                            idfTableLibrary.Dispose();
                            return;
                        }
                        catch (ProjectWiseException pwX)
                        {
                            // MessageHandler may be null here, and in that case the ProjectWise
                            // error is dropped without any message.
                            if (MessageHandler != null)
                            {
                                MessageHandler.ShowWarning(pwX.FriendlyMessage);
                            }
                            return;
                        }
                    }

                    // With no message handler, the warning falls back to a message box owned by
                    // the application's main window and titled with the application label.
                    if (MessageHandler != null)
                    {
                        MessageHandler.ShowWarning(TextManager.Current["sourceNotAvailable", idfTableLibrary.Source]);
                        return;
                    }
                    
                    MessageBoxLibrary.ShowWarning
                    ( 
                     m_domainApplicationModel.UserInterface.OwnerWindow as IWin32Window ,
                    TextManager.Current["sourceNotAvailable", idfTableLibrary.Source],
                    m_domainApplicationModel.Description.Label
                    );
                    return;
                }

                TraceLibrary.WriteLine(HmTraceLevel.Informational, this, "SynchronizeToLibrary", "Synchronization failed:  " + ekt.Label);
            }
            finally
            {
                IsSynchronizing = false;

                // IgnoreRefresh lets a caller skip the redraw, for example while it runs several
                // synchronizations in a row.
                if (!IgnoreRefresh)
                {
                    OnTreeNodeChanged(GetNodeModelPath(SelectedNodeModel), TreeNodeChangedType.Replaced);
                }
            }
        }

        /// <summary>
        /// Links the support element to the given reference through ConnectTo. Nothing happens if
        /// the element no longer exists in its manager.
        /// </summary>
        public void ConnectToLibrary(ISynchronizableTreeNodeModel node, IEngineeringReference aengineeringreference)
        {
            try
            {
                IsSynchronizing = true;

                // The selection is saved first because replacing the node at the next notification
                // can change it. It is put back right after.
                ITreeNodeModel indexTreeNodeModel = SelectedNodeModel;
                int supportElementTypeID = DomainDataSet.SupportElementTypeID(node.ElementID);
                ISupportElementManager ektManager = DomainDataSet.SupportElementManager(supportElementTypeID);
                if (ektManager.Exists(node.ElementID))
                {
                    ISupportElement ekt = (ISupportElement)ektManager.Element(node.ElementID);

                    ekt.ConnectTo(aengineeringreference);
                    // This first notification passes only the selected node as a one-element path.
                    // The finally block later sends the full path.
                    OnTreeNodeChanged(new ITreeNodeModel[] { SelectedNodeModel }, TreeNodeChangedType.Replaced);
                    SelectedNodeModel = indexTreeNodeModel;
                }
            }
            finally
            {
                IsSynchronizing = false;

                if (!IgnoreRefresh)
                {
                    OnTreeNodeChanged(GetNodeModelPath(SelectedNodeModel), TreeNodeChangedType.Replaced);
                }
            }
        }
        #endregion

        #region Return Events and Import

        /// <summary>
        /// Adds a new storm event with the given return event value to the selected storm event group,
        /// placed before the first existing event with a larger return event value.
        /// </summary>
        /// <param name="returnEvent">The return event (accumulated in years).</param>
        public Guid AddReturnEvent(double returnEvent)
        {
            // The first thing we need to do is generate a NewStormId GUI for this new item.
            Guid newStormId = Guid.NewGuid();

            // With no selection nothing is added, but a fresh GUID is still returned.
            if (this.SelectedNodeModel != null)
            {
                IDFStormEventTreeNodeModelBase idfStormEventTreeNodeModel = (IDFStormEventTreeNodeModelBase)SelectedNodeModel;

                // Return events live in the StormEventsCollection field of the selected group
                // element. The list manager read from it is edited in place and written back at
                // the end.
                ISupportElementManager ekTypeManager = this.DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);

                IEditField collectionField = ekTypeManager.SupportElementField("StormEventsCollection") as IEditField;

                ICollectionFieldListManager collectionFieldListMgr = collectionField.GetValue(idfStormEventTreeNodeModel.ElementID) as ICollectionFieldListManager;

                IEditField vStormId = (IEditField)collectionFieldListMgr.Field("StormEventsCollection_StormIdentifier");

                // We need to find whichever storm event(s) should come after this event.
                IUnitizedField vReturnEv = collectionFieldListMgr.Field("StormEventsCollection_ReturnEvent") as IUnitizedField;
                // Switching the working unit to years makes GetDoubleValue return years, so
                // returnEvent, which is also in years, can be compared directly.
                vReturnEv.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;

                // If we don't find anything else, we're inserting at the end of the list...
                int targetIndex = -1;

                // Finds the first existing event strictly greater than the new one. For existing
                // values 2, 10 and 100, adding 10 stops at index 2 (the 100) and gives 2, 10, 10,
                // 100, so equal values go after the existing ones. Adding 500 finds nothing and is
                // appended.
                for (int i = 0; i < collectionFieldListMgr.Count; i++)
                {
                    double existingReturnEv = vReturnEv.GetDoubleValue(i);

                    if (returnEvent < existingReturnEv)
                    {
                        targetIndex = i;
                        break;
                    }
                }

                // Add appends a row, while Insert(targetIndex) pushes the rows from targetIndex
                // downward. Either way, newIndex is the row whose fields are filled in below.
                int newIndex = -1;
                if (targetIndex == -1)
                {
                    // If we need to insert at the end, we just do an add...
                    newIndex = collectionFieldListMgr.Add();
                }
                else
                {
                    // Otherwise we need to shift everything down...
                    newIndex = collectionFieldListMgr.Insert(targetIndex);
                }

                ((IEditField)vReturnEv).SetValue(newIndex, returnEvent);

                // The storm event type follows the group kind. Depth groups also get a 24-hour
                // depth type as a starting value, Intensity groups only get their type, and every
                // other kind gets None.
                IEditField vStormEventType = (IEditField)collectionFieldListMgr.Field("StormEventType");

                switch ((IDFStormEventTreeNodeType)(idfStormEventTreeNodeModel.Type))
                {
                    case IDFStormEventTreeNodeType.Depth:
                        vStormEventType.SetValue(newIndex, (int)Syrofen.Domain.LibraryObjects.StormEventType.DepthStormEvent);
                        IEditField vDepthType = (IEditField)collectionFieldListMgr.Field("StormEventDepthType");
                        vDepthType.SetValue(newIndex, (int)StormDepthType.rs_24h);
                        break;
                    case IDFStormEventTreeNodeType.Intensity:
                        vStormEventType.SetValue(newIndex, (int)Syrofen.Domain.LibraryObjects.StormEventType.IntensityStormEvent);
                        break;
                    default:
                        vStormEventType.SetValue(newIndex, (int)Syrofen.Domain.LibraryObjects.StormEventType.None);
                        break;
                }

                //Make sure we set the StormIdentifier to a unique GUID
                vStormId.SetValue(newIndex, newStormId.ToString());

                //Don't forget to mark this as dirty so that our changes are saved.
                this.SetIsDirty(true);
                // Writing the manager back to the element's collection field is what stores the
                // new row. Setting its values alone is not enough.
                collectionField.SetValue(idfStormEventTreeNodeModel.ElementID, collectionFieldListMgr);

            }

            return newStormId;
        }

        /// <summary>
        /// Imports a library reference as a storm event group. The group kind is read from the
        /// reference's StormEventGroupType field.
        /// </summary>
        public void ImportFromLibrary(IEngineeringReference aengineeringreference)
        {
        	IsSynchronizing = true;

        	ITreeNodeModel indexTreeNodeModel = null;

        	try
        	{
            	IField vStormGroupType = aengineeringreference.EngineeringReferenceField("StormEventGroupType");

            	int stormGroupType = (int)vStormGroupType.GetValue(aengineeringreference.Id);

            	// Short-circuit evaluation: AddElement is called only when AddOnImport is true,
            	// and it adds a new group under the root for that kind. If the add returns false,
            	// nothing is imported. With AddOnImport false, the import overwrites an existing
            	// group.
            	if (!AddOnImport || AddElement(GetRootTreeNodeModel(stormGroupType), stormGroupType))
        		{
            		IDFStormEventTreeNodeModelBase idfStormEventTreeNodeModel = (IDFStormEventTreeNodeModelBase)SelectedNodeModel;

            		// The target is the last child of the selected root, or the last child of the
            		// selected node's parent, which assumes a newly added group comes last. With
            		// no children, the selected node itself is the target.
            		if (idfStormEventTreeNodeModel.Parent == null)
            		{
                		ITreeNodeModel[] children =
                    		GetChildTreeNodeModels(idfStormEventTreeNodeModel);


                		if (children != null && children.Length > 0)
                		{
                    		idfStormEventTreeNodeModel = (IDFStormEventTreeNodeModelBase)children[children.Length - 1];
                		}
            		}
            		else
            		{
                		ITreeNodeModel[] children =
                    		GetChildTreeNodeModels(idfStormEventTreeNodeModel.Parent);

                		if (children != null && children.Length > 0)
                		{
                    		idfStormEventTreeNodeModel = (IDFStormEventTreeNodeModelBase)children[children.Length - 1];
                		}
            		}

            		indexTreeNodeModel = idfStormEventTreeNodeModel;

            		// The group is always fetched through the storm event group manager, whatever
            		// kind the reference has.
            		ISupportElement idfTableSupportElement =
                		(ISupportElement)StormEventGroupManager.Element(idfStormEventTreeNodeModel.ElementID);

            		idfTableSupportElement.SynchronizeFrom(aengineeringreference);

            		// The steps run in order: copy the reference into the element, let the node
            		// update itself for that element id, notify subscribers, then set the node
            		// label to the reference's Label.
            		idfStormEventTreeNodeModel.PostSynchronization(idfTableSupportElement.Id);

            		OnAfterSynchronization(idfStormEventTreeNodeModel);
            		IField vLabel = aengineeringreference.EngineeringReferenceField("Label");
            		idfStormEventTreeNodeModel.Label = (string)vLabel.GetValue(aengineeringreference.Id);
        		}
        	}
        	finally
        	{
            	IsSynchronizing = false;

            	// The chosen node is selected again only if a target was found. An import that
            	// failed before that point leaves the selection as it was.
            	if (indexTreeNodeModel != null)
            	{
                	SelectedNodeModel = indexTreeNodeModel;
            	}
        	}
        }
        #endregion

        #region IEngineeringTreeEditorModel Members ************************************************

        public bool AddDefaultData
        {
            get { return m_boolAddDefaultData; }
            set { m_boolAddDefaultData = value; }
        }
        #endregion

        #region ITreeEditorModel Members ***********************************************************

        /// <summary>
        /// Becomes true through SetIsDirty after AddElementBasic or AddReturnEvent.
        /// </summary>
        public override bool IsDirty
        {
            get { return m_boolIsDirty; }
        }
        #endregion

        #region IEditLabeled Members ***************************************************************

        public override string Label
        {
            get { return null; }
        }
        #endregion

        #region ITreeEditorModel Members ***********************************************************

        public override bool SupportsCheckBoxes
        {
            get { return false; }
        }

        public override bool SupportsDragDrop
        {
            get { return false; }
        }
        #endregion

        #region IEngineeringTreeEditorModel Members ************************************************

        /// <summary>
        /// Set to true by the export, import, connect and synchronize methods, and set back to
        /// false in their finally blocks.
        /// </summary>
        public bool IsSynchronizing
        {
            get { return m_boolIsSynchronizing; }
            set { m_boolIsSynchronizing = value; }
        }

        /// <summary>
        /// The application's product value, cast to HmiProductBeta. It is used to look up
        /// engineering libraries through EngineeringLibraryService.
        /// </summary>
        public HmiProductBeta Product
        {
            get { return (HmiProductBeta)m_domainApplicationModel.Description.HmiProduct; }
        }

        /// <summary>
        /// Any read of this property throws NotSupportedException.
        /// </summary>
        public IListViewEditorModel SynchronizationDetails
        {
            get { throw new System.NotSupportedException("This property is not supported in this location."); }
        }

        #endregion

        #region Event *****************************************************************************

        /// <summary>
        /// Raised after export and import with the node just synchronized, passed as the selected
        /// node with null as the other argument.
        /// </summary>
        public event TreeNodeSelectionChangedEventHandler AfterSynchronization;
        #endregion

        #region Public Properties******************************************************************
        public TreeExpandedStateManager StormEventTreeExpandedStateManager
        {
            get
            {
                return m_stormEventTreeExpandedStateManager;
            }
        }
        #endregion

        #region Protected Member Functions *********************************************************

        /// <summary>
        /// Groups the element add, the setting of its type and any default units into one composite
        /// undoable action, so a single undo reverses all of them. The add must run first because
        /// the other actions need its ElementId.
        /// </summary>
        protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel,
                                                          int atype)
        {
            IProject currentProject = this.m_domainApplicationModel.ProjectManager.CurrentProject;

            CompositeUndoableAction compositeAction =
                currentProject.UndoManager.NewCompositeUndoableAction(TextManager.Current["AddStormEventGroup"]);

            IDFStormEventTreeNodeType nodeType = (IDFStormEventTreeNodeType)atype;

            ISupportElementManager ekTypeManager =
                DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);

            IEditField elementType = (IEditField)ekTypeManager.SupportElementField("StormEventGroupType");

            UndoableDomainElementAddAction domainElementAdd = new UndoableDomainElementAddAction(
                105,
                ekTypeManager,
                this.m_domainApplicationModel.SupportElementEventChannel,
                currentProject as IDomainProject);

            domainElementAdd.DoAction(compositeAction);

            UndoableSupportFieldModifiedAction elementTypeModified =
                new UndoableSupportFieldModifiedAction(
                105,
                domainElementAdd.ElementId, elementType, (int)nodeType, this.DomainDataSet);

            elementTypeModified.DoAction(compositeAction);

            AddDefaults(nodeType, domainElementAdd.ElementId, Syrofen.Domain.LibraryObjects.StormEventType.None, compositeAction);

            SetIsDirty(true);

            // The composite is registered with the undo manager only after all of its parts have
            // run.
            currentProject.UndoManager.AddAction(compositeAction);

            // The new group node is created already expanded, and its state is also stored in the
            // shared manager so the tree shows it open.
            IDFStormEventGroupTreeNodeModel newNode = new IDFStormEventGroupTreeNodeModel(
                nodeType, domainElementAdd.ElementId,
                DomainDataSet, NumericPresentationManager, (IDFStormEventTreeNodeModelBase)aparentNodeModel,
                this.m_domainApplicationModel.ProjectManager.CurrentProject);

            newNode.Expanded = true;
            StormEventTreeExpandedStateManager.SetExpanded(newNode.Identifier, true);

            return newNode;
        }

        protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
        {
            return;
        }

        /// <summary>
        /// Returns only the node itself as its parent path.
        /// </summary>
        protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
        {
            return new ITreeNodeModel[] { anodeModel };
        }

        /// <summary>
        /// The node removes its own element and reports whether the removal worked.
        /// </summary>
        protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
        {
            return (((IDFStormEventTreeNodeModelBase)anodeModel).RemoveElement());

        }

        /// <summary>
        /// Does nothing, because this tree has no check boxes.
        /// </summary>
        protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
        {
        }

        /// <summary>
        /// Any label is accepted and stored on the node, since ValidateLabel always returns true.
        /// </summary>
        protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
        {
            ((IDFStormEventTreeNodeModelBase)anodeModel).Label = alabel;
            return (true);
        }

        protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
        {
            return (true);
        }
        
        /// <summary>
        /// Compares the active product filter string with HmiProductBeta enum names. Depth and
        /// Intensity are hidden under one filter value, RainFile is hidden under that value and one
        /// other, and every other kind is always shown. Subclasses can override this to narrow the
        /// set further.
        /// </summary>
        protected virtual bool IsStormGroupTypeSupported(IDFStormEventTreeNodeType idfStormEventTreeNodeType)
        {
            string productFilter = this.DomainDataSet.DomainDataSetType().ActiveProductFilter;
            switch (idfStormEventTreeNodeType)
            {
                case IDFStormEventTreeNodeType.Depth:
                case IDFStormEventTreeNodeType.Intensity:
                    return productFilter != HmiProductBeta.H2OMap_CS.ToString();

                case IDFStormEventTreeNodeType.RainFile:
                    return productFilter != HmiProductBeta.H2OMap_CS.ToString() 
                        && productFilter != HmiProductBeta.H2OMap_SWMM.ToString();

                default:
                    return true;
            }
        }

        #endregion

        #region Private Member Functions ***********************************************************

        private void SetIsDirty(bool dirty)
        {
            m_boolIsDirty = dirty;
        }

        /// <summary>
        /// Checking for null avoids raising the event when nothing is subscribed.
        /// </summary>
        private void OnAfterSynchronization(ITreeNodeModel node)
        {
            if (AfterSynchronization != null)
            {
                AfterSynchronization(this, new TreeNodeSelectionChangedEventArgs(node, null));
            }
        }

        /// <summary>
        /// Applies default units to a newly added storm event group where its type needs them.
        /// </summary>
        /// <param name="stormEventType">Needed when adding storm events, not when adding groups.</param>
        protected virtual void AddDefaults(IDFStormEventTreeNodeType nodeType, int id, Syrofen.Domain.LibraryObjects.StormEventType stormEventType,
                                           CompositeUndoableAction compositeAction)
        {
            // Only TableEquation, IdfCurveEquation and IdfLogPolynomial groups get default units
            // from StormEventLibrary, recorded inside the same composite undo action. Every other
            // kind gets nothing here.
            switch (nodeType)
            {
                case IDFStormEventTreeNodeType.TableEquation:
                case IDFStormEventTreeNodeType.IdfCurveEquation:
                case IDFStormEventTreeNodeType.IdfLogPolynomial:
                    StormEventLibrary.SetDefaultUnits(id, StormEventGroupManager, compositeAction);
                    break;
            }
        }

        /// <summary>
        /// These menu handlers come from CommandItemForAdd. Each one adds a group of its own kind
        /// under the root of that kind.
        /// </summary>
        private void AddTimeDepth()
        {
            AddChildNode((int)IDFStormEventTreeNodeType.Depth);
        }

        private void AddHydro35()
        {
            AddChildNode((int)IDFStormEventTreeNodeType.Hydro35);
        }

        private void AddIDFCurveEquation()
        {
            AddChildNode((int)IDFStormEventTreeNodeType.IdfCurveEquation);
        }

        private void AddIDFLogPolynomial()
        {
            AddChildNode((int)IDFStormEventTreeNodeType.IdfLogPolynomial);
        }

        private void AddIDFTable()
        {
            AddChildNode((int)IDFStormEventTreeNodeType.IdfTable);
        }

        private void AddTimeIntensity()
        {
            AddChildNode((int)IDFStormEventTreeNodeType.Intensity);
        }

        private void AddTableEquation()
        {
            AddChildNode((int)IDFStormEventTreeNodeType.TableEquation);
        }

        private void AddRainFile()
        {
            AddChildNode((int)IDFStormEventTreeNodeType.RainFile);
        }

        protected void AddUKStandard()
        {
            AddChildNode((int)IDFStormEventTreeNodeType.UKStandard);
        }

        protected void AddAustralianRainfall()
        {
            AddChildNode((int)IDFStormEventTreeNodeType.AustralianRainfall);
        }

        protected void AddFloodEstimationUK()
        {
            AddChildNode((int)IDFStormEventTreeNodeType.FloodEstimationUK);
        }



        /// <summary>
        /// Looks up a freshly built root for the kind and passes it to the base AddElement, which
        /// in turn reaches AddElementBasic. If the kind is filtered out, the root passed is null.
        /// </summary>
        protected void AddChildNode(int type)
        {
            AddElement(GetRootTreeNodeModel(type), type);
        }

        #endregion

        #region Protected Properties ****************************************************************

        protected IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        #endregion

        #region Private Properties ******************************************************************

        private NumericPresentationManager NumericPresentationManager
        {
            get { return m_npm; }
        }

        /// <summary>
        /// Fetched from the data set on every access and never cached.
        /// </summary>
        private ISupportElementManager StormEventGroupManager
        {
            get { return DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup); }
        }

        private Syrofen.Support.User.IMessageHandler MessageHandler
        {
            get { return m_messageHandler; }
        }

        protected IDomainApplicationModel DomainApplicationModel
        {
            get { return m_domainApplicationModel; }
        }

        /// <summary>
        /// When true, this suppresses the final tree refresh in SynchronizeToLibrary and
        /// ConnectToLibrary.
        /// </summary>
        private bool IgnoreRefresh
        {
            get { return m_boolIgnoreRefresh; }
            set { m_boolIgnoreRefresh = value; }
        }

        private bool AddOnImport
        {
            get { return m_boolAddOnImport; }
            set { m_boolAddOnImport = value; }
        }

        #endregion

        #region Private Fields **********************************************************************

        private Syrofen.Domain.IDomainDataSet m_domainDataSet;
        private Syrofen.Support.User.IMessageHandler m_messageHandler;
        private Syrofen.Framework.Manager.NumericPresentationManager m_npm;
        /// <summary>
        /// Defaults: the model starts clean and not synchronizing, imports add a new group first,
        /// and refreshes are not suppressed.
        /// </summary>
        private bool m_boolIsDirty = false;
        private bool m_boolIsSynchronizing = false;
        private IDomainApplicationModel m_domainApplicationModel;
        private bool m_boolAddOnImport = true;
        private bool m_boolAddDefaultData = false;
        private bool m_boolIgnoreRefresh = false;
        private Syrofen.Framework.Adapting.TreeExpandedStateManager m_stormEventTreeExpandedStateManager;
        #endregion
    }
}
