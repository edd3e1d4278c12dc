using System;
using System.Collections;
using System.Drawing;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Tree model over a workspace property-grid customization. Categories are the roots, and
    /// fields and visibility rules sit under them. Check state maps to each node's On flag, and
    /// drag and drop is turned off.
    /// </summary>
    public class WorkspaceCustomizationTreeEditorModel : TreeEditorModelBase
    {
        #region Fields

        IWorkspacePropertyGridCustomization m_customization = null;

        /// <summary>
        /// Field used when a non-rule node is added under a parent.
        /// </summary>
        IField m_field = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="WorkspaceCustomizationTreeEditorModel" />
        /// class.
        /// </summary>
        /// <remarks>
        /// This constructor sets the ITreeNodeModelFactory to null because none
        /// of the tree nodes are created from IServiceData objects.
        /// </remarks>
        public WorkspaceCustomizationTreeEditorModel(IWorkspacePropertyGridCustomization customization) 
            : base(null) 
        {
            // A null customization is accepted here, but most members then throw
            // NullReferenceException when they reach CategoryManager.
            m_customization = customization;
        }

        #endregion
        #region SpecifiedTreeModelBase : TreeModelBase

        /// <summary>
        /// Determines if the specified node model can be shifted up.
        /// </summary>
        /// <param name="anodeModel">
        /// Node model to check.
        /// </param>
        /// <returns>
        /// <c>true</c> if the specified node model can be shifted up;
        /// otherwise, <c>false</c>.
        /// </returns>
        public bool AllowShiftUp(ITreeNodeModel anodeModel)
        {
            // Every node passed to this model must derive from
            // WorkspaceCustomizationTreeNodeModelBase. Any other type throws InvalidCastException,
            // and null throws NullReferenceException.
            return ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).AllowShiftUp();
        }

        /// <summary>
        /// Determines if the specified node model can be shifted down.
        /// </summary>
        /// <param name="anodeModel">
        /// Node model to check.
        /// </param>
        /// <returns>
        /// <c>true</c> if the specified node model can be shifted down;
        /// otherwise, <c>false</c>.
        /// </returns>
        public bool AllowShiftDown(ITreeNodeModel anodeModel)
        {
            return ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).AllowShiftDown();
        }
        /// <summary>
        /// Shifts the specified node model up a slot in the tree.
        /// </summary>
        /// <param name="anodeModel">
        /// Node model to shift.
        /// </param>
        public void ShiftUp(ITreeNodeModel anodeModel)
        {
            // When the shift is not allowed, nothing changes and no notification is raised.
            if (AllowShiftUp(anodeModel))
            {
                ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).ShiftUp();

                // The parent is reset as a whole because the shift reorders all of its children,
                // not just the moved node.
                OnTreeNodeChanged(
                    new ITreeNodeModel[] { ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).Parent },
                    TreeNodeChangedType.Reset
                    );

                // Siblings are read after the shift and the Reset notification, so they reflect
                // the new order.
                ITreeNodeModel[] siblings = GetChildTreeNodeModels(((WorkspaceCustomizationTreeNodeModelBase)anodeModel).Parent);
                
                if (anodeModel.Type == 2)
                    ResetIDs(siblings);

                if (siblings.Length > 0)
                {
                    // Matching is by Identifier, and the selection then moves one slot up from the
                    // match. For example, a result of 3 selects siblings[2]. A result of 0 or -1
                    // selects nothing.
                    int index = FindChildIndex(siblings, anodeModel);
                    if ((index - 1 > -1) && (index - 1 < siblings.Length))
                        SelectedNodeModel = siblings[index - 1];
                }
            }
        }

        /// <summary>
        /// Shifts the specified node model down a slot in the tree.
        /// </summary>
        /// <param name="anodeModel">
        /// Node model to shift.
        /// </param>
        public void ShiftDown(ITreeNodeModel anodeModel)
        {
            // When the shift is not allowed, nothing changes and no notification is raised.
            if (AllowShiftDown(anodeModel))
            {
                ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).ShiftDown();

                OnTreeNodeChanged(
                    new ITreeNodeModel[] { ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).Parent },
                    TreeNodeChangedType.Reset
                    );

                ITreeNodeModel[] siblings = GetChildTreeNodeModels(((WorkspaceCustomizationTreeNodeModelBase)anodeModel).Parent);

                // Identifiers are renumbered to array positions before FindChildIndex runs, so the
                // lookup works on the post-shift order.
                ResetIDs(siblings);

                if (siblings.Length > 0)
                {
                    // Matching is by Identifier, and the sibling one slot below the match becomes
                    // selected. Nothing is selected when that slot would be past the last sibling.
                    int index = FindChildIndex(siblings, anodeModel);
                    if ((index + 1 > -1) && (index + 1 < siblings.Length))
                        SelectedNodeModel = siblings[index + 1];
                }
            }
        }

        /// <summary>
        /// Returns a Hashtable keyed by FieldID. A field listed under several categories appears
        /// once, and the entry from the later category wins.
        /// </summary>
        public IDictionary InUseFields()
        {
            ITreeNodeModel[] categories = GetRootTreeNodeModels();

            IDictionary iDict = new Hashtable();

            for (int i= 0; i < categories.Length; i++)
            {
                // Every root is assumed to be a category node. GetRootTreeNodeModels only builds
                // that type.
                WorkspaceCustomizationCategoryTreeNodeModel categoryModel = 
                    (WorkspaceCustomizationCategoryTreeNodeModel)categories[i];

                ITreeNodeModel[] rules = GetChildTreeNodeModels(categoryModel);

                // The foreach casts every child of a category to
                // WorkspaceCustomizationFieldTreeNodeModel, so a child of any other type throws
                // InvalidCastException here.
                foreach (WorkspaceCustomizationFieldTreeNodeModel model in rules)
                    iDict[model.FieldID] = model.Field;
            }

            return iDict;
        }

        public void FullRefresh()
        {
            // Raises a Reset naming no nodes, unlike the shift methods, which name the parent
            // whose children changed.
            OnTreeNodeChanged(new ITreeNodeModel[] {},TreeNodeChangedType.Reset);
        }

        #endregion
        #region Overridden TreeModelBase Member Functions

        /// <summary>
        /// Determines if a new node model can be created under the specified node model.
        /// </summary>
        /// <param name="aparentNodeModelOrNull">
        /// Parent node model under which to determine whether or not a new node model
        /// can be created, or <c>null</c> to determine if a root node model
        /// can be created.
        /// </param>
        /// <returns>
        /// <c>true</c> if a new node model can be created under the specified node model;
        /// otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// Non-visual classes that derive from IEditorModelBase so overload this method.
        /// </remarks>
        public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
        {
            // False for every node. New nodes are added through the commands built in
            // CommandItemForAdd.
            return false;
        }

        /// <summary>
        /// Any node that is not a field node, including null for the root, gets a composite menu
        /// whose only entry adds a category. A field node gets a single add-rule command.
        /// </summary>
        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
            if (!(aparentNodeModelOrNull is WorkspaceCustomizationFieldTreeNodeModel))
            {
                ICompositeCommandItem cci =
                    new CompositeCommandItem(TextManager.Current["hfe.menu.CompositeCommandItemCommandItemForAddNew", new string[0]]);
                cci.CommandItems.Add(new CommandItem(TextManager.Current["workspaceCategory", new string[0]],new SimpleCommand(new CommandDelegate(AddCategory))));

                return cci;
            }

            return new CommandItem(TextManager.Current["workspaceRule", new string[0]], new SimpleCommand(new CommandDelegate(AddRule)));

        }

        /// <summary>
        /// Determines if an existing node model can be edited.
        /// </summary>
        /// <param name="anodeModel">
        /// Node model to determine whether or not it can be edited.
        /// </param>
        /// <returns>
        /// <c>true</c> if the specified node model can be edited;
        /// otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// Non-visual classes that derive from IEditModelBase so overload this method.
        /// </remarks>
        public override bool AllowEdit(ITreeNodeModel anodeModel)
        {
            return false;
        }

        /// <summary>
        /// Determines if the label of the specified node model supports editing.
        /// </summary>
        /// <param name="anodeModel">
        /// Node model to determine whether or not the label supports editing.
        /// </param>
        /// <returns>
        /// <c>true</c> if the label of the specified node model supports editing;
        /// otherwise, <c>false</c>.
        /// </returns>
        public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
        {
            return false;
        }

        /// <summary>
        /// Determines if specified source node model can be dropped onto the target node model.
        /// </summary>
        /// <param name="asourceNodemodel">
        /// Source node model to determine whether or not it can be dropped onto the target node model.
        /// </param>
        /// <param name="atargetNodeModel">
        /// Target node model to determine whether or not it can have the specified source node dropped onto it.
        /// </param>
        /// <returns>
        /// <c>true</c> if the specified source node model can be dropped onto the target node model;
        /// otherwise, <c>false</c>.
        /// </returns>
        public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
        {
            // A null target never accepts a drop. Otherwise the target node decides.
            if (atargetNodeModel == null)
                return false;

            return ((WorkspaceCustomizationTreeNodeModelBase)atargetNodeModel).AllowDrop(asourceNodemodel);
        }

        /// <summary>
        /// Determines if an existing node model can be removed.
        /// </summary>
        /// <param name="anodeModel">
        /// Node model to determine whether or not it can be removed.
        /// </param>
        /// <returns>
        /// <c>true</c> if the specified node model can be removed;
        /// otherwise, <c>false</c>.
        /// </returns>
        public override bool AllowRemove(ITreeNodeModel anodeModel)
        {
            return false;
        }

        /// <summary>
        /// Commits any pending changes.
        /// </summary>
        public override int Commit()
        {
            // Checks and labels are written straight to the node models as they change, so there
            // is nothing pending to write here.
            return 0;
        }

        /// <summary>
        /// Gets if the specified node model is checked.
        /// </summary>
        /// <param name="anodeModel">
        /// Node model to determine if it is checked
        /// </param>
        /// <returns>
        /// <c>true</c> if the specified node model is checked;
        /// otherwise, <c>false</c>.
        /// </returns>
        public override bool GetChecked(ITreeNodeModel anodeModel)
        {
            // The null (root) node is reported as checked.
            if (anodeModel == null)
                return true;

            return ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).On;
        }

        /// <summary>
        /// Gets whether or not the specified node model has children.
        /// </summary>
        /// <param name="anodeModel">
        /// Node model to determine if it has children.
        /// </param>
        /// <returns>
        /// <c>true</c> if the specified node model has children;
        /// otherwise, <c>false</c>.
        /// </returns>
        public override bool GetHasChildren(ITreeNodeModel anodeModel)
        {
            // The null node reports no children. Roots come from GetRootTreeNodeModels, not from
            // GetChildTreeNodeModels.
            if (anodeModel == null)
                return false;

            return ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).GetHasChildren();
        }

        /// <summary>
        /// Gets the child tree node models for the specified parent tree node model.
        /// </summary>
        /// <param name="aparentNodeModel">
        /// Parent tree node model to get child tree node models.
        /// </param>
        /// <returns>
        /// Child tree node models for the specified parent tree node model.
        /// </returns>
        public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
        {
            if (aparentNodeModel == null)
                return new ITreeNodeModel[0];

            return ((WorkspaceCustomizationTreeNodeModelBase)aparentNodeModel).GetChildTreeNodeModels();
        }

        /// <summary>
        /// Gets the image list index for the specified node model.
        /// </summary>
        /// <param name="anodeModel">
        /// Node model to get image list index.
        /// </param>
        /// <returns>
        /// Image list index for the specified node model.
        /// </returns>
        /// <remarks>
        /// Returns 0 for a null node model.
        /// </remarks>
        public override int GetIndexOfImage(ITreeNodeModel anodeModel)
        {
            if (anodeModel == null)
                return 0;

            return ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).GetIndexOfImage();
        }

        /// <summary>
        /// Gets whether or not the specified node model is initially expanded.
        /// </summary>
        /// <param name="anodeModel">
        /// Node model to determine if initially expanded.
        /// </param>
        /// <returns>
        /// <c>true</c> if the specified node model is initially expanded;
        /// otherwise, <c>false</c>.
        /// </returns>
        public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
        {
            // The null (root) node is reported as expanded.
            if (anodeModel == null)
                return true;

            return ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).Expanded;
        }

        /// <summary>
        /// Gets the label for the specified node model.
        /// </summary>
        /// <param name="anodeModel">
        /// Node model to get lable for, or <c>null</c> to get the root node label.
        /// </param>
        /// <returns>
        /// Label for the specified node model, or an empty string ("")
        /// if a null or zero-length label is requested.
        /// </returns>
        public override string GetLabel(ITreeNodeModel anodeModel)
        {
            if (anodeModel == null)
                return string.Empty;

            return ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).Label;
        }

        /// <summary>
        /// Gets the node model path from the root to the specified tree node model.
        /// </summary>
        /// <param name="anodeModel">
        /// Tree node model to start with.
        /// </param>
        /// <returns>
        /// Node model path from the root to the specified tree node model.
        /// </returns>
        public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
        {
            if (anodeModel == null)
                return new ITreeNodeModel[0];

            return ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).GetNodeModelPath();
        }

        /// <summary>
        /// Gets the root tree node models.
        /// </summary>
        /// <returns>
        /// The root tree node models.
        /// </returns>
        public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
            // The array is sized from Count but filled from ElementIDs, so the two must agree.
            // Extra IDs would overrun the array, and fewer would leave trailing null entries.
            ITreeNodeModel[] childNodes = new ITreeNodeModel[Customization.CategoryManager.Count];
            
            HmIDCollection catIds = Customization.CategoryManager.ElementIDs();
                        
            for (int i = 0 ; i < catIds.Count ; i++)
            {
                IWorkspaceCategory currentCat = (IWorkspaceCategory)Customization.CategoryManager.Element(catIds[i]);
                                
                // Each call builds new node objects, so the same category never keeps the same
                // instance across calls. This is why FindChildIndex matches on Identifier instead
                // of on reference.
                childNodes[i] = new WorkspaceCustomizationCategoryTreeNodeModel(catIds[i],Customization,null);
            }

            return childNodes;

        }

        /// <summary>
        /// Sets whether or not the specified node model is expanded.
        /// </summary>
        /// <param name="anodeModel">
        /// Node model to set expanded state.
        /// </param>
        /// <param name="aboolexpanded">
        /// Value for the specified node model's expanded property.
        /// </param>
        public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
        {
            if (anodeModel == null) 
                return;

            ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).Expanded = aboolexpanded;
        }

        /// <summary>
        /// Gets whether or not the tree supports check boxes.
        /// </summary>
        public override bool SupportsCheckBoxes
        {
            get { return true; }
        }

        /// <summary>
        /// Gets whether or not the tree supports drag and drop.
        /// </summary>
        public override bool SupportsDragDrop
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the label for the specified node model.
        /// </summary>
        public override string Label
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Determines if anything has changed and needs to be saved.
        /// </summary>
        public override bool IsDirty
        {
            // Always false, consistent with Commit having nothing pending.
            get { return false; }
        }

        /// <summary>
        /// Must be set before adding a non-rule node, since AddElementBasic passes it to the
        /// parent's Add.
        /// </summary>
        public IField Field
        {
            get { return m_field; }
            set { m_field = value; }
        }
        #endregion
        #region Overridden TreeModelBase Functions

        /// <summary>
        /// Adds a new element under the specified parent node model.
        /// </summary>
        /// <param name="aparentNodeModel">
        /// Parent node model to add element under.
        /// </param>
        /// <param name="atype">
        /// Type of element to add.
        /// </param>
        /// <returns>
        /// New element.
        /// </returns>
        protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
        {
            //In this case, we create a category since no parent will be supplied at root level.
            if (aparentNodeModel == null)
            {
                // The new category's label comes from UntitledNameLibrary, which is given the
                // existing categories.
                int id = Customization.CategoryManager.AddCategory(
                            UntitledNameLibrary.NewElementLabel(
                            TextManager.Current["workspaceCategory", new string[0]],
                            Customization.CategoryManager)
                            );

                WorkspaceCustomizationCategoryTreeNodeModel newNode = null;

                newNode = new WorkspaceCustomizationCategoryTreeNodeModel(id, Customization,null);

                return newNode;
            }

            // Non-null parents delegate to the node itself, which decides what kind of child it
            // creates.
            if (atype == WorkspaceCustomizationTreeNodeModelTypes.VisibilityRule)
                return ((WorkspaceCustomizationTreeNodeModelBase)aparentNodeModel).Add();
            
            // Every type other than VisibilityRule adds a node for Field. This class only sets
            // Field through its setter, so callers must assign it before this path is used.
            return ((WorkspaceCustomizationTreeNodeModelBase)aparentNodeModel).Add(Field);
        }

        /// <summary>
        /// Drops the specified source node model onto the target node model.
        /// </summary>
        /// <param name="asourceNodeModel">
        /// Source node model to drop.
        /// </param>
        /// <param name="atargetNodeModel">
        /// Target node model to have the specified source node model dropped on.
        /// </param>
        protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
        {
            ((WorkspaceCustomizationTreeNodeModelBase)atargetNodeModel).Drop(asourceNodeModel);
        }

        /// <summary>
        /// Removes the specified node model.
        /// </summary>
        /// <param name="anodeModel">
        /// Node model to remove.
        /// </param>
        /// <returns>
        /// <c>true</c> if the specified node model was successfully removed;
        /// otherwise, <c>false</c>.
        /// </returns>
        protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
        {
            return ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).Remove();
        }

        /// <summary>
        /// Gets the parent node model path from the root to the specified tree node model.
        /// </summary>
        /// <param name="anodeModel">
        /// Tree node model to start with.
        /// </param>
        /// <returns>
        /// Parent node model path from the root to the specified tree node model.
        /// </returns>
        protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
        {
            return ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).GetParentNodeModelPath();
        }

        /// <summary>
        /// Sets if the specified node model is checked.
        /// </summary>
        /// <param name="anodeModel">
        /// Node model to set if checked.
        /// </param>
        /// <param name="aboolchecked">
        /// <c>true</c> if the specified node model is to be checked;
        /// otherwise, <c>false</c>.
        /// </param>
        protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
        {
            if (anodeModel == null) 
                return; 
 
            ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).On = aboolchecked; 
        }

        /// <summary>
        /// Sets the label of the specified node model.
        /// </summary>
        /// <param name="anodeModel">
        /// Node model to set label.
        /// </param>
        /// <param name="alabel">
        /// New label for the specified node model.
        /// </param>
        /// <returns>
        /// <c>true</c> if the label for the specified node model was successfully set;
        /// otherwise, <c>false</c>.
        /// </returns>
        protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
        {
            ((WorkspaceCustomizationTreeNodeModelBase)anodeModel).Label = alabel;
            // Always reports success, because duplicate checking is done separately in
            // ValidateLabel.
            return true;
        }

        /// <summary>
        /// Visibility rules may share labels. Any other label is rejected when a category with that
        /// name already exists, and aerror receives the localized message.
        /// </summary>
        protected override bool ValidateLabel(ITreeNodeModel anodeModel,
                                              string alabel,
                                              ref string aerror)
        {

            //Only visibility rules are allowed to have duplicates
            if (anodeModel is WorkspaceCustomizationFieldVisibilityRuleTreeNodeModel)
                return true; 

            if (Customization.CategoryManager.CategoryExists(alabel))
            {
                aerror = TextManager.Current["workspaceCategoryExists", new string[0]];
                return false;
            }

            return true;
        }

        #endregion

        #region Helper Functions
        /// <summary>
        /// Renumbers identifiers to 0..n-1 in array order. Each child must derive from
        /// TreeNodeModelBase for the cast to succeed.
        /// </summary>
        private void ResetIDs(ITreeNodeModel[] children)
        {
            for (int i = 0; i < children.Length; i++)
            {
                ((TreeNodeModelBase)children[i]).Identifier = i;
            }

        }

        /// <summary>
        /// Compares identifiers as int. Returns -1 when no child matches.
        /// </summary>
        private int FindChildIndex(ITreeNodeModel[] children, ITreeNodeModel node)
        {
            for (int i = 0; i < children.Length; i++)
            {
                if ((int)children[i].Identifier == (int)node.Identifier)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion

        #region Helper Properties

        private IWorkspacePropertyGridCustomization Customization
        {
            get{return m_customization;}
        }

        #endregion
        #region Callback Functions

        /// <summary>
        /// The type 0 is ignored, because AddElementBasic always creates a category when the parent
        /// is null.
        /// </summary>
        private void AddCategory()
        {
            //In this case we don't pass a parent node since we don't need it
            AddElement(null, 0);
        }

        private void AddRule()
        {
            // The rule is added under the node selected when the command runs, not under the node
            // that was passed to CommandItemForAdd.
            AddElement(SelectedNodeModel, WorkspaceCustomizationTreeNodeModelTypes.VisibilityRule);
        }

        #endregion
    }
}
