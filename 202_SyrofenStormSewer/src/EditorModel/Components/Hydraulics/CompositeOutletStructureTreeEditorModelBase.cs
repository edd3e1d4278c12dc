/*
 * Presents composite outlet structures and the outlet structures inside them as a two-level tree,
 * and hands nearly every per-node question (children, labels, permissions, commit) to the node
 * itself by casting it to IStructureTreeNodeModel. A positive root id makes the tree filtered,
 * which blocks adding under a parent, renaming, removing and duplicating. The add command has one
 * entry per outlet structure type, and each entry calls AddElement with the selected node and that
 * type's integer. Renaming a top-level node goes through an undoable change to the manager's
 * "Label" field, while a child is renamed directly. Both kinds of rename mark the project dirty.
 */
using System;



using Syrofen.Domain;

using Syrofen.Domain.StormSewer;

using Syrofen.Framework.Adapting;

using Syrofen.Framework.Application;

using Syrofen.Framework.Support;

using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Components.Hydraulics

{

    public abstract class CompositeOutletStructureTreeEditorModelBase : TreeEditorModelBase

    {

        /// <summary>
        /// Manager whose "Label" modeling field is the target of undoable renames of top-level
        /// nodes in SetLabelBasic.
        /// </summary>
        Syrofen.Domain.ISupportElementManager m_managerCompositeOutletStructure;

        IDomainProject m_domainProject;

        IDomainApplicationModel m_applicationModel;



        /// <summary>
        /// The pond-maker flag and handler are only stored here; derived classes read them through
        /// IsPondMaker and PondMakerHandler.
        /// </summary>
        bool m_boolIsPondMaker;

        IPondMakerHandler m_pondMakerHandler;

        /// <summary>
        /// Duplication state kept for derived classes through IsDuplicating and DuplicatedElement;
        /// nothing in this class reads it.
        /// </summary>
        bool m_boolIsDuplicating = false;

        ITreeNodeModel m_nodeDuplicatedElement;

        /// <summary>
        /// Stays 0 unless the id constructor sets it; a value above 0 makes IsFiltered true.
        /// </summary>
        int m_intRootID;



        SupportElementEventChannel m_eventChannel;



        public abstract bool HasElements();



        /// <summary>
        /// The chained constructor runs first, so InitializeEvents and anything else it calls still
        /// see RootID as 0.
        /// </summary>
        public CompositeOutletStructureTreeEditorModelBase(int id, Syrofen.Support.User.IMessageHandler messages, IDomainApplicationModel aapplicationModel, IDomainProject project, Syrofen.Domain.ISupportElementManager compositeOutletStructureManager, SupportElementEventChannel eventChannel, bool isPondmaker, IPondMakerHandler pondMakerHandler)

            : this(messages, aapplicationModel, project, compositeOutletStructureManager, eventChannel, isPondmaker, pondMakerHandler)

        {

            m_intRootID = id;

        }





        public CompositeOutletStructureTreeEditorModelBase(Syrofen.Support.User.IMessageHandler messages, IDomainApplicationModel aapplicationModel, IDomainProject project, Syrofen.Domain.ISupportElementManager compositeOutletStructureManager, SupportElementEventChannel eventChannel, bool isPondMaker, IPondMakerHandler pondMakerHandler)

            : base(messages)

        {

            m_boolIsPondMaker = isPondMaker;



            m_pondMakerHandler = pondMakerHandler;



            m_applicationModel = aapplicationModel;

            m_domainProject = project;

            m_managerCompositeOutletStructure = compositeOutletStructureManager;



            m_eventChannel = eventChannel;



            // InitializeEvents is empty here and is paired with DisposeEvents in Dispose.
            InitializeEvents();

        }



        public override void Dispose()

        {

            DisposeEvents();



            base.Dispose();

        }



        /// <summary>
        /// Only root nodes are flagged, and children keep their own Expanded value. The view learns
        /// of the change through a single notification for the whole tree.
        /// </summary>
        public void ExpandAll()

        {

            foreach (ITreeNodeModel nodeModelRoot in GetRootTreeNodeModels())

            {

                ((IStructureTreeNodeModel)nodeModelRoot).Expanded = true;

            }



            // An empty path combined with TreeNodeChangedType.All asks listeners to refresh the
            // whole tree, not one branch.
            OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.All);

        }



        /// <summary>
        /// Project must be a ProjectBase, or the cast throws InvalidCastException.
        /// </summary>
        public void MakeDirty()

        {

            ((ProjectBase)Project).MakeDirty();

        }



        public void CollapseAll()

        {

            foreach (ITreeNodeModel nodeModelRoot in GetRootTreeNodeModels())

            {

                ((IStructureTreeNodeModel)nodeModelRoot).Expanded = false;

            }



            OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.All);

        }





        public void RefreshLabel()

        {

            // Sends the full path of the selected node so that the view can find the row whose
            // label changed.
            OnTreeNodeChanged(GetNodeModelPath(SelectedNodeModel), TreeNodeChangedType.LabelChanged);

        }



        /// <summary>
        /// The null check comes before the filter check, so adding a new top-level node is allowed
        /// even in a filtered tree.
        /// </summary>
        public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)

        {

            if (aparentNodeModelOrNull == null)

                return true;



            if (IsFiltered)

                return false;





            return ((IStructureTreeNodeModel)aparentNodeModelOrNull).AllowNew();

        }



        /// <summary>
        /// The node must be a StructureTreeNodeModelBase, because the cast below needs that type to
        /// call DuplicateElement.
        /// </summary>
        public void DuplicateElement(Syrofen.Framework.Adapting.ITreeNodeModel anodeModel)

        {

            if (IsFiltered)

                return;



            if (anodeModel == null)

                return;



            ITreeNodeModel newElementNode = ((StructureTreeNodeModelBase)anodeModel).DuplicateElement();



            ITreeNodeModel[] parentPath = null;







            // A duplicated composite becomes a new root and is its own parent path. A duplicated
            // child is reported under its parent.
            if (newElementNode is CompositeStructureRootNodeModelBase)

            {

                AddRootNode(newElementNode);

                parentPath = new ITreeNodeModel[] { newElementNode };

            }

            else

            {



                parentPath = new ITreeNodeModel[] { ((IStructureTreeNodeModel)newElementNode).Parent };



            }





            OnTreeNodeAdded(parentPath, newElementNode);

            // After the add notification, the label of the new node is refreshed along its full
            // path.
            OnTreeNodeChanged(GetNodeModelPath(newElementNode), TreeNodeChangedType.LabelChanged);



        }



        /// <summary>
        /// The parent argument is not used. Each handler reads SelectedNodeModel when the command
        /// runs, not when the menu is built.
        /// </summary>
        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)

        {

            ICompositeCommandItem resultItem = new CompositeCommandItem(Syrofen.Support.Support.TextManager.Current["add"]);



            resultItem.CommandItems.Add(new CommandItem(Syrofen.Support.Support.TextManager.Current["outletstructuretype_orificetype"], new SimpleCommand(new CommandDelegate(HandleAddOrifice))));



            resultItem.CommandItems.Add(new CommandItem(Syrofen.Support.Support.TextManager.Current["outletstructuretype_risertype"], new SimpleCommand(new CommandDelegate(HandleAddRiser))));



            resultItem.CommandItems.Add(new CommandItem(Syrofen.Support.Support.TextManager.Current["outletstructuretype_culverttype"], new SimpleCommand(new CommandDelegate(HandleAddCulvert))));

                       

            resultItem.CommandItems.Add(new CommandItem(Syrofen.Support.Support.TextManager.Current["outletstructuretype_weirtype"], new SimpleCommand(new CommandDelegate(HandleAddWeir))));





            resultItem.CommandItems.Add(new CommandItem(Syrofen.Support.Support.TextManager.Current["outletstructuretype_ratingtabletype"], new SimpleCommand(new CommandDelegate(HandleAddRatingTable))));



            resultItem.CommandItems.Add(new CommandItem(Syrofen.Support.Support.TextManager.Current["outletstructuretype_vortexvalvetype"], new SimpleCommand(new CommandDelegate(HandleAddVortextValve))));







            return resultItem;

        }





        /// <summary>
        /// In-place editing is off for every node; only label edits are possible.
        /// </summary>
        public override bool AllowEdit(ITreeNodeModel anodeModel)

        {

            return false;

        }



        public override bool AllowLabelEdit(ITreeNodeModel anodeModel)

        {

            if (IsFiltered)

                return false;



            if (anodeModel == null)

                return false;



            return ((IStructureTreeNodeModel)anodeModel).AllowLabelEdit();

        }



        public override bool AllowRemove(ITreeNodeModel anodeModel)

        {

            if (IsFiltered)

                return false;



            if (anodeModel == null)

                return false;



            return ((IStructureTreeNodeModel)anodeModel).AllowRemove();

        }



        public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)

        {

            return false;

        }





        /// <summary>
        /// Commits only the given node. The return value is 0 in every case.
        /// </summary>
        public int Commit(ITreeNodeModel selectedNode)

        {

            if (selectedNode == null)

                return 0;



            ((IStructureTreeNodeModel)selectedNode).Commit();



            return 0;

        }



        /// <summary>
        /// Each root commits its children and then writes its own list, so this commits the whole
        /// tree.
        /// </summary>
        public override int Commit()

        {

            foreach (ITreeNodeModel nodeModelRoot in GetRootTreeNodeModels())

            {

                ((IStructureTreeNodeModel)nodeModelRoot).Commit();

            }



            return 0;

        }



        /// <summary>
        /// Only sets the flag and sends no change notification, unlike ExpandAll and CollapseAll.
        /// </summary>
        public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)

        {

            ((IStructureTreeNodeModel)anodeModel).Expanded = aboolexpanded;

        }



        public override bool GetChecked(ITreeNodeModel anodeModel)

        {

            return false;

        }



        public override bool GetHasChildren(ITreeNodeModel anodeModel)

        {

            if (anodeModel == null)

                return false;



            return ((IStructureTreeNodeModel)anodeModel).HasChildren();

        }



        public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)

        {

            if (aparentNodeModel == null)

                return new ITreeNodeModel[0];



            return ((IStructureTreeNodeModel)aparentNodeModel).GetChildTreeNodeModels();

        }



        public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)

        {

            return ((IStructureTreeNodeModel)anodeModel).Expanded;

        }



        /// <summary>
        /// Composite nodes always use image 0. Other nodes map by type: Orifice 1, Riser 2,
        /// RatingTable 3, Culvert 4, Weir 5, VortexValve 6. For example, a culvert node returns 4,
        /// and an unlisted type falls back to 0.
        /// </summary>
        public override int GetIndexOfImage(ITreeNodeModel anodeModel)

        {

            if (anodeModel is ICompositeOutletStructureTreeNodeModel)

                return 0;

            



            // The node's integer Type is cast to OutletStructureType for the switch.
            switch((OutletStructureType)anodeModel.Type)

            {

                case OutletStructureType.Orifice:

                    {

                        return 1;

                    }

                case OutletStructureType.Culvert:

                    {

                        return 4;

                    }

                case OutletStructureType.Weir:

                    {

                        return 5;

                    }

                case OutletStructureType.Riser:

                    {

                        return 2;

                    }

                case OutletStructureType.RatingTable:

                    {

                        return 3;

                    }

                case OutletStructureType.VortexValve:

                    {

                        return 6;

                    }

                default:

                    {

                        return 0;

                    }





            }

            





        }



        public override string GetLabel(ITreeNodeModel anodeModel)

        {

            if (anodeModel == null)

                return string.Empty;



            return Convert.ToString(((IStructureTreeNodeModel)anodeModel).Label);

        }



        /// <summary>
        /// A null node gives an empty path; any other node builds its own path.
        /// </summary>
        public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)

        {

            if (anodeModel == null)

                return new ITreeNodeModel[0];



            return ((IStructureTreeNodeModel)anodeModel).GetNodeModelPathBasic();

        }





        /// <summary>
        /// Dirty state is the project's, so MakeDirty and SetLabelBasic are what change it.
        /// </summary>
        public override bool IsDirty

        {

            get { return Project.IsDirty; }

        }



        public override string Label

        {

            get { return null; }

        }



        public override bool SupportsCheckBoxes

        {

            get { return false; }

        }



        public override bool SupportsDragDrop

        {

            get { return false; }

        }





        protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)

        {

        }





        /// <summary>
        /// Assumes the tree is at most two levels deep. A root gives [node], and a child gives
        /// [parent, node].
        /// </summary>
        protected override Syrofen.Framework.Adapting.ITreeNodeModel[] GetParentNodeModelPath(Syrofen.Framework.Adapting.ITreeNodeModel anodeModel)

        {

            if (anodeModel == null)

                return new Syrofen.Framework.Adapting.ITreeNodeModel[0];





            IStructureTreeNodeModel currentElement = (IStructureTreeNodeModel)anodeModel;



            if (currentElement.Parent == null)

            {

                return new ITreeNodeModel[] { currentElement };

            }

            else

            {

                return new ITreeNodeModel[] { currentElement.Parent, currentElement };

            }





        }



        protected override void SetCheckedBasic(Syrofen.Framework.Adapting.ITreeNodeModel anodeModel, bool aboolchecked)

        {

        }



        /// <summary>
        /// ValidateLabel always returns true, so IsValidOutletID is the only check that can reject
        /// a new label.
        /// </summary>
        protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)

        {

            if (anodeModel == null)

                return false;



            bool res = ((IStructureTreeNodeModel)anodeModel).IsValidOutletID(alabel);

            if (res)

            {

                IStructureTreeNodeModel parentNode = ((IStructureTreeNodeModel)anodeModel);



                // A node without a parent is a composite root. Its label is stored in the
                // manager's field through an undoable action, and its Identifier must be an int. A
                // child's label is set on the node directly and gets no undo entry here.
                if (parentNode.Parent == null)

                {

                    UndoableSupportFieldModifiedAction action = new UndoableSupportFieldModifiedAction(2, (int)parentNode.Identifier, (IEditField)CompositeOutletStructureManager.ModelingElementField("Label"), alabel, Project.DomainDataSet);

                    action.DoAction(Project.UndoManager);

                }

                else

                {

                    ((IStructureTreeNodeModel)anodeModel).Label = alabel;

                }

                ((ProjectBase)Project).MakeDirty();



                return true;

            }

            else

            {

                return false;

            }

        }



        /// <summary>
        /// Always accepts; SetLabelBasic does the real validation.
        /// </summary>
        protected override bool ValidateLabel(Syrofen.Framework.Adapting.ITreeNodeModel anodeModel, string alabel, ref string aerror)

        {

            return true;

        }







        /// <summary>
        /// Empty hook. DuplicateElement calls it before notifying, so a derived class can put a
        /// duplicated composite into its root list.
        /// </summary>
        protected virtual void AddRootNode(ITreeNodeModel node)

        {



        }





        protected IDomainProject Project

        {

            get { return m_domainProject; }

        }



        protected Syrofen.Domain.ISupportElementManager CompositeOutletStructureManager

        {

            get { return m_managerCompositeOutletStructure; }

        }



        protected IDomainApplicationModel ApplicationModel

        {

            get { return m_applicationModel; }

        }



        protected bool IsDuplicating

        {

            get { return m_boolIsDuplicating; }

            set { m_boolIsDuplicating = value; }

        }



        protected Syrofen.Framework.Adapting.ITreeNodeModel DuplicatedElement

        {

            get { return m_nodeDuplicatedElement; }

            set { m_nodeDuplicatedElement = value; }

        }



        protected int RootID

        {

            get { return m_intRootID; }

        }



        protected bool IsFiltered

        {

            // A root id of 0 or below means the tree is unfiltered.
            get { return RootID > 0; }

        }



        protected SupportElementEventChannel SupportElementEventChannel

        {

            get { return m_eventChannel; }

        }

		

		 protected bool IsPondMaker

        {

            get { return m_boolIsPondMaker; }

        }



        protected IPondMakerHandler PondMakerHandler

        {

            get { return m_pondMakerHandler; }

        }





        private void InitializeEvents()

        {

        }



        private void DisposeEvents()

        {

        }



        /// <summary>
        /// Each add handler passes the selected node and the integer of one OutletStructureType to
        /// AddElement.
        /// </summary>
        void HandleAddOrifice()

        {

            AddElement(SelectedNodeModel, (int)OutletStructureType.Orifice);

        }



        void HandleAddRiser()

        {

            AddElement(SelectedNodeModel, (int)OutletStructureType.Riser);

        }



        void HandleAddCulvert()

        {

            AddElement(SelectedNodeModel , (int)OutletStructureType.Culvert);

        }



        void HandleAddWeir()

        {

            AddElement(SelectedNodeModel , (int)OutletStructureType.Weir);

        }





        void HandleAddRatingTable()

        {

            AddElement(SelectedNodeModel, (int)OutletStructureType.RatingTable);

        }

        void HandleAddVortextValve()

        {

            AddElement(SelectedNodeModel, (int)OutletStructureType.VortexValve);

        }
    }
}
