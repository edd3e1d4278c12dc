/*
 * Common base for all PondMaker tree nodes. Each subclass must report its
 * PondMakerTreeNodeModelType. By default a node starts collapsed and forbids editing, label
 * editing, removal, creation and drops, so a subclass must override a property to allow any of
 * them.
 */
namespace Syrofen.StormSewer.EditorModel.PondMaker
{
    public abstract class PondMakerTreeNodeModelBase : Syrofen.Framework.Adapting.TreeNodeModelBaseEx, IPondMakerTreeNodeModel
    {
        public abstract PondMakerTreeNodeModelType NodeModelType { get; }

        /// <summary>
        /// The parent is typed as the worksheet node, since the step nodes sit directly under a
        /// worksheet.
        /// </summary>
        public PondMakerTreeNodeModelBase(object identifier, PondMakerWorksheetTreeNodeModel parent)
            : base(identifier, parent)
        {
        }

        #region TreeNodeModelBaseEx Implementation

        /// <summary>
        /// The worksheet node overrides this, along with AllowLabelEdit and AllowRemove, to start
        /// expanded and be renamable and removable.
        /// </summary>
        public override bool InitiallyExpanded
        {
            get { return false; }
        }

        public override bool AllowEdit
        {
            get { return false; }
        }

        public override bool AllowLabelEdit
        {
            get { return false; }
        }

        public override bool AllowRemove
        {
            get { return false; }
        }

        public override bool AllowNew
        {
            get { return false; }
        }

        public override bool AllowDrop(Syrofen.Framework.Adapting.TreeNodeModelBaseEx anodeModel)
        {
            return false; // PondMaker does not support any drop actions
        }

        #endregion
    }
}
