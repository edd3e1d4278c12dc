using System;
using Bentley.Geometry;

namespace Bentley.Civil.MX.ModelFile
{
    /// <summary>
    /// Represents the name change event data.
    /// </summary>
    public class RenameEventArgs : EventArgs
    {
        /// <summary>
        /// Set once by the constructor; there is no setter, so handlers receive the new name
        /// read-only.
        /// </summary>
        private string _newName;

        public RenameEventArgs(string value)
        {
            _newName = value;
        }

        /// <summary>
        /// New Name
        /// </summary>
        public string NewName
        {
            get { return _newName; }
        }
    }
}
