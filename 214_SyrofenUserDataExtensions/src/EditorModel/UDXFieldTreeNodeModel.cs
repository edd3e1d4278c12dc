/*
 * Tree node model for a single user-data-extension field, always a leaf under a
 * domain-element-type node. The constructor looks up the field's element by index, in either the
 * node's own element manager or the project's shared manager. It then writes the shared flag onto
 * that element. The label, shared and new state and the icon are all read from that element.
 * Setting the label writes through to the element and fills in an empty name. CompareTo reports
 * only equal (0) or different (-1).
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.UserDataExtensions.Domain;
using Syrofen.UserDataExtensions.Application;
using Syrofen.Support.Support;

namespace Syrofen.UserDataExtensions.EditorModel
{
    public class UDXFieldTreeNodeModel : UDXTreeNodeModelBase
    {
        #region Private Member Variables
        /// <summary>
        /// Element fetched once in the constructor; every property reads through it.
        /// </summary>
        private UDXElement m_elementUDX;
        /// <summary>
        /// Set by the tree editor model when it removes this field; nothing in this class reads it
        /// besides the IsDeleted property.
        /// </summary>
        private bool m_boolIsDeleted = false;
        /// <summary>
        /// Indexes into the tree's image list, chosen by ImageIndex from the element's IsNew and
        /// IsShared flags; the tree editor model uses index 4 for unavailable types.
        /// </summary>
        private const int NewFieldIconIndex = 0;
        private const int SharedFieldIconIndex = 1;
        private const int CommittedFieldIconIndex = 2;
        private const int CommittedSharedFieldIndex = 3;
        #endregion

        #region Constructors

        /// <summary>
        /// Builds a node for a non-shared field.
        /// </summary>
        public UDXFieldTreeNodeModel(UDXProject aproject, UDXElementManager amanagerUDX, int aintId, ITreeNodeModel anodeParent)
            : this(aproject, amanagerUDX, aintId, anodeParent, false)
		{
		}

        public UDXFieldTreeNodeModel(UDXProject aproject, UDXElementManager amanagerUDX, int aintId, ITreeNodeModel anodeParent, bool aboolShared)
            : base(anodeParent, aproject, amanagerUDX, TreeNodeType.UserDataExtensionField, aintId) 
        {
            // aintId is the element's index within whichever manager is picked here.
            if (!aboolShared)
            {
                m_elementUDX = UDXElementManager.ElementAt(aintId);
            }
            else
            {
                m_elementUDX = SharedUDXManager.ElementAt(aintId);
            }
            // The shared flag is stored on the element itself, so anything else holding the same
            // element sees it too.
            UDXElement.IsShared = aboolShared;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Only the identifier behind Index changes; the element fetched in the constructor stays
		/// the same.
		/// </summary>
		public void ResetIndex(int aintIndex)
		{
            Identifier = aintIndex;
		}


        /// <summary>
        /// Controls whether a specific instance of the tree node supports drop.
        /// If you override this method and return false, your override implementation will be used.
        /// </summary>
        /// <param name="asourceNodemodel">The item being dragged, or if more than one item is being dragged, the first item in the list.</param>
        /// <param name="atargetNodeModel">The node immediately under the mouse cursor during dragging.</param>
        /// <returns>True if the tree node allows drop for the specified drag source and target node; otherwise false.</returns>
        public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
        {
            return false;
        }

        public override bool AllowEdit()
        {
            return true;
        }

        public override bool AllowLabelEdit()
        {
            return true;
        }

        public override bool AllowNew()
        {
            return false;
        }

        public override bool AllowRemove()
        {
            return true;
        }

        /// <summary>
        /// A field is a leaf, so it returns an empty array rather than null.
        /// </summary>
        public override ITreeNodeModel[] GetChildren()
        {
            ITreeNodeModel[] childNodeModels = new UDXFieldTreeNodeModel[0];
            return childNodeModels;
        }

        public override bool HasChildren()
        {
            return false;
        }

        public UDXElement GetUDXElement()
        {
            return UDXElement;
        }

        /// <summary>
        /// TreeNodeModel comparison, does not compare IElements or branches of the tree.
        /// </summary>
        /// <param name="aobject">The object to compare against.</param>
        /// <returns>The comparison result.</returns>
        public override int CompareTo(object aobject)
        {
            // Only 0 or -1 is ever returned, so this works as an equality test rather than as an
            // ordering for sorting.
            if (aobject == null)
            {
                return -1;
            }

            if (aobject != null && GetType() != aobject.GetType())
            {
                return -1;
            }

            if (Type != ((ITreeNodeModel)aobject).Type)
            {
                return -1;
            }

            UDXFieldTreeNodeModel oUDXTreeNodeModel = (UDXFieldTreeNodeModel)aobject;
            // Equal means the same label, index and element name, and, checked next, the same
            // shared state.
            if (!oUDXTreeNodeModel.Label.Equals(Label) ||
                !oUDXTreeNodeModel.Index.Equals(Index) || 
                !oUDXTreeNodeModel.UDXElement.Name.Equals(UDXElement.Name))
            {
                return -1;
            }
            else if (oUDXTreeNodeModel.IsShared != IsShared)
            {
                return -1;
            }

            return 0;
        }

        #endregion

        #region Properties

        public int Index
        {
            get
            {
                return (int)Identifier;
            }
        }

        public bool IsDeleted
        {
            get
            {
                return m_boolIsDeleted;
            }
            set
            {
                m_boolIsDeleted = value;
            }
        }

        public override int ImageIndex
        {
            get
            {
                // Four cases: new and shared gives 1, committed and shared gives 3, new and not
                // shared gives 0, anything else gives 2.
                if (UDXElement.IsNew && UDXElement.IsShared)
                {
                    return SharedFieldIconIndex;
                }
                else if (!UDXElement.IsNew && UDXElement.IsShared)
                {
                    return CommittedSharedFieldIndex;
                }

                if (UDXElement.IsNew)
                {
                    return NewFieldIconIndex;
                }
                else
                {
                    return CommittedFieldIconIndex;
                }
            }
        }

        public override string Label
        {
            get
            {
                return UDXElement.Label;
            }
            set
            {
                UDXElement.Label = value;
                // The name is derived only while it is empty; for example, the label "Pipe Length"
                // gives "Pipe_Length". Later label edits leave the name unchanged.
                if (UDXElement.Name == "")
                {
                    UDXElement.Name = Label.Replace(" ", "_");
                }
            }
        }

        public bool IsShared
        {
            get
            {
                return UDXElement.IsShared;
            }
        }

        public bool IsNew
        {
            get
            {
                return UDXElement.IsNew;
            }
        }

        private UDXElement UDXElement
        {
            get
            {
                return m_elementUDX;
            }
        }

        #endregion
    }
}
