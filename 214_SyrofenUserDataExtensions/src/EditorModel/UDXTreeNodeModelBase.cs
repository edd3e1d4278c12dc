using System;
using Syrofen.Framework.Adapting;
using Syrofen.UserDataExtensions.Domain;
using Syrofen.UserDataExtensions.Application;

namespace Syrofen.UserDataExtensions.EditorModel
{
    /// <summary>
    /// Common base for type and field tree nodes. It holds the parent (null for roots), the owning
    /// element manager and the project.
    /// </summary>
    public abstract class UDXTreeNodeModelBase : TreeNodeModelBase
	{
        #region Private Member Variables
        private ITreeNodeModel m_nodeParent;
        private UDXElementManager m_managerUDX;
        private UDXProject m_project;
        #endregion

        #region Constructors

        /// <summary>
        /// Stores the node type as the base type code, so TreeNodeType can cast it back.
        /// </summary>
        public UDXTreeNodeModelBase(ITreeNodeModel anodeParent, UDXProject aproject, UDXElementManager amanagerUDX, TreeNodeType atypeTreeNode, int aintId) : base((int)atypeTreeNode, aintId)
        {
			m_nodeParent = anodeParent;
            m_managerUDX = amanagerUDX;
            m_project = aproject;
		}

		#endregion

		#region Methods

        /// <summary>
        /// Controls whether a specific instance of the tree node supports drop.
        /// If you override this method and return false, your override implementation will be used.
        /// </summary>
        /// <param name="asourceNodemodel">The item being dragged, or if more than one item is being dragged, the first item in the list.</param>
        /// <param name="atargetNodeModel">The node immediately under the mouse cursor during dragging.</param>
        /// <returns>True if the tree node allows drop for the specified drag source and target node; otherwise false.</returns>
        public abstract bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel);

        public abstract bool AllowEdit();

        public abstract bool AllowLabelEdit();

        public abstract bool AllowNew();

        public abstract bool AllowRemove();

        public abstract ITreeNodeModel[] GetChildren();

        public abstract bool HasChildren();

        #endregion

        #region Properties

        public TreeNodeType TreeNodeType
        {
            get
            {
                return (TreeNodeType)Type;
            }
        }

        /// <summary>
        /// Null means a root element-type node; the tree editor relies on this to tell roots from
        /// fields.
        /// </summary>
        public ITreeNodeModel Parent
        {
            get
            {
                return m_nodeParent;
            }
        }

        public UDXElementManager UDXElementManager
        {
            get
            {
                return m_managerUDX;
            }
        }

        /// <summary>
        /// Resolved through Project on each access, so Project must be set before shared nodes are
        /// built.
        /// </summary>
        public UDXElementManager SharedUDXManager
        {
            get
            {
                return Project.SharedUDXManager;
            }
        }

        public UDXProject Project
        {
            get
            {
                return m_project;
            }
        }

        public abstract int ImageIndex
        {
            get;
        }

        public abstract string Label
        {
            get;
            set;
        }
        #endregion

    }
}
