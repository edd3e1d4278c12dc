/*
 * Defines the change kinds, event delegates and interfaces through which a tree view reads a
 * model's nodes and edits them. Nodes are reached from GetRootTreeNodeModels and then, level by
 * level, GetChildTreeNodeModels. For each node the model also gives a label, image indices, check
 * state and initial expansion. Edits come as pairs of a permission query and an action, such as
 * AllowRemove with RemoveElement or AllowDrop with DropElement, and each action returns a bool.
 * Changes leave through the outgoing events, and the selection is held in SelectedNodeModel.
 */
using System;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Adapting
{
    #region Delegates and Enums
    public enum TreeNodeChangedType
    {
        Reset,
        LabelChanged,
        CheckChanged,
        ImageChanged,
        All,
        /// <summary>
        /// ExpandedChanged takes the implicit value 5, and the explicit values that follow start at
        /// 20, so no member uses 6 through 19.
        /// </summary>
        ExpandedChanged,
        // Other names the mapping part (173) uses.
        ForAllNodesToLevel = 20, ForAllNodesToBottom = 21,
        Moved = 22,
        ValueChanged = 23,
        // A node rebuilt in place (202's storm events tree).
        Replaced = 24,
    }

    public delegate void TreeNodeAddedEventHandler(object aobject, TreeNodeAddedEventArgs e);
    public delegate void TreeNodeMovedEventHandler(object sender, TreeNodeMovedEventArgs e);
    public delegate void TreeNodeRemovedEventHandler(object aobject, TreeNodeRemovedEventArgs e);
    public delegate void TreeNodeChangedEventHandler(object aobject, TreeNodeChangedEventArgs e);
    public delegate void TreeNodeSelectionChangedEventHandler(object aobject, TreeNodeSelectionChangedEventArgs e);
    public delegate void TreeNodeSelectionEditedEventHandler(object aobject, TreeNodeSelectionEditedEventArgs e);
    #endregion

    /// <summary>
    /// Implementing IComparable makes every node model define an ordering against other node
    /// models.
    /// </summary>
    public interface ITreeNodeModel : IComparable
    {
        int Type { get; }
        object Identifier { get; }
    }

    public interface ITreeEditorModel : ICommitModel
    {
        #region Delegates
        //Before tree node is removed, sent from child node to parent node.
        event TreeNodeRemovedEventHandler BeforeTreeNodeRemoved;

        //Semantic
        event TreeNodeAddedEventHandler TreeNodeAdded;

        //Outgoing
        event TreeNodeRemovedEventHandler TreeNodeRemoved;

        //Outgoing
        event TreeNodeMovedEventHandler TreeNodeMoved;

        //Outgoing
        event TreeNodeChangedEventHandler TreeNodeChanged;

        //Incoming
        event TreeNodeSelectionChangedEventHandler TreeNodeSelectionChanged;
        #endregion

        //Actions
        bool SupportsDragDrop { get; }
        bool SupportsCheckBoxes { get; }

        /// <summary>
        /// AllowNew takes only the parent, while AddElement also takes an integer type, so this
        /// check cannot depend on the kind of element being added.
        /// </summary>
        bool AllowNew(ITreeNodeModel aparentNodeModelOrNull);
        bool AllowRemove(ITreeNodeModel anodeModel);
        bool AllowLabelEdit(ITreeNodeModel anodeModel);
        bool AllowEdit(ITreeNodeModel anodeModel);
        bool AllowDrop(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel);
        ICommandItem CommandItemForAdd(ITreeNodeModel anodeModel);

        ITreeNodeModel SelectedNodeModel { get; set; }

        ITreeNodeModel[] GetNodeModelPath(ITreeNodeModel anodeModel);

        bool DropElement(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel);
        ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel anodeModel);
        ITreeNodeModel[] GetRootTreeNodeModels();

        bool AddElement(ITreeNodeModel aparentNodeModel, int atype);
        bool RemoveElement(ITreeNodeModel anodeModel);

        /// <summary>
        /// Get label given <see cref="ITreeNodeModel"/> identifier
        /// </summary>
        string GetLabel(ITreeNodeModel anodeModel);

        /// <summary>
        /// AllowLabelEdit is the matching permission query, and the bool result reports whether the
        /// label was set.
        /// </summary>
        bool SetLabel(ITreeNodeModel anodeModel, string alabel);
        bool GetHasChildren(ITreeNodeModel anodeModel);
        bool GetInitiallyExpanded(ITreeNodeModel anodeModel);
        void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded);

        /// <summary>
        /// These three give separate image indices for a node when it is plain, selected and
        /// expanded.
        /// </summary>
        int GetIndexOfImage(ITreeNodeModel anodeModel);
        int GetIndexOfSelectedImage(ITreeNodeModel anodeModel);
        int GetIndexOfExpandedImage(ITreeNodeModel anodeModel);

        /// <summary>
        /// The check state read and written here goes with the SupportsCheckBoxes flag above.
        /// </summary>
        bool GetChecked(ITreeNodeModel anodeModel);
        void SetChecked(ITreeNodeModel anodeModel, bool aboolchecked);
    }
}
