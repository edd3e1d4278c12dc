/*
 * Keeps name-mapping entries keyed by class name; reading an absent name yields null, and
 * assigning to a name already present replaces its entry.
 */
using System.Collections.Specialized;
using Bentley.Geospatial.Support;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;

namespace Bentley.EngineeringContent.Utility
    {
    /// <summary>
    /// Basically an indexed dictionary of IECNameMappingEntry objects.
    /// </summary>
    public class ECNameMapping : IECNameMapping
    {
    /// <summary>
    /// The true argument makes keys case-insensitive, so "Pipe" and "PIPE" address one entry.
    /// </summary>
    private HybridDictionary m_entries = new HybridDictionary( true );

    public IECNameMappingEntry this[string className]
        {
        get
            {
            return m_entries[className] as IECNameMappingEntry;
            }

        set
            {
            m_entries[className] = value;
            }
        }

        public void Clear()
            {
            m_entries.Clear();
            }
    }    
    }
