#region Namespaces


using System;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using System.Globalization;

#endregion

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Class that stores the expanded state of nodes in a <see cref="TreeView"/> control.
    /// </summary>
    /// <remarks>
    /// Will hold all items that are expanded in the expanded state collection.  When writing and reading, it only 
    /// writes and reads the expanded state.  When initialized, all items should be assumed collapsed.
    /// </remarks>
    public class TreeExpandedStateManager : IStorageElement
    {

        #region Constructors

        /// <summary>
        /// Basic constructor for <see cref="TreeExpandedStateManager"/>.
        /// </summary>
        /// <param name="aiId">The ID for the expanded state manager.</param>
        public TreeExpandedStateManager( int aiId )
        {
            m_intId = aiId;
        }

        #endregion


        #region Public Members

        /// <summary>
        /// Returns the count of expanded state items stored in the <see cref="TreeExpandedStateManager"/> class.
        /// </summary>
        public int Count
        {
            get
            {
                return ExpandedNodes.Count;
            }
        }

        /// <summary>
        /// Checks to see if the a <paramref name="aoIdentifier"/> is expanded.
        /// </summary>
        /// <param name="aoIdentifier">The identifier of the expanded element</param>
        public bool GetExpanded( object aoIdentifier )
        {
            return ExpandedNodes.Contains( aoIdentifier );
        }

        /// <summary>
        /// Stores whether or not a <paramref name="aoIdentifier"/> is expanded.
        /// </summary>
        /// <param name="aoIdentifier">The identifier of the expanded item</param>
        /// <param name="aboolExpanded">Boolean determining whether or not the element is expanded</param>
        public void SetExpanded( object aoIdentifier, bool aboolExpanded )
        {
            if ( aboolExpanded )
            {
                ExpandedNodes.Add( aoIdentifier );
            }
            else
            {
                ExpandedNodes.Remove( aoIdentifier );
            }
            TraceLibrary.WriteLine( HmTraceLevel.Debug1, this, "SetExpanded", aoIdentifier + ( aboolExpanded ? " added" : " removed" ) + " (" + ExpandedNodes.Count + " expanded nodes)" );
        }

        /// <summary>
        /// Removes all items from the list of expanded nodes.
        /// </summary>
        public void ResetDefaults()
        {
            // After a reset every identifier reports collapsed until SetExpanded marks it again.
            ExpandedNodes.Clear();
        }
        #endregion


        #region Detailed Members
        #region Overrides

        #endregion
        #endregion


        #region IStorageElement Members
        public int Id
        {
            get
            {
                return m_intId;
            }
        }

        public bool LazyRead
        {
            get
            {
                // The element is always read eagerly, never deferred.
                return false;
            }
        }

        public string Name
        {
            get
            {
                return "TreeExpandedStateManager";
            }
        }

        static readonly string EXPANDED_STATE_ELEMENT_NAME = "Node";

        public int Version
        {
            get
            {
                return 2;
            }
        }

        public void PostRead()
        {
        }

        /// <summary>
        /// Will load all expanded tree nodes into the expanded state collection.
        /// </summary>
        public void Read( IStorageReadStream astream, int aiVersion )
        {
            ExpandedNodes.Clear();
            // The set is cleared before the version check, so a rejected or failed read leaves
            // every node collapsed. Only data written by a newer format version is rejected; older
            // versions are read.
            if ( aiVersion > Version )
            {
                throw new StorageVersionException( this, aiVersion );
            }

            IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)astream;

            // The Count attribute alone decides how many Node children are read. Each child must
            // be named "Node", or reading stops with a StorageException.
            int intNumberOfExpandedNodes = xmlStream.ReadIntAttribute( "Count" );
            for ( int i = 0; i < intNumberOfExpandedNodes; i++ )
            {
                xmlStream.NextContentNode();
                if ( xmlStream.Name != EXPANDED_STATE_ELEMENT_NAME )
                {
                    throw new StorageException( "Expecting: " + EXPANDED_STATE_ELEMENT_NAME );
                }

                if ( Version == 1 )
                {
                    // Read in as an integer because QueryManagement did not start storing as a string until after
                    // the 7.1 release.

                    int intExpandedNodeIdentifier = xmlStream.ReadIntAttribute( "Identifier" );
                    SetExpanded( intExpandedNodeIdentifier, true );
                }
                else
                {
                    // A missing IsGuid attribute counts as false, so the identifier is then
                    // handled as an int or a string.
                    bool isGuid = ( xmlStream.ReadBooleanAttribute( "IsGuid", false ) );
                    if ( isGuid )
                    {
                        Guid expandedNodeGuid = new Guid( xmlStream.ReadStringAttribute( "Identifier" ) );
                        SetExpanded( expandedNodeGuid, true );
                    }
                    else
                    {
                        object expandedNodeIdentifier = xmlStream.ReadStringAttribute( "Identifier" );

                        // A missing IsInt attribute counts as true. An identifier with neither
                        // flag is tried as an int first and kept as a string only if parsing
                        // fails.
                        bool isInt = ( xmlStream.ReadBooleanAttribute( "IsInt", true ) );
                        if ( isInt )
                        {
                            try
                            {
                                // NumberStyles.Any with the invariant culture also accepts padding
                                // and group separators, so " 1,000 " is read as the int 1000.
                                int intExpandedNodeIdentifier = int.Parse((string) expandedNodeIdentifier, NumberStyles.Any, CultureInfo.InvariantCulture);
                                SetExpanded(intExpandedNodeIdentifier, true);
                            }
                            catch
                            {
                                // The identifier could not be parsed as an integer, leave as a string.
                                SetExpanded(expandedNodeIdentifier, true);
                            }
                        }
                        else
                        {
                            SetExpanded( expandedNodeIdentifier, true );
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Writes expanded nodes to the stream.  Only key values are written out.  If a node is collapsed, it is not written out.
        /// </summary>
        public void Write( IStorageWriteStream astream )
        {
            IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)astream;
            // Count is written before the nodes because Read uses it to know how many Node
            // elements follow.
            xmlStream.WriteAttribute( "Count", Count );

            foreach ( object obExpanded in ExpandedNodes )
            {
                xmlStream.WriteStartElement( EXPANDED_STATE_ELEMENT_NAME );

                if ( obExpanded is int )
                {
                    // Ints are written as ints and everything else through ToString, so only ints
                    // and Guids come back as their own type; any other key type is read back as a
                    // string.
                    xmlStream.WriteAttribute( "Identifier", (int)obExpanded );
                }
                else
                {
                    xmlStream.WriteAttribute( "Identifier", obExpanded.ToString() );
                }

                // Both flags are always written so Read never has to fall back to their defaults
                // for data written here.
                xmlStream.WriteAttribute( "IsGuid", obExpanded is Guid );
                xmlStream.WriteAttribute( "IsInt", obExpanded is int );

                xmlStream.WriteEndElement();
            }
        }
        #endregion

        #region Protected Members
        #endregion
        #region Private Members
        #region Instance Variables

        private int m_intId;
        /// <summary>
        /// Only expanded identifiers are held here; an identifier that is absent reads as
        /// collapsed.
        /// </summary>
        private ISet m_isetExpanded = new Hashset();


        private ISet ExpandedNodes
        {
            get
            {
                return m_isetExpanded;
            }
        }
        #endregion
        #region Details
        #endregion
        #endregion

    }
}
