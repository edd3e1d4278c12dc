#region Namespaces

using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;

#endregion

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Undoable action for copying elements.
    /// </summary>
    public class UndoableDomainElementCopyAction : UndoableDomainElementActionBase
    {
        #region Constructors

        /// <summary>
        /// The label is applied only when no initializer delegate is set.
        /// </summary>
        public UndoableDomainElementCopyAction( int elementTypeID, IModelingElementManager amanager, DomainElementEventChannel channel, IDomainProject project, string label, int originalElementID)
            : this( elementTypeID, amanager, channel, project, originalElementID )
        {
            m_elementLabel = label;
        }

        public UndoableDomainElementCopyAction(int elementTypeID, IModelingElementManager amanager, DomainElementEventChannel channel, IDomainProject project, InitializeCopiedElementDelegate initializeNewElement, int originalElementID)
            : this(elementTypeID, amanager, channel, project, originalElementID)
        {
            m_delegateInitializeCopiedElement = initializeNewElement;
        }

        public UndoableDomainElementCopyAction(int elementTypeID, IModelingElementManager amanager, DomainElementEventChannel channel, IDomainProject project, int originalElementID)
            : base( channel, project)
        {
            m_elementTypeID = elementTypeID;
            m_manager = amanager;
            m_originalElementId = originalElementID;
        }
        #endregion


        #region Public Members

        /// <summary>
        /// The element id that is added.
        /// </summary>
        /// <remarks>If the action has not been executed (done or redone), the value for this member will equal -1.</remarks>
        public int ElementId
        {
            get
            {
                return m_elementid;
            }
        }

        /// <summary>
        /// A <see cref="T:System.String"/> that will describe the action within the 
        /// <see cref="IDFXDocumentChangeManager">document change manager.</see>.
        /// </summary>
        public override string Label
        {
            get
            {
                string strElementTypeLabel = string.Empty;

                // Add element type label if possible.
                if ( m_manager is IDomainElementManager )
                {
                    strElementTypeLabel = ( ( IDomainElementManager )m_manager ).DomainElementType().Label + " ";
                }

                // The label reads the copy by its id, so it is only meaningful once the copy
                // exists. Before that the id is -1.
                return TextManager.Current[ "copyElement",
                    strElementTypeLabel + m_elementid + ":" + m_manager.Element( m_elementid ).Label ];
            }
        }

        #endregion


        #region Detailed Members

        #region Instance Variables

        /// <summary>
        /// The element ID for the new element.
        /// </summary>
        protected int m_elementid = -1;

        /// <summary>
        /// The source element; it is read only by Copy in DoActionBasic.
        /// </summary>
        protected int m_originalElementId = -1;

        /// <summary>
        /// The manager used to manage the element.
        /// </summary>
        protected IModelingElementManager m_manager;

        /// <summary>
        /// Proxy for the manager.
        /// </summary>
        protected IDomainElementManager DomainElementManager
        {
            get
            {
                return m_manager as IDomainElementManager;
            }
        }

        private int m_elementTypeID;
        private string m_elementLabel;
        private InitializeCopiedElementDelegate m_delegateInitializeCopiedElement;
    
        #endregion  // Instance Variables


        #region Overrides

        /// <summary>
        /// Handles behavior specific to each type of UndoableDomainElementActionBase.
        /// </summary>
        protected override void DoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Copying element");

            // Copy returns a new id for the duplicate, and redo and undo act on that id, never on
            // the original.
            m_elementid = m_manager.Copy(m_originalElementId);

            // An initializer delegate takes precedence over the label; with neither set, the copy
            // keeps whatever label Copy produced.
            if ( this.InitializeCopiedElementDelegate != null )
            {
                //Seems natural to use the initializer if there is one.
                this.InitializeCopiedElementDelegate( m_elementid );
            }
            else if ( m_elementLabel != null )
            {
                // Replicates the "UndoableDomainElementModifyAction" subclass.
                ((IEditField)m_manager.ModelingElementField( "Label" )).SetValue( m_elementid, m_elementLabel );
            }
        }


        /// <summary>
        /// DoActionComplete
        /// </summary>
        protected override void DoActionComplete()
        {
            base.DoActionComplete();
        }


        /// <summary>
        /// DoActionStart
        /// </summary>
        protected override void DoActionStart()
        {
            base.DoActionStart();
        }

        /// <summary>
        /// DoSucceeded
        /// </summary>
        protected override void DoSucceeded()
        {
            HmIDCollection elementids = new HmIDCollection( 1 );
            elementids.Add( m_elementid );
            // The notification matches the state being completed: doing sends added, redoing sends
            // restored, and undoing sends removed. Any other state sends nothing.
            switch ( m_undoActionState )
            {
                case UndoableActionState.DoingAction:
                    DomainElementEventChannel.NotifyElementsAdded( m_elementTypeID, elementids, Project );
                    break;

                case UndoableActionState.RedoingAction:
                    DomainElementEventChannel.NotifyElementsRestored( m_elementTypeID, elementids, Project );
                    break;

                case UndoableActionState.UndoingAction:
                    DomainElementEventChannel.NotifyElementsRemoved( m_elementTypeID, elementids, Project );
                    break;

                default:
                    break;

            }

            base.DoSucceeded();
        }

        /// <summary>
        /// RedoActionBasic
        /// </summary>
        protected override void RedoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Redoing copy element " + m_elementid);

            // Redo restores the same id instead of copying again, so later undos and notifications
            // refer to one element.
            m_manager.Restore(m_elementid);
        }

        /// <summary>
        /// UndoActionBasic
        /// </summary>
        protected override void UndoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Undoing copy element " + m_elementid);

            // Undo deletes only the copy; the original element is not touched.
            m_manager.Delete( m_elementid );
        }

        #endregion

        #region Details

        /// <summary>
        /// The delegate used to initialize new elements.
        /// </summary>
        private InitializeCopiedElementDelegate InitializeCopiedElementDelegate
        {
            get
            {
                return m_delegateInitializeCopiedElement;
            }
        }

        #endregion  // Details

        #endregion
    }
}
