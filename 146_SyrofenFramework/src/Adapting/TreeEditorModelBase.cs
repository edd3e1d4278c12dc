/*
 * Provides the base for tree editor models. The public operations add, drop, remove, check and
 * relabel each call an abstract ...Basic hook inside try/catch, show any exception message as a
 * warning through the optional message handler, and raise the matching event only on success,
 * except SetChecked, which raises its event either way. Node paths are computed before the tree is
 * changed wherever an event needs the old position. Selection is tracked along with the previous
 * selection, and any change raises a selection event. Subclasses supply the tree structure, the
 * permission rules and the real mutations through the abstract members.
 */
using System;

using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Framework.Adapting
{
	public abstract class TreeEditorModelBase : ITreeEditorModel
	{
        /// <summary>
        /// May be null; ShowWarning then discards every message, so failures surface only through
        /// the return values.
        /// </summary>
        private IMessageHandler m_imessagehandler;

        /// <summary>
        /// Protected, so subclasses can assign it directly, which bypasses the setter's
        /// previous-selection bookkeeping and its event.
        /// </summary>
        protected ITreeNodeModel m_selectedNodeModel;
        private ITreeNodeModel m_previousSelectedNodeModel;

		public abstract bool SupportsCheckBoxes
		{
			get;
		}
		public abstract bool SupportsDragDrop
		{
			get;
		}
		
		public abstract bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel);
		public abstract bool AllowEdit(ITreeNodeModel anodeModel);
		public abstract bool AllowLabelEdit(ITreeNodeModel anodeModel);
		public abstract bool AllowNew(ITreeNodeModel aparentNodeModelOrNull);
		public abstract bool AllowRemove(ITreeNodeModel anodeModel);
		public abstract string Label
		{
			get;
		}
		public abstract int Commit();
		public abstract bool IsDirty
		{
			get;
		}
				
		public abstract ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull);
		public abstract bool GetChecked(ITreeNodeModel anodeModel);
		public abstract ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel);
		public abstract bool GetHasChildren(ITreeNodeModel anodeModel);
		public abstract int GetIndexOfImage(ITreeNodeModel anodeModel);
		public abstract bool GetInitiallyExpanded(ITreeNodeModel anodeModel);
		public abstract string GetLabel(ITreeNodeModel anodeModel);
		public abstract ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel);
		public abstract ITreeNodeModel[] GetRootTreeNodeModels();
		public abstract void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded);
		protected abstract ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype);
		protected abstract void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel);
		protected abstract ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel);
		protected abstract bool RemoveElementBasic(ITreeNodeModel anodeModel);
		protected abstract void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked);
		protected abstract bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel);
		protected abstract bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror);

		public TreeEditorModelBase(IMessageHandler aimessagehandler)
		{
			m_imessagehandler = aimessagehandler;
		}

		public virtual void Dispose()
		{
		}

		/// <summary>
		/// The setter acts only when the new value is a different reference; it records the old
		/// selection before replacing it, so the event receives both the new node and the old one.
		/// </summary>
		public ITreeNodeModel SelectedNodeModel
        {
            get { return m_selectedNodeModel; }
            set 
            {
                if (value != m_selectedNodeModel)
                {
                    m_previousSelectedNodeModel = m_selectedNodeModel;
                    m_selectedNodeModel = value;
                    OnTreeNodeSelectionChanged(m_selectedNodeModel, m_previousSelectedNodeModel);
                }
            }
        }

		#region Element Operations (7)
		/// <summary>
		/// A success requires AddElementBasic to return a non-null node; an exception becomes a
		/// warning and a false result. The parent path is taken after the add, and a null parent,
		/// meaning root level, gives an empty path in the event.
		/// </summary>
		public bool AddElement(ITreeNodeModel aparentNodeModel, int atype)
		{
			ITreeNodeModel itreenodemodelAdded = null;
            
			try
			{
				itreenodemodelAdded = AddElementBasic(aparentNodeModel, atype);
			}
			catch (Exception e)
			{
				ShowWarning(e.Message);
			}

			if (itreenodemodelAdded != null)
			{
				OnTreeNodeAdded(GetNodeModelPath(aparentNodeModel), itreenodemodelAdded);
			}

			return itreenodemodelAdded != null;
		}

		public bool DropElement(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
		{
			// All three paths are captured before the drop, because the move changes the source
			// node's parent and path; the event reports the old parent path, the old path and the
			// target path.
			ITreeNodeModel []nodepathSource = GetNodeModelPath(asourceNodeModel);
			ITreeNodeModel []nodepathSourceParent = GetParentNodeModelPath(asourceNodeModel);
			ITreeNodeModel []nodepathTarget = GetNodeModelPath(atargetNodeModel);
			// Success is assumed unless DropElementBasic throws, since that hook returns nothing.
			bool dropsuccessful = true;

			try
			{
				this.DropElementBasic(asourceNodeModel, atargetNodeModel);
			}
			catch (Exception e)
			{
			    dropsuccessful = false;
				this.ShowWarning(e.Message);
			}

            if (dropsuccessful)
			{
				OnTreeNodeMoved(nodepathSourceParent, nodepathSource, nodepathTarget, asourceNodeModel);
			}

			return dropsuccessful;
		}

		/// <summary>
		/// By default the expanded and selected images are the same as the normal image; subclasses
		/// override these to show different ones.
		/// </summary>
		public virtual int GetIndexOfExpandedImage(ITreeNodeModel anodeModel)
		{
			return this.GetIndexOfImage(anodeModel);
		}

		public virtual int GetIndexOfSelectedImage(ITreeNodeModel anodeModel)
		{
			return this.GetIndexOfImage(anodeModel);
		}

		/// <summary>
		/// A null node stands for the level above the roots and yields an empty path; any other
		/// node is resolved by the subclass's GetNodeModelPathBasic.
		/// </summary>
		public ITreeNodeModel[] GetNodeModelPath(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
			{
				return new TreeNodeModel[0];
			}
			else
			{
				return GetNodeModelPathBasic(anodeModel);
			}
		}

		public bool RemoveElement(ITreeNodeModel anodeModel)
		{
			// Both paths are taken before the removal, while the node is still in the tree.
			ITreeNodeModel []itreenodemodelreturnPath = GetNodeModelPath(anodeModel);
			ITreeNodeModel []itreenodemodelParentPath = GetParentNodeModelPath(anodeModel);

            bool removeSuccessful = true;
			try 
			{
				// The before-removal event is raised inside the try, so if a handler throws, the
				// removal is skipped and a warning is shown; if RemoveElementBasic returns false,
				// the removal fails with no warning.
				OnBeforeTreeNodeRemoved(itreenodemodelParentPath, itreenodemodelreturnPath);
				removeSuccessful =RemoveElementBasic(anodeModel);

			}
			catch (Exception e)
			{
			    removeSuccessful = false;
				ShowWarning(e.Message);
			}

			if (removeSuccessful)
			{
				OnTreeNodeRemoved(itreenodemodelParentPath, itreenodemodelreturnPath);
			}

			return removeSuccessful;
		}
		public void SetChecked(ITreeNodeModel anodeModel, bool aboolchecked)
		{
			// Does nothing if the node is already in the requested state; when SetCheckedBasic
			// throws, the warning is shown but CheckChanged is still raised, so listeners re-read
			// the real state.
			if (GetChecked(anodeModel) != aboolchecked)
			{
				try
				{
					SetCheckedBasic(anodeModel, aboolchecked);
				}
				catch (Exception e)
				{
					ShowWarning(e.Message);
				}
				OnTreeNodeChanged(GetNodeModelPath(anodeModel), TreeNodeChangedType.CheckChanged);
			}
		}

		public bool SetLabel(ITreeNodeModel anodeModel, string alabel)
		{
			string errorMessage = null;

			// ValidateLabel reports its error text through the ref argument; a rejected label
			// shows that text and never reaches SetLabelBasic.
			if (!ValidateLabel(anodeModel, alabel, ref errorMessage))
			{
				ShowWarning(errorMessage);
				return false;
			}

            bool result = true;
			try
			{
				result = SetLabelBasic(anodeModel, alabel);
			}
			catch (Exception e)
			{
				ShowWarning(e.Message);
                result = false;
			}
            if (result)
            {
				OnTreeNodeChanged(GetNodeModelPath(anodeModel), TreeNodeChangedType.LabelChanged);
            }
            return result;
		}
		#endregion Element Operations
		#region Events&EventRaisers (3)

        public event TreeNodeSelectionChangedEventHandler TreeNodeSelectionChanged;

        /// <summary>
        /// Uses the stored previous selection, which is useful after a subclass has assigned
        /// m_selectedNodeModel directly.
        /// </summary>
        protected void OnTreeNodeSelectionChanged(ITreeNodeModel anodeModel)
        {
            OnTreeNodeSelectionChanged(anodeModel, m_previousSelectedNodeModel);
        }

        protected void OnTreeNodeSelectionChanged(ITreeNodeModel anodeModel, ITreeNodeModel previousNodeModel)
        {
            if (TreeNodeSelectionChanged != null)
            {
                TreeNodeSelectionChanged(this, new TreeNodeSelectionChangedEventArgs(anodeModel, previousNodeModel));
            }
        }

		public event TreeNodeAddedEventHandler TreeNodeAdded;

		protected void OnTreeNodeAdded(ITreeNodeModel[] aparentPath, ITreeNodeModel anodeModel)
		{
			if (TreeNodeAdded != null)
			{
				TreeNodeAdded(this, new TreeNodeAddedEventArgs(aparentPath, anodeModel));
			}
		}
        public event TreeNodeChangedEventHandler TreeNodeChanged;

		protected void OnTreeNodeChanged(ITreeNodeModel[] anodePath, TreeNodeChangedType atreeNodeChangedType)
		{
			if (TreeNodeChanged != null)
			{
				TreeNodeChanged(this, new TreeNodeChangedEventArgs(anodePath, atreeNodeChangedType));
			}
		}
        public event TreeNodeRemovedEventHandler TreeNodeRemoved;

		protected void OnTreeNodeRemoved(ITreeNodeModel[] aparentPath, ITreeNodeModel[] anodePath)
		{
			if (TreeNodeRemoved != null)
			{
				TreeNodeRemoved(this, new TreeNodeRemovedEventArgs(aparentPath, anodePath));
			}
		}

        public event TreeNodeRemovedEventHandler BeforeTreeNodeRemoved;

        protected void OnBeforeTreeNodeRemoved(ITreeNodeModel[] aparentPath, ITreeNodeModel[] anodePath)
        {
            if (BeforeTreeNodeRemoved != null)
            {
                BeforeTreeNodeRemoved(this, new TreeNodeRemovedEventArgs(aparentPath, anodePath));
            }
        }


        public event TreeNodeMovedEventHandler TreeNodeMoved;

        protected void OnTreeNodeMoved(ITreeNodeModel[] oldParentPath, ITreeNodeModel[] oldPath, ITreeNodeModel[] newParentPath,
            ITreeNodeModel nodeModel)
        {
            if (TreeNodeMoved != null)
            {
                TreeNodeMoved(this, new TreeNodeMovedEventArgs(oldParentPath, oldPath, newParentPath, nodeModel));
            }
        }

		#endregion Events&EventRaisers
		#region Convenience Methods (1)

		/// <summary>
		/// Every warning in this class goes through this method, which drops it silently when no
		/// message handler was supplied.
		/// </summary>
		protected void ShowWarning(string astringMessage)
		{
			if (m_imessagehandler != null)
			{
				m_imessagehandler.ShowWarning(astringMessage);
			}
		}

		#endregion Convenience Methods
	}
}
