#region Namespaces

using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using System.Collections.Specialized;

#endregion

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Undoable action for adding elements.
    /// </summary>
    public class UndoableDomainElementAddAction : UndoableDomainElementActionBase
    {
        #region Constructors

        /// <summary>
        /// Constructor for <see cref="UndoableDomainElementAddAction"/>
        /// </summary>
        public UndoableDomainElementAddAction(int elementTypeID, IModelingElementManager amanager, DomainElementEventChannel channel, IDomainProject project, string label)
            : this( elementTypeID, amanager, channel, project, label, null)
        {
            // Empty constructor.
        }

        /// <summary>
        /// Constructor for <see cref="UndoableDomainElementAddAction"/>
        /// </summary>
        public UndoableDomainElementAddAction( int elementTypeID, IModelingElementManager amanager, DomainElementEventChannel channel, IDomainProject project, string label, StringCollection gisIDs)
            : this( elementTypeID, amanager, channel, project, gisIDs)
        {
            // The label is applied only in DoActionBasic and only when no initializer delegate is
            // set.
            m_elementLabel = label;
        }

        /// <summary>
        /// Constructor for <see cref="UndoableDomainElementAddAction"/>
        /// </summary>
        public UndoableDomainElementAddAction( int elementTypeID, IModelingElementManager amanager, DomainElementEventChannel channel, IDomainProject project, InitializeNewElementDelegate initializeNewElement)
            : this( elementTypeID, amanager, channel, project )
        {
            m_delegateInitializeNewElement = initializeNewElement;
        }

        /// <summary>
        /// Constructor for <see cref="UndoableDomainElementAddAction"/>
        /// </summary>
        public UndoableDomainElementAddAction( int elementTypeID, IModelingElementManager amanager, DomainElementEventChannel channel, IDomainProject project)
            : this( elementTypeID, amanager, channel, project, (StringCollection)null)
        {
            // Empty constructor.
        }

        /// <summary>
        /// Constructor for <see cref="UndoableDomainElementAddAction"/>
        /// </summary>
        public UndoableDomainElementAddAction( int elementTypeID, IModelingElementManager amanager, DomainElementEventChannel channel, IDomainProject project, StringCollection gisIDs)
            : base( channel, project )
        {
            m_elementTypeID = elementTypeID;
            m_manager = amanager;
            m_gisIDs = gisIDs;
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
        /// <see cref="IDocumentChangeManager">document change manager.</see>.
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

                // The label reads the element by its id, so it is only meaningful after the action
                // has run. Before that the id is still -1.
                return TextManager.Current[ "addElement", 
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
        private InitializeNewElementDelegate m_delegateInitializeNewElement;
        private StringCollection m_gisIDs;

        #endregion  // Instance Variables


        #region Overrides

        /// <summary>
        /// Handles behavior specific to each type of UndoableDomainElementActionBase.
        /// </summary>
        protected override void DoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Adding element");

            // Add supplies the id, and redo and undo then reuse this same id.
            m_elementid = m_manager.Add();


            // An initializer delegate takes precedence over the label; when both are null, the
            // element keeps the label Add gave it.
            if ( m_delegateInitializeNewElement != null )
            {
                //Seems natural to use the initializer if there is one.
                m_delegateInitializeNewElement( m_elementid );
            }
            else if ( m_elementLabel != null )
            {
                // Replicates the "UndoableDomainElementModifyAction" subclass.
                ((IEditField)m_manager.ModelingElementField( "Label" )).SetValue( m_elementid, m_elementLabel );
            }

            // GIS links are written only for a non-empty collection. The manager's data set must
            // then implement IDomainDataSetGISIDLinks, or the cast throws.
            if ( m_gisIDs != null && m_gisIDs.Count > 0 )
            {
                IDomainDataSetGISIDLinks domainDataSetGISIDLinks = ( IDomainDataSetGISIDLinks )m_manager.DomainDataSet;
                domainDataSetGISIDLinks.AddGISIDsToElementID( m_elementid, m_gisIDs );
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
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Redoing add element " + m_elementid);

            // Redo restores the original id rather than adding a new element, so notifications and
            // later undos keep pointing at the same element.
            m_manager.Restore(m_elementid);

            // Undo deleted the GIS links, so redo has to write them again.
            if ( m_gisIDs != null && m_gisIDs.Count > 0 )
            {
                IDomainDataSetGISIDLinks domainDataSetGISIDLinks = ( IDomainDataSetGISIDLinks )m_manager.DomainDataSet;
                domainDataSetGISIDLinks.AddGISIDsToElementID( m_elementid, m_gisIDs );
            }
        }

        /// <summary>
        /// UndoActionBasic
        /// </summary>
        protected override void UndoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Undoing add element " + m_elementid);

            // The GIS links are deleted before the element, while its id is still valid in the
            // manager.
            if ( m_gisIDs != null && m_gisIDs.Count > 0 )
            {
                IDomainDataSetGISIDLinks domainDataSetGISIDLinks = ( IDomainDataSetGISIDLinks )m_manager.DomainDataSet;
                domainDataSetGISIDLinks.DeleteAllGISIDs( m_elementid );
            }    
            
            m_manager.Delete( m_elementid );        
        }

        #endregion

        #region Details

        /// <summary>
        /// The delegate used to initialize new elements. (This only works for newly added elements, not restored)
        /// </summary>
        protected InitializeNewElementDelegate InitializeNewElementDelegate
        {
            // The initializer runs only in DoActionBasic; redo restores the element without
            // calling it.
            get
            {
                return m_delegateInitializeNewElement;
            }
        }

        #endregion  // Details

        #endregion
    }
}
