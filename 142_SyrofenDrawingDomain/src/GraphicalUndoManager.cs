/*
 * Extends the base undo manager with two ways of grouping actions, plus notifications about them.
 * Begin opens one composite action that collects every action added until End pushes it onto the
 * base stack as a single step, or Cancel undoes and drops it. Mark and Back work differently: they
 * count the actions pushed or redone after Mark, so that Back can undo that many steps at once.
 * Each push, undo and redo is also reported to an optional IUndoableActionEvents receiver, and the
 * creation and addition of composite actions raise paired events.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Drawing.Domain
{
   public class GraphicalUndoManager : Syrofen.Framework.Support.UndoManager
   {
      /// <summary>
      /// Optional receiver of action, completion, undo and redo notifications; each call to it is
      /// skipped while it is null.
      /// </summary>
      private IUndoableActionEvents m_undoableActionEvents;
      /// <summary>
      /// Holds one entry per action pushed or redone since Mark. Only the count is used: Back reads
      /// it and Undo pops one entry. The 100 is an initial capacity, not a limit.
      /// </summary>
      private ArrayList m_markedActions = new ArrayList( 100 );
      private bool m_marked;
      
      /// <summary>
      /// While this is true, AddAction, Undo and Redo are routed to m_compositeAction instead of
      /// the base stack.
      /// </summary>
      private bool m_composite;
      private Syrofen.Framework.Support.CompositeUndoableAction m_compositeAction;

      /// <summary>
      /// Pairs the two events. After a composite is reported as created, further created events are
      /// suppressed until an added event clears this flag. An added event is raised only if a
      /// created event came first.
      /// </summary>
      private bool m_compositeUndoableActionCreatedButNotAdded = false;

      public event EventHandler<CompositeUndoableActionEventArgs> CompositeUndoableActionCreated;
      public event EventHandler<CompositeUndoableActionEventArgs> CompositeUndoableActionAdded;

      [SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0" )]
      public GraphicalUndoManager(int amaxlevels)
         : base( amaxlevels )
      {
      }

      //Mark / Back pair is a lightweight way to group the undoable actions that are performed externally,
      //not within the enclosing undoable action / composite undoable action.
      //This approach pushes the logic to the undo managers and doesn't require that IUndoable actions are
      //grouped when placed on undo/redo stack.
      //"Mark" action records the state of the stack (how many undoable actions were placed since last reset).
      //Back, undoes the number of recorded actions that took place since the "Mark" action.
      //Then the recorded marked undoable actions are removed
      //if "Mark" is called without calling "Back "previous marks are removed.
      public bool Mark()
      {
         MarkedActions.Clear();
         // From here on, AddAction and Redo append one entry per step.
         isMarked = true;
         return true;
      }

       [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "Syrofen.Support.Support.TextManager.Current")]
       [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
      public bool Back()
      {
         // Undoes as many steps as were counted. For example, Mark, then three AddAction calls and
         // one Undo, leave two entries, so Back undoes two steps. Clearing and unmarking
         // afterwards stops later actions from being counted.
         bool returnValue = Undo( MarkedActions.Count );
         MarkedActions.Clear();
         isMarked = false;
         return returnValue;
      }

       [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "Syrofen.Support.Support.TextManager.Current")]
       [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
      public bool Begin()
      {
          this.m_compositeAction = null;
         // Creating through the base factory bypasses the override below, so Begin raises no
         // created event and leaves the pairing flag untouched.
         m_compositeAction = base.NewCompositeUndoableAction( TextManager.Current[ @"hdd.GraphicalUndoManagerBeginLabel" ] );
         isComposite = true;
         return true;
      }

       [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "Syrofen.Domain.Support.TextManager.get_Current")]
       [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "Syrofen.Framework.Support.UndoManager.NewCompositeUndoableAction(System.String)")]
       public bool End()
      {
         if( isComposite )
         {
            // The flag must be cleared before AddAction, or AddAction would add the composite into
            // itself. Once cleared, the composite takes the normal path: it goes onto the base
            // stack, counts toward a pending mark and raises the completion and added
            // notifications.
            isComposite = false;
            AddAction( CompositeAction );
            return true;
         }
         else return false;
      }

      public bool Cancel()
      {
         if( isComposite )
         {
            isComposite = false;
            // Reverses every step collected so far. The composite is never pushed, so nothing of
            // it remains to undo or redo. Without an open Begin, Cancel returns false and does
            // nothing.
            bool success = CompositeAction.Undo();
            m_compositeAction = null;
            return success;
         }
         return false;
      }

      /// <summary>
      /// This override and the next one wrap the base factory only to raise the created event. The
      /// returned composite is not kept here and does not switch on composite mode.
      /// </summary>
      public override CompositeUndoableAction NewCompositeUndoableAction( string description )
      {
         CompositeUndoableAction compositeUndoableAction = base.NewCompositeUndoableAction( description );
         OnCompositeUndoableActionCreated( compositeUndoableAction );

         return compositeUndoableAction;
      }

      public override CompositeUndoableAction NewCompositeUndoableAction(string description, CompositeDomainElementEventChannel batchEventChannel)
      {
          CompositeUndoableAction compositeUndoableAction = base.NewCompositeUndoableAction(description, batchEventChannel);
          OnCompositeUndoableActionCreated(compositeUndoableAction);

          return compositeUndoableAction;
      }

      /// <summary>
      /// Builds the drawing-specific composite directly rather than through the base factory, then
      /// raises the same created event.
      /// </summary>
      public virtual CompositeDrawingUndoableAction NewCompositeDrawingUndoableAction( string description, IDrawingControl drawingControl, bool doRefresh )
      {
         CompositeDrawingUndoableAction compositeUndoableAction = new CompositeDrawingUndoableAction( description, drawingControl, doRefresh );
         OnCompositeUndoableActionCreated( compositeUndoableAction );

         return compositeUndoableAction;
      }

      public virtual CompositeDrawingUndoableAction NewCompositeDrawingUndoableAction(string description, CompositeDomainElementEventChannel batchEventChannel, IDrawingControl drawingControl, bool doRefresh)
      {
          CompositeDrawingUndoableAction compositeUndoableAction = new CompositeDrawingUndoableAction(description, batchEventChannel, drawingControl, doRefresh);
          OnCompositeUndoableActionCreated(compositeUndoableAction);

          return compositeUndoableAction;
      }

      public override void AddAction( IUndoableAction aaction )
      {
         // Inside Begin/End, each action goes into the open composite; it is neither reported to
         // the receiver nor counted for a mark.
         if( isComposite )
         {
            CompositeAction.AddAction( aaction );
            OnCompositeUndoableActionAdded( CompositeAction );
         }
         else
         {
            // The entry is recorded before the push, so it holds LastLevel as it stood before this
            // action.
            if( isMarked )
               MarkedActions.Add( LastLevel );
            base.AddAction( aaction );
            OnAction();
            // A composite arriving here is a finished group, so completion and the added event are
            // raised at once; plain actions wait for ActionCompleted.
            if( aaction is CompositeUndoableAction )
            {
               OnActionCompleted();
               OnCompositeUndoableActionAdded( (CompositeUndoableAction)aaction );
            }
         }
      }

      /// <summary>
      /// The argument is ignored; this only forwards the completion to the receiver.
      /// </summary>
      public override void ActionCompleted( IUndoableAction aaction )
      {
         OnActionCompleted();
      }

      public override bool Redo()
      {
         // Inside an open composite, undo and redo act on the composite's own steps and always
         // report success.
         if( isComposite )
         {
            CompositeAction.RedoAction();
            return true;
         }
         else
         {
            // Redoing while marked counts as one more step for Back to undo.
            if( isMarked )
               MarkedActions.Add( LastLevel );
            OnRedoAction();
            return base.Redo();
         }
      }

      public override void Reset()
      {
         // Drops an open composite without undoing its steps, unlike Cancel.
         if( isComposite ) m_compositeAction = null;
         isComposite = false;
         if( isMarked )
            MarkedActions.Clear();
         m_marked = false;
         base.Reset();
      }

      public override bool Undo()
      {
         if( isComposite )
         {
            CompositeAction.UndoAction();
            return true;
         }
         else
         {
            if( isMarked )
            {
               // Each undo while marked takes back one counted step; two counted steps followed by
               // an Undo leave one for Back. Undoing with no entries left ends the mark.
               if( MarkedActions.Count > 0 )
               {
                  MarkedActions.RemoveAt( MarkedActions.Count - 1 );
               }
               else
                  m_marked = false;
            }
            OnUndoAction();
            return base.Undo();
         }
      }
      public IUndoableActionEvents UndoableActionEvents
      {
         get
         {
            return m_undoableActionEvents;
         }
         set
         {
            m_undoableActionEvents = value;
         }
      }
      private bool isMarked
      {
         get
         {
            return m_marked;
         }
         set
         {
            m_marked = value;
         }
      }
      private ArrayList MarkedActions
      {
         get
         {
            return m_markedActions;
         }
      }
      private bool isComposite
      {
         get
         {
            return m_composite;
         }
         set
         {
            m_composite = value;
         }
      }
      private CompositeUndoableAction CompositeAction
      {
         get
         {
            return m_compositeAction;
         }
      }

      private bool CompositeUndoableActionCreatedButNotAdded
      {
         get { return m_compositeUndoableActionCreatedButNotAdded; }
         set { m_compositeUndoableActionCreatedButNotAdded = value; }
      }
      /// <summary>
      /// This helper and the three after it each forward one notification to the receiver when one
      /// is set.
      /// </summary>
      private void OnAction()
      {
         if( m_undoableActionEvents != null )
            m_undoableActionEvents.OnAction();
      }
      private void OnActionCompleted()
      {
         if( m_undoableActionEvents != null )
            m_undoableActionEvents.OnActionCompleted();
      }
      private void OnUndoAction()
      {
         if( m_undoableActionEvents != null )
            m_undoableActionEvents.OnUndoAction();
      }
      private void OnRedoAction()
      {
         if( m_undoableActionEvents != null )
            m_undoableActionEvents.OnRedoAction();
      }

      /// <summary>
      /// For example, two creations in a row raise only one created event. The next added
      /// notification raises one added event and re-arms both.
      /// </summary>
      private void OnCompositeUndoableActionCreated( CompositeUndoableAction compositeUndoableAction )
      {
         if( CompositeUndoableActionCreated != null && CompositeUndoableActionCreatedButNotAdded == false)
            CompositeUndoableActionCreated( this, new CompositeUndoableActionEventArgs( compositeUndoableAction ) );

         CompositeUndoableActionCreatedButNotAdded = true;
      }
      private void OnCompositeUndoableActionAdded( CompositeUndoableAction compositeUndoableAction )
      {
         if( CompositeUndoableActionAdded != null && CompositeUndoableActionCreatedButNotAdded == true)
            CompositeUndoableActionAdded( this, new CompositeUndoableActionEventArgs( compositeUndoableAction ) );

         CompositeUndoableActionCreatedButNotAdded = false;
      }
   }
}
