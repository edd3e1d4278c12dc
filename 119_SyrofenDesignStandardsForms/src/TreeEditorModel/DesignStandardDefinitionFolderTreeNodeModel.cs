/*
 * Models a folder node in the tree of design standard definitions. It takes its label from the
 * wrapped definition, reports that it has children, and returns whatever the base GetChildrenNodes
 * yields. Execute and edit are refused; rename, add and remove are refused when the owning
 * manager's type is MWM. A drop is accepted only from a node whose manager type matches this
 * folder's, and a root node from a non-MWM manager is always refused. A definition without a label
 * is given a generated unique one at construction.
 */
using System;

namespace Syrofen.DesignStandards.Forms.TreeEditorModel
{
    public class DesignStandardDefinitionFolderTreeNodeModel : DesignStandardDefinitionTreeNodeModelBase
        {
        /// <summary>
        /// Constructor
        /// </summary>
        public DesignStandardDefinitionFolderTreeNodeModel(DesignStandardQueryBasedDefinitionsManager amanagerDesignStandardDefinition, DesignStandardDefinitionNodeType atypeDesignStandardDefinitionNode, int aintId, DesignStandardDefinitionTreeNodeModelBase anodeParent, IDesignStandardDefinitionNodeModel adefinitionDesignStandard)
            : base(amanagerDesignStandardDefinition, atypeDesignStandardDefinitionNode, aintId, anodeParent, adefinitionDesignStandard)
        {
            // A null or empty label is replaced by the first numbered name, built from the
            // localized folder text, that no definition in the manager already uses. The Label
            // setter writes it into the definition.
            if (adefinitionDesignStandard.Label == null || adefinitionDesignStandard.Label == String.Empty)
            {
                this.Label = this.NewElementLabel(Syrofen.Support.Support.TextManager.Current["DesignStandardDefinitionManagerFolder"]);
            }

        }

        public override bool AllowDrop(Syrofen.Framework.Adapting.ITreeNodeModel sourceNode)
        {
            // The cast assumes sourceNode derives from DesignStandardDefinitionTreeNodeModelBase;
            // any other type throws InvalidCastException. A root node from an MWM manager gets
            // past this test and on to the manager-type test below.
            if (sourceNode.Type == (int)DesignStandardDefinitionNodeType.Root
                          && ((DesignStandardDefinitionTreeNodeModelBase)sourceNode).DesignStandardQueryBasedDefinitionsManager.ManagerType != DesignStandardDefinitionManagerType.MWM)
            {
                return false;
            }

            // Because differing manager types are refused here, DropElementBasic with a folder as
            // target only ever takes its same-manager branch.
            if (this.DesignStandardQueryBasedDefinitionsManager.ManagerType != ((DesignStandardDefinitionTreeNodeModelBase)sourceNode).DesignStandardQueryBasedDefinitionsManager.ManagerType)
            {
                return false;
            }
            return true;
        }

        public override bool GetHasChildren()
        {
            // Always true, even for an empty folder; GetChildrenNodes still returns an empty array
            // when nothing has this ID as parent or IsOpen is false.
            return true;
        }
    
        public override Syrofen.Framework.Adapting.ITreeNodeModel[] GetChildTreeNodeModels()
        {
            // With GetHasChildren fixed at true, this always takes the GetChildrenNodes branch.
            if (this.GetHasChildren())
            {
                return this.GetChildrenNodes();
            }
            else
            {
                return new Syrofen.Framework.Adapting.ITreeNodeModel[0];
            }
        }
    
        public override bool AllowExecute()
        {
            // Folders are never executable or editable, whatever their manager.
            return false;
        }

        public override bool AllowEdit()
        {
            return false;
        }

        public override bool AllowLabelEdit()
        {
            // Rename, add and remove share one rule: allowed unless the manager type is MWM.
            // Unlike definition nodes, IsEditable is not consulted, and a null manager throws
            // NullReferenceException.
            return !(this.DesignStandardQueryBasedDefinitionsManager.ManagerType == DesignStandardDefinitionManagerType.MWM );
        }

        public override bool AllowNew()
        {
            return !(this.DesignStandardQueryBasedDefinitionsManager.ManagerType == DesignStandardDefinitionManagerType.MWM);
        }

        public override bool AllowRemove()
        {
            return !(this.DesignStandardQueryBasedDefinitionsManager.ManagerType == DesignStandardDefinitionManagerType.MWM);
        }

        public override int CompareTo(object aobject)
        {
            // Any object that is not a folder gives -1, and so does any folder that differs; only
            // an equal label, the same parent and an equal identifier give 0, so this acts as an
            // equality test, not an ordering.
            if (!(aobject is DesignStandardDefinitionFolderTreeNodeModel))
            {
                return -1;
            }
            else
            {
                DesignStandardDefinitionFolderTreeNodeModel tnode = (DesignStandardDefinitionFolderTreeNodeModel)(aobject);
                if ((tnode.Label == this.Label) && tnode.Parent == this.Parent)
                {
                    if (tnode.Identifier.Equals(this.Identifier))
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
        /// Gets or Sets the Label
        /// </summary>
        /// <value>The label.</value>
        public override string Label
        {
            get
            {
                // The label is stored on the wrapped definition, so renaming the node renames the
                // definition's StandardLabel.
                return this.DesignStandardDefinition.StandardLabel;
            }
            set
            {
                this.DesignStandardDefinition.StandardLabel = value;
            }
        }
    
        /// <summary>
        /// Gets the index of the Image
        /// </summary>
        /// <value>The image index.</value>
        public override int ImageIndex
        {
            get
            {
                // Folders always use the Folder image, whereas a definition node's image depends
                // on whether its manager is editable.
                return (int)DesignStandardLibraryDocumentImageIndex.Folder;
            }
        }
    }
}
