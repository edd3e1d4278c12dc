using System;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.DesignStandards.Forms.TreeEditorModel
{
    /// <summary>
    /// Design standard tree node model base.
    /// Provides the basic framework for the design standard tree node model.
    /// </summary>
    public abstract class DesignStandardDefinitionTreeNodeModelBase : TreeNodeModelBase, IDomainElementTypeIdentifiable
    {
        #region fields
        // The parent node model
        private DesignStandardDefinitionTreeNodeModelBase m_nodeParent = null; 
       
        /// <summary>
        /// The design standard query-based  manager
        /// </summary>
        private DesignStandardQueryBasedDefinitionsManager m_designStandardDefinitionManager = null; 

        /// <summary>
        /// Dessign standard definition
        /// </summary>
        private IDesignStandardDefinitionNodeModel m_designStandardDefinition = null; 

        /// <summary>
        /// Open property.
        /// </summary>
        private static bool m_boolIsOpen = false; 
        
        #endregion

        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="amanagerDSDefinition">Design standard query-based manager</param>
        /// <param name="atypeDSDefinitionNode">Node type</param>
        /// <param name="aintId">Identifier</param>
        /// <param name="anodeParent">Parent tree node model</param>
        /// <param name="adefinitionDesignStandard">Design standard definition</param>
        public DesignStandardDefinitionTreeNodeModelBase(DesignStandardQueryBasedDefinitionsManager amanagerDSDefinition, DesignStandardDefinitionNodeType atypeDSDefinitionNode, int aintId, DesignStandardDefinitionTreeNodeModelBase anodeParent, IDesignStandardDefinitionNodeModel adefinitionDesignStandard)
            : base((int)atypeDSDefinitionNode, aintId)
        {
            // Any of these may be null; the root passes a null definition, which Expanded and
            // DomainElementTypeId allow for.
            m_designStandardDefinitionManager = amanagerDSDefinition;
            m_designStandardDefinition = adefinitionDesignStandard; 
            m_nodeParent = anodeParent;
        }

        #endregion
        #region methods

        #region abstract methods

        /// <summary>
        /// Abstract methods
        /// </summary>
        public abstract bool AllowDrop(Syrofen.Framework.Adapting.ITreeNodeModel sourceNode);

        /// <summary>
        /// Abstract method
        /// </summary>
        public abstract bool GetHasChildren();

        /// <summary>
        /// Abstract method
        /// </summary>
        public abstract ITreeNodeModel[] GetChildTreeNodeModels();

        /// <summary>
        /// Abstract method
        /// </summary>
        public abstract bool AllowExecute();

        /// <summary>
        /// Abstract method
        /// </summary>
        public abstract bool AllowEdit();

        /// <summary>
        /// Abstract method
        /// </summary>
        public abstract bool AllowLabelEdit();

        /// <summary>
        /// Abstract method
        /// </summary>
        public abstract bool AllowNew();

        /// <summary>
        /// Abstract method
        /// </summary>
        public abstract bool AllowRemove();

        /// <summary>
        /// Abstract property
        /// </summary>
        public abstract string Label
        {
            get;
            set;
        }

        /// <summary>
        /// Abstract property
        /// </summary>
        public abstract int ImageIndex
        {
            get;
        }
        #endregion

        #region virtual methods

        /// <summary>
        /// Method to drop an element (may involve merge)
        /// </summary>
        /// <param name="sourceNode">Tree node model of source node</param>
        public void DropElementBasic(ITreeNodeModel sourceNode)
        {
            // Each subclass decides what may be dropped through AllowDrop; a refused drop does
            // nothing.
            if (!this.AllowDrop(sourceNode))
            {
                return;
            }

            //Get scense node model form source node
            DesignStandardDefinitionTreeNodeModelBase tnodeModel = (DesignStandardDefinitionTreeNodeModelBase)sourceNode;

            //Move to different manager
            if (tnodeModel.DesignStandardQueryBasedDefinitionsManager.ManagerType != this.DesignStandardQueryBasedDefinitionsManager.ManagerType)
            {
                // Across managers, the target manager receives the source node's definition after
                // its parent ID is changed.
                tnodeModel.DesignStandardDefinition.ParentId = (int)this.Identifier;
                this.DesignStandardQueryBasedDefinitionsManager.Add(tnodeModel.DesignStandardDefinition);
            }
            else
            {
                tnodeModel.DesignStandardDefinition.ParentId = (int)this.Identifier;
            }

            //Sets the new parent
            tnodeModel.SetNewParent(this);
        }

        /// <summary>
        /// Method to set the new parent for a tree node model
        /// </summary>
        /// <param name="newParentNode">New parent tree node model</param>
        public void SetNewParent(ITreeNodeModel newParentNode)
        {
            // Throws InvalidCastException if the new parent is not a design standard node.
            this.m_nodeParent = (DesignStandardDefinitionTreeNodeModelBase)newParentNode;
        }
        #endregion

        #region properties

        /// <summary>
        /// Gets the tree node model parent
        /// </summary>
        public DesignStandardDefinitionTreeNodeModelBase Parent
        {
            get
            {
                return this.m_nodeParent;
            }
        }

        /// <summary>
        /// Gets the Design standard query based manager
        /// </summary>
        public DesignStandardQueryBasedDefinitionsManager DesignStandardQueryBasedDefinitionsManager
        {
            get
            {
                return this.m_designStandardDefinitionManager;
            }
        }

        /// <summary>
        /// Gets the Design standard definition 
        /// </summary>
        public IDesignStandardDefinitionNodeModel DesignStandardDefinition
        {
            get
            {
                return this.m_designStandardDefinition;
            }
        }

        /// <summary>
        /// Gets or Sets whether a node is expanded
        /// </summary>
        public virtual bool Expanded
        {
            get
            {

                return (this.DesignStandardDefinition != null) ? this.DesignStandardDefinition.Expanded : false;
            }
            set
            {
                if (this.DesignStandardDefinition != null)
                {
                    this.DesignStandardDefinition.Expanded = value;
                }
            }
        }

        /// <summary>
        /// Gets the Domain element type ID
        /// </summary>
        public int DomainElementTypeId
        {
            get
            {
                if (m_designStandardDefinition != null)
                {
                    return this.m_designStandardDefinition.DomainElementTypeId;
                }
                else
                {
                    // Returns -1 when there is no definition, as for a root node.
                    return -1;
                }
            }
        }

        /// <summary>
        /// Gets or Sets whether the nodes are open
        /// </summary>
        public static bool IsOpen
        {
            get
            {
                return DesignStandardDefinitionTreeNodeModelBase.m_boolIsOpen;
            }
            set
            {
                DesignStandardDefinitionTreeNodeModelBase.m_boolIsOpen = value;
            }
        }
        #endregion

        #region misc methods

        /// <summary>
        /// Gets the children of the node (if any)
        /// </summary>
        protected ITreeNodeModel[] GetChildrenNodes()
        {
            System.Collections.IList al = DesignStandardQueryBasedDefinitionsManager.NodesWithParentId((int)this.Identifier);
            // An empty array is returned whether there are no children or the tree is closed.
            if (al.Count == 0 || !DesignStandardDefinitionTreeNodeModelBase.IsOpen)
            {
                return new ITreeNodeModel[] { }; //return empty array.
            }
            else
            {
                // Verify Node Type
                for (int i = 0; i < al.Count; i++)
                {
                    switch (((IDesignStandardDefinitionNodeModel)al[i]).DesignStandardDefinitionNodeType)
                    {
                        case DesignStandardDefinitionNodeType.DesignStandardDefinition:
                            break;
                        case DesignStandardDefinitionNodeType.DesignStandardFolder:
                            break;
                        default:
                            throw new NotSupportedException("Invalid node type.");
                    }
                }

                // Created with a capacity only and nothing added, so this always returns an empty
                // array.
                System.Collections.IList childTreeNodeModels = new System.Collections.ArrayList(al.Count);

                return (ITreeNodeModel[])((System.Collections.ArrayList)(childTreeNodeModels)).ToArray(typeof(ITreeNodeModel));
            }
        }

        /// <summary>
        /// Gets a new element label
        /// </summary>
        /// <param name="astringName">Starting name, eg, new</param>
        /// <returns>New label for element </returns>
        protected string NewElementLabel(string astringName)
        {
            return this.CalcNextUntitledName(astringName);
        }

        /// <summary>
        /// Determines if a label exists in a given design standard definition list
        /// </summary>
        /// <param name="aName">The label</param>
        /// <param name="adefinitions">The list to check against</param>
        /// <returns>True if exists, false otherwise</returns>
        private bool DoesNameExist(string aName, System.Collections.IList adefinitions)
        {
            int i = 0;
            bool boolNameExists = false;
            // The loop stops at the manager's Count, not the list's length, so the two must agree
            // or the indexing can go out of range.
            for (int count = this.DesignStandardQueryBasedDefinitionsManager.Count; i < count; i++)
            {
                // Label matching is ordinal and case-sensitive.
                if (((IDesignStandardDefinition)adefinitions[i]).StandardLabel == aName)
                {
                    boolNameExists = true;
                }
            }
            return boolNameExists;
        }
        /// <summary>
        /// Gets the next design standard definition name in standard format
        /// </summary>
        /// <param name="astringStartName">First part of label, eg 'New'</param>
        /// <returns>New label</returns>
        private string CalcNextUntitledName(string astringStartName)
        {
            int num = 0;
            string str;
            // Numbering starts at 1 and rises until the name is unused; if "New 1" and "New 2"
            // exist, the result is "New 3".
            do
            {
                num++;
                // The number is formatted with the invariant culture so the digits are the same
                // under every locale.
                str = Syrofen.Support.Support.TextManager.Current["hfe.DesignStandardTreeNodeCalcNexUntitledName", astringStartName, num.ToString(CultureInfo.InvariantCulture)];
            }
            while (this.DoesNameExist(str, ((ObjectListManagerBase)this.DesignStandardQueryBasedDefinitionsManager).Elements()));
            return str;
        }
        #endregion

        #endregion
    }
}
