/*
 * Keeps a bounded, linear undo history in a list, with LastLevel pointing at the most recently
 * applied action, or -1 when none. Entries after LastLevel form the redo tail, and adding a new
 * action discards that tail first. Undo and Redo call the action and move LastLevel only on
 * success. They raise UndoStarted and UndoEnded around the call, and UndoChanged after a
 * successful move.
 */
using System;
using System.Collections;

using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
	public class UndoManager : IUndoableActionManager
	{
		public event UndoChangeHandler UndoChanged;
		public event EventHandler UndoHistoryReset;
		public event UndoStartHandler UndoStarted;
		public event UndoEndHandler UndoEnded;

		private int m_maxlevels;
		/// <summary>
		/// Index of the last applied action; -1 means nothing can be undone.
		/// </summary>
		private int m_lastlevel = -1;
		private ArrayList m_actions = new ArrayList(100);

		public UndoManager(int amaxlevels) 
		{
			m_maxlevels = amaxlevels;
		}

		public int MaxLevels
		{
			get { return m_maxlevels; }
			set { m_maxlevels = value; }
		}

        public virtual string LastActionLabel
        {
            get
            {
                if (CanUndo())
                {
                    return ActionForUndo.Label;
                }

                return String.Empty;
            }
        }

        public virtual string NextActionLabel
        {
            get
            {
                if (CanRedo())
                {
                    return ActionForRedo.Label;
                }

                return String.Empty;
            }
        }


        public virtual void AddAction(IUndoableAction aaction)
		{
			TrimToLast();
			Actions.Add(aaction);

			// Past the cap the oldest entry is dropped instead of advancing LastLevel, which then
			// already points at the new action; for example MaxLevels 3 with [a,b,c] at level 2
			// becomes [b,c,d] at level 2 after adding d.
			if (Actions.Count > MaxLevels) 
			{
				Actions.RemoveAt(0);
			}
			else 
			{
				LastLevel++;
			}
			OnUndoChanged();
		}

        public virtual void ActionCompleted(IUndoableAction aaction)
        {
        }

        public bool CanRedo()
		{
			return (LastLevel < Actions.Count-1);
		}

		public bool CanUndo()
		{
			return (LastLevel >= 0);
		}

		public virtual bool Redo()
		{
			OnUndoStarted(UndoMode.Redo);

			// Precondition: CanRedo must be true, since ActionForRedo is null when nothing can be
			// redone.
			bool boolSuccess = ActionForRedo.RedoAction();
			if (boolSuccess)
			{
				LastLevel++;
				OnUndoChanged();
			}

			OnUndoEnded(UndoMode.Redo);

			return boolSuccess;
		}

        public virtual void Reset()
        {
            //Trim to last finds where redo stops, then chops of the end of the list
            LastLevel = -1;
            TrimToLast();

            OnUndoChanged();
            OnUndoHistoryReset();
        }

		public virtual bool Undo()
		{
			OnUndoStarted(UndoMode.Undo);

			bool boolSuccess = ActionForUndo.UndoAction();
			if (boolSuccess) 
			{
				LastLevel--;
				OnUndoChanged();
			}

			OnUndoEnded(UndoMode.Undo);

			return boolSuccess;
		}

		public virtual bool Undo(int anum)
		{
			// Returns false as soon as nothing is left to undo; a step whose Undo reports failure
			// still counts toward anum.
			for (int i = 0; i < anum; i++) 
			{
				if (CanUndo()) 
				{
					Undo();
				} 
				else 
				{
					return false;
				}
			}
			return true;
		}

        public ArrayList GetActions()
        {
            // Returns the live list, so changes made by callers alter the history.
            return Actions;
        }

        public virtual CompositeUndoableAction NewCompositeUndoableAction(string description)
        {
            return new CompositeUndoableAction(description);
        }

        public virtual CompositeUndoableAction NewCompositeUndoableAction(string description,
            CompositeDomainElementEventChannel batchEventChannel)
        {
            return new CompositeUndoableAction(description, batchEventChannel);
        }

		protected int LastLevel
		{
			get { return this.m_lastlevel; }
			set { m_lastlevel = value; }
		}

		protected IUndoableAction ActionForRedo
		{
			get 
			{
				if (!CanRedo()) 
				{
					return null;
				} 
				
				// The redo action sits just after LastLevel, and the undo action is at LastLevel
				// itself.
				return (IUndoableAction)Actions[LastLevel+1];
			}
		}

		protected IUndoableAction ActionForUndo
		{
			get 
			{
				if (!CanUndo()) 
				{
					return null;
				} 
				
				return (IUndoableAction)Actions[LastLevel];
			}
		}

		protected System.Collections.ArrayList Actions
		{
			get
			{
				return this.m_actions;
			}
		}
       
		private void OnUndoStarted(UndoMode undoMode)
		{
			if (UndoStarted != null)
			{
				UndoStarted(this, new UndoEventArgs(undoMode));
			}
		}

		private void OnUndoEnded(UndoMode undoMode)
		{
			if (UndoEnded != null)
			{
				UndoEnded(this, new UndoEventArgs(undoMode));
			}
		}

		private void OnUndoChanged()
		{
			OnUndoChanged(new UndoChangedEventArgs(ActionForUndo, ActionForRedo));
		}

		protected void OnUndoChanged(UndoChangedEventArgs e)
		{
			if (UndoChanged != null)
			{
				UndoChanged(this, e);
			}
		}

		private void OnUndoHistoryReset()
		{
			if (UndoHistoryReset != null)
			{
				UndoHistoryReset(this, new EventArgs());
			}
		}

		protected void TrimToLast()
		{
			// Removes the redo tail one entry at a time; for example 5 entries at level 1 leave 2.
			while (Actions.Count > (LastLevel + 1)) 
			{
				Actions.RemoveAt(LastLevel+1);
			}
		}
	}
}
