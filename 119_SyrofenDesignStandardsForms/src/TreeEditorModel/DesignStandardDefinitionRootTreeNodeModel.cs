using System;

namespace Syrofen.DesignStandards.Forms.TreeEditorModel
{
    /// <summary>
    /// Represents the implimentation of a DesignStandardDefinitionsBase tree node model. 
    /// </summary>
    public class DesignStandardDefinitionRootTreeNodeModel : DesignStandardDefinitionTreeNodeModelBase
    {
        /// <summary>
        /// The label is fixed at construction; the Label setter ignores assignments.
        /// </summary>
        private string m_stringLabel = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="amanagerDesignStandardDefinition">Design standard manager</param>
        /// <param name="atypeDesignStandardDefinitionNode">Tree node type</param>
        /// <param name="aintId">Integer identifier</param>
        /// <param name="anodeParent">Parent tree node model</param>
        /// <param name="astringLabel">Root node label</param>
        public DesignStandardDefinitionRootTreeNodeModel(DesignStandardQueryBasedDefinitionsManager amanagerDesignStandardDefinition, DesignStandardDefinitionNodeType atypeDesignStandardDefinitionNode, int aintId, DesignStandardDefinitionTreeNodeModelBase anodeParent, string astringLabel)
            : base(amanagerDesignStandardDefinition, atypeDesignStandardDefinitionNode, aintId, anodeParent, null)
        {
            m_stringLabel = astringLabel;
        }

        /// <summary>
        /// Determines whether the source node may be dropped onto this node.
        /// </summary>
        /// <param name="sourceNode">Tree node model of source node for drag and drop operation</param>
        /// <returns>False if the source node belongs to a manager of another type, true otherwise</returns>
        public override bool AllowDrop(Syrofen.Framework.Adapting.ITreeNodeModel sourceNode)
        {
            // A root node may be dropped only when its manager is of the MWM type.
            if (sourceNode.Type == (int)DesignStandardDefinitionNodeType.Root
                && ((DesignStandardDefinitionTreeNodeModelBase)sourceNode).DesignStandardQueryBasedDefinitionsManager.ManagerType != DesignStandardDefinitionManagerType.MWM)
            {
                return false;
            }

            // Drops are accepted only from a node whose manager is of the same type.
            if (this.DesignStandardQueryBasedDefinitionsManager.ManagerType != ((DesignStandardDefinitionTreeNodeModelBase)sourceNode).DesignStandardQueryBasedDefinitionsManager.ManagerType)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Determines if can execute
        /// </summary>
        /// <returns>False, not valid for root node</returns>
        public override bool AllowExecute()
        {
            return false;
        }

        /// <summary>
        /// Determines if can edit
        /// </summary>
        /// <returns>False, not valid for root node</returns>
        public override bool AllowEdit()
        {
            return false;
        }

        /// <summary>
        /// Determines if can edit label
        /// </summary>
        /// <returns>False, not valid for root node</returns>
        public override bool AllowLabelEdit()
        {
            return false;
        }

        /// <summary>
        /// Determines if can add a new element
        /// </summary>
        /// <returns>Not valid for 'design standards (mwm) node'. Valid for others if design standard library manager is editable.</returns>
        public override bool AllowNew()
        {
            // A root with no manager cannot create children.
            if (this.DesignStandardQueryBasedDefinitionsManager == null)
            {
                return false;
            }
            else
            {
                return (this.DesignStandardQueryBasedDefinitionsManager.ManagerType != DesignStandardDefinitionManagerType.MWM
                        && this.DesignStandardQueryBasedDefinitionsManager.IsEditable);
            }
        }

        /// <summary>
        /// Determines if can remove
        /// </summary>
        /// <returns>False, not valid for root node</returns>
        public override bool AllowRemove()
        {
            return false
            ;
        }

        /// <summary>
        /// Returns true if node has children
        /// </summary>
        /// <returns>True if contains any children</returns>
        public override bool GetHasChildren()
        {
            // Children are hidden while the shared static IsOpen flag is false, even when the
            // manager holds nodes for this root.
            if (this.DesignStandardQueryBasedDefinitionsManager == null || !DesignStandardDefinitionTreeNodeModelBase.IsOpen)
            {
                return false;
            }
            else
            {
                // Children are the manager's nodes whose parent ID equals this root's identifier.
                return (this.DesignStandardQueryBasedDefinitionsManager.NodesWithParentId((int)this.Identifier).Count > 0);
            }
        }

        /// <summary>
        /// Gets all children trees node model
        /// </summary>
        /// <returns>Array of children tree node models</returns>
        public override Syrofen.Framework.Adapting.ITreeNodeModel[] GetChildTreeNodeModels()
        {
            return this.GetChildrenNodes();
        }

        /// <summary>
        /// Compares tree node model object
        /// </summary>
        /// <param name="aobject">Other tree node object</param>
        /// <returns>0 if label and type match, -1 otherwise</returns>
        public override int CompareTo(object aobject)
        {
            if (!(aobject is DesignStandardDefinitionRootTreeNodeModel))
            {
                return -1;
            }
            else
            {
                DesignStandardDefinitionRootTreeNodeModel tnode = (DesignStandardDefinitionRootTreeNodeModel)(aobject);
                // Roots compare equal by label and node type alone, so two roots with the same
                // label and type match.
                if ((tnode.Label == this.Label) && (tnode.Type == this.Type))
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Gets or Sets the Tree Node Model label
        /// </summary>
        public override string Label
        {
            get
            {
                return m_stringLabel;
            }
            // Left empty on purpose, so the root keeps the label passed to the constructor.
            set
            {

            }
        }

        /// <summary>
        /// Gets the tree node model image index
        /// </summary>
        public override int ImageIndex
        {
            get
            {
                return (int)DesignStandardDefinitionRootTreeNodeModel.DocumentImageIndex.DocumentDesignStandardDefinitions;
            }
        }

        /// <summary>
        /// Gets or Sets whether the tree node model has been expanded
        /// </summary>
        public override bool Expanded
        {
            get
            {
                // The expanded state is stored on the manager because a root has no definition to
                // hold it; this getter throws when the manager is null.
                return this.DesignStandardQueryBasedDefinitionsManager.Expanded;
            }
            set
            {
                this.DesignStandardQueryBasedDefinitionsManager.Expanded = value;
            }
        }
    }
}
