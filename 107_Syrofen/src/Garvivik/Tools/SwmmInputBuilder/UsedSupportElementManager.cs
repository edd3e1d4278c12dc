using System;
using Syrofen.Support.Support;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    /// <summary>
    /// This class keeps track of which support elements are used.
    /// </summary>
    public class UsedSupportElementManager
    {
        /// <summary>
        /// Created on first access to Instance. The IDs it holds last until DisposeInstance is
        /// called.
        /// </summary>
        private static UsedSupportElementManager _Instance;
        private Hashset _UsedSupportElements = new Hashset();

        private UsedSupportElementManager() { }

        public static UsedSupportElementManager Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new UsedSupportElementManager();
                }

                return _Instance;
            }
        }

        public void AddSupportElementID(int id)
        {
            // A duplicate ID is stored only once.
            if (!_UsedSupportElements.Contains(id))
            {
                _UsedSupportElements.Add(id);
            }
        }

        public bool IsUsed(int elementID)
        {
            return _UsedSupportElements.Contains(elementID);
        }

        /// <summary>
        /// Allows the GC to reclaim memory used by the UsedSupportElmentManager.
        /// </summary>
        public static void DisposeInstance()
        {
            // The next access to Instance creates a new, empty manager. Any reference taken
            // earlier still points to the old one and keeps its IDs.
            _Instance = null;
        }
    }
}
