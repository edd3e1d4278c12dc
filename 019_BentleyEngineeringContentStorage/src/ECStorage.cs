/*
 * Serves as the base for storages and keeps a name, description and type as plain settable
 * strings, plus an attribute dictionary and a context object that are created once in the
 * constructor. Subclasses can override any property. Only the spatial reference property has no
 * backing field.
 */
using System;
using System.Collections;

using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.EngineeringContent.Storage
{
    /// <summary>
    /// Base class of all storages, containing basic properties and methods.
    /// </summary>
    public class ECStorage : MarshalByRefObject, IECStorage
    {
        /// <summary>
        /// The constructor fills this with a Hashtable, and the property exposes it without a
        /// setter, so callers edit its entries rather than replace it.
        /// </summary>
        protected IDictionary m_applicationAttributes;
        protected IECStorageContext m_context;

        protected string m_name;
        protected string m_description;
        protected string m_type;


        virtual public string Name
        {
            get { return m_name; } 
            set { m_name = value; }
        }

        virtual public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        virtual public string Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        virtual public IDictionary ApplicationAttributes
        {
            get { return m_applicationAttributes; }
        }
    
        virtual public IECStorageContext Context
        {
            get { return m_context; }
        }

        virtual public IOgcSpatialReference DefaultSpatialReference
        {
            // The getter returns null and the setter discards its value unless a subclass
            // overrides both.
            get { return null; }
            set { }
        }

        public ECStorage()
        {
            m_applicationAttributes = new Hashtable();
            m_context = new ECStorageContext();

            // These start as empty strings rather than null, so the getters return "" until they
            // are assigned.
            m_name = string.Empty;
            m_description = string.Empty;
            m_type = string.Empty;
        }

    } // ECStorage
} // Bentley.EngineeringContent.Storage
