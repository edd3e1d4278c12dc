using System;

namespace Syrofen.DesignStandards.Forms.TreeEditorModel
{
    /// <summary>
    /// Represents a design standard tree node model
    /// </summary>
    public class DesignStandardDefinitionTreeNodeModel : DesignStandardDefinitionTreeNodeModelBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="amanagerDesignStandardDefinitions">Design Standard Manager</param>
        /// <param name="atypeDesignStandardDefinitionsNode">Node type</param>
        /// <param name="aintId">Identifier</param>
        /// <param name="anodeParent">Parent tree node model</param>
        /// <param name="adefinitionDesignStandard">Design standard definition</param>
        public DesignStandardDefinitionTreeNodeModel(DesignStandardQueryBasedDefinitionsManager amanagerDesignStandardDefinitions, 
                                                     DesignStandardDefinitionNodeType atypeDesignStandardDefinitionsNode, int aintId, 
                                                     DesignStandardDefinitionTreeNodeModelBase anodeParent, 
                                                     IDesignStandardDefinitionNodeModel adefinitionDesignStandard)
            : base(amanagerDesignStandardDefinitions, atypeDesignStandardDefinitionsNode, aintId, anodeParent, adefinitionDesignStandard)
        {
            // A definition created without a label gets the next unused name built from the
            // literal prefix "DesignStandardDefinitions".
            if (adefinitionDesignStandard.Label == null || adefinitionDesignStandard.Label == "")
            {
                this.Label = NewElementLabel("DesignStandardDefinitions");
            }
        }

        /// <summary>
        /// Does not allow any drag and drop operations 
        /// </summary>
        /// <param name="sourceNode">Tree node model of source node for drag and drop operation</param>
        /// <returns>False, because drag/drop not allowed</returns>
        public override bool AllowDrop(Syrofen.Framework.Adapting.ITreeNodeModel sourceNode)
        {
            // Standard nodes are leaves and never accept a dropped node.
            return false;
        }

        /// <summary>
        /// Returns unique label
        /// </summary>
        /// <param name="astringDomainElementTypePrefix">Domain element type prefix</param>
        /// <returns>New unique label</returns>
        public string GetNewLabel(string astringDomainElementTypePrefix)
        {
            // The localised pattern is filled in with the element type prefix and then numbered
            // until the name is unique.
            return NewElementLabel(Syrofen.Support.Support.TextManager.Current["hfe.DesignStandardDefinitionsTreeEditorModelNewLabelDomainElementTypeDesignStandardDefinitions", astringDomainElementTypePrefix]);
        }

        /// <summary>
        /// Determines if has children
        /// </summary>
        /// <returns>False (always)</returns>
        public override bool GetHasChildren()
        {
            return false;
        }

        /// <summary>
        /// Gets child tree node models
        /// </summary>
        /// <returns>Always null</returns>
        public override Syrofen.Framework.Adapting.ITreeNodeModel[] GetChildTreeNodeModels()
        {
            // Returns null rather than an empty array, so callers must check for null.
            return null;
        }

        /// <summary>
        /// Determines if can execute
        /// </summary>
        /// <returns>True (always)</returns>
        public override bool AllowExecute()
        {
            return true;
        }

        /// <summary>
        /// Determins if can edit
        /// </summary>
        /// <returns>True if design standard library manager is editable, false otherwise</returns>
        public override bool AllowEdit()
        {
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
        /// Determines if can edit label
        /// </summary>
        /// <returns>True if design standard library manager is editable, false otherwise</returns>
        public override bool AllowLabelEdit()
        {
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
        /// Determines if can add new element
        /// </summary>
        /// <returns>True if design standard library manager is editable, false otherwise</returns>
        public override bool AllowNew()
        {
            // Unlike the other Allow methods there is no null check here, so a node without a
            // manager throws.
            return (this.DesignStandardQueryBasedDefinitionsManager.ManagerType != DesignStandardDefinitionManagerType.MWM
                        && this.DesignStandardQueryBasedDefinitionsManager.IsEditable);
        }

        /// <summary>
        /// Determines if can remove element
        /// </summary>
        /// <returns>True if design standard library manager is editable, false otherwise</returns>
        public override bool AllowRemove()
        {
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
        /// Compares nodes (labels, parent node, identifier, and manager type)
        /// </summary>
        /// <param name="aobject">Other tree node model</param>
        /// <returns>0 if all match, -1 otherwise</returns>
        public override int CompareTo(object aobject)
        {
            if (!(aobject is DesignStandardDefinitionTreeNodeModel))
            {
                return -1;
            }
            else
            {
                DesignStandardDefinitionTreeNodeModel tnode = (DesignStandardDefinitionTreeNodeModel)(aobject);
                // Parent is compared by reference; the manager type is compared as well, so nodes
                // with equal IDs under different manager types do not match.
                if ((tnode.Label == this.Label) && tnode.Parent == this.Parent)
                {
                    if (tnode.Identifier.Equals(this.Identifier) && tnode.DesignStandardQueryBasedDefinitionsManager.ManagerType == this.DesignStandardQueryBasedDefinitionsManager.ManagerType)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Gets or Sets the label of the node model
        /// </summary>
        public override string Label
        {
            get
            {
                return this.DesignStandardDefinition.StandardLabel;
            }
            set
            {
                this.DesignStandardDefinition.StandardLabel = value;
            }
        }

        /// <summary>
        /// Gets the tree node model image index
        /// </summary>
        public override int ImageIndex
        {
            get
            {
                // Editable managers show the user definition icon; read-only managers, or none at
                // all, show the system icon.
                if (this.DesignStandardQueryBasedDefinitionsManager != null && this.DesignStandardQueryBasedDefinitionsManager.IsEditable)
                {
                    return (int)DesignStandardLibraryDocumentImageIndex.DesignStandardDefinition;
                }
                else
                {
                    return (int)DesignStandardLibraryDocumentImageIndex.SystemDesignStandardDefinition;
                }
                
            }
        }
    }
}
