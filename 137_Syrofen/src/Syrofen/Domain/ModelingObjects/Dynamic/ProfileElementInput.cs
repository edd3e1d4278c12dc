/*
 * Looks up, per element id, a count held in the single dictionary supplied through Initialize. A
 * lookup before Initialize reaches a null field and throws NullReferenceException. An id that is
 * absent or maps to null counts as 0, so a missing entry and a stored zero look the same.
 */
#region Imports

using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain.LibraryObjects;

#endregion

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    /// <summary>
    /// ProfileElement Input.
    /// </summary>
    public class ProfileElementInput
    {
        #region Private Fields

        private IDictionary profileelementscounts;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileElementInput"/> class.
        /// </summary>
        public ProfileElementInput()
        {
        }

        #endregion

        #region Public Methods

        public void Initialize(IDictionary profileelementscount)
        {
            profileelementscounts = profileelementscount;
        }

        /// <summary>
        /// A present entry must be a boxed int, because the cast unboxes it.
        /// </summary>
        public int ProfileElementsCount(int id)
        {
            if (ProfileElementsCounts.Contains(id) &&
                ProfileElementsCounts[id] != null)
            {
                return (int) ProfileElementsCounts[id];
            }
            return 0;
        }

        #endregion

        #region  Input Properties

        private IDictionary ProfileElementsCounts
        {
            get { return profileelementscounts; }
        }

        #endregion
    }
}
