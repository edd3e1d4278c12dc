using System;
using System.Runtime.InteropServices;

using System.Collections;
using System.Collections.Generic;
#pragma warning disable 1591 //disable warnings on XML comments not being present
namespace Bentley.GeoCoordinates
{
    /// <summary>
    /// A group like Projected, Geographic, Local. Has multiple GeoEntry
    /// </summary>
    public class GCSGroup : IEnumerable<BaseGeoCoordinateSystem>
    {
        /// <summary>
        /// Fixed at construction; the class offers no setters.
        /// </summary>
        private String                      m_name;
        private String                      m_description;

        /// <summary>
        /// Constructor, stores the name and description of the group.
        /// </summary>
        public GCSGroup(String name, String description)
        {
            m_name = name;
            m_description = description;
        }
        /// <summary>
        /// Name of the group.
        /// </summary>
        public String Name { get { return m_name; } }

        public String Description { get { return m_description; } }

        /// <summary>
        /// Returns an enumerator to the members of the group.
        /// </summary>
        public virtual IEnumerator<BaseGeoCoordinateSystem> GetEnumerator()
        {
            // A new enumerator per call, so concurrent enumerations of one group do not share
            // position.
            return new GCSMemberEnumerator(this);
        }

        /// <summary>
        /// Returns a non-generic enumerator to the members of the group.
        /// </summary>
        public virtual IEnumerator GetNonGenericEnumerator()
        {
            return this.GetEnumerator();
        }
        //More overloads from the basic interface.
        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Routed through the virtual non-generic method so subclasses can override both paths
            // at once.
            return this.GetNonGenericEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// Responsible for enumerating Gcs Group objects.
    /// </summary>
    public partial class GCSGroupEnumerator : IEnumerator<GCSGroup>
    {
        private Int32       m_currentIndex;
        private GCSGroup    m_current;

        /// <summary>
        /// Constructor, initializes the objects members.
        /// </summary>
        public GCSGroupEnumerator()
        {
            // -1 means before the first element; Current is null until a move succeeds.
            m_currentIndex = -1;
            m_current = null;
        }

        /// <summary>
        /// Gets current GCSGroup object
        /// </summary>
        public virtual GCSGroup Current
        {
            get
            {
                return m_current;
            }
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return m_current;
            }
        }

        /// <summary>
        /// Resets the current index and object to an invalid index.
        /// </summary>
        public virtual void Reset()
        {
            // Back to the before-first state, the same as a freshly constructed enumerator.
            m_currentIndex = -1;
            m_current = null;
        }

        #region IDisposable
        /// <summary>
        /// Performs the actual work of freeing managed and optionally managed resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose([MarshalAs (UnmanagedType.U1)] bool disposing)
      {
      }

        /// <summary>
        /// Dispose is overloaded from IDisposable interface for managed objects.
        /// </summary>
        public void Dispose()
        {
            // Nothing to free here; the override hook exists for derived classes.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
#pragma warning restore 1591 //disable warnings on XML comments not being present
