// Stand-in for the maker's application settings store: settings held in memory by name.
using System.Collections.Generic;
using Bentley.DesignSync.Interfaces;

namespace Bentley.DesignSync
{
    public class ApplicationSettings : IApplicationSettings<string, object>
    {
        private readonly Dictionary<string, object> m_settings = new Dictionary<string, object>();

        /// <summary>The setting of that name, or null.</summary>
        public object this[string key]
        {
            get
            {
                object value;
                return m_settings.TryGetValue(key, out value) ? value : null;
            }
            set { m_settings[key] = value; }
        }
    }
}
