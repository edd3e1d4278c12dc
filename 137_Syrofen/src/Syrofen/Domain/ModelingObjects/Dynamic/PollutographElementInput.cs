/*
 * Answers per-id pollutograph lookups from two dictionaries passed in through Initialize.
 * Initialize must run before either lookup: until then both fields are null, and the Contains call
 * would throw NullReferenceException. Each lookup checks that the id is present and its entry is
 * non-null before casting the entry; otherwise it returns a fixed default.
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
    /// PollutographElement Input.
    /// </summary>
    public class PollutographElementInput
    {
        #region Private Fields

        /// <summary>
        /// Keyed by element id. Entries are cast to ConstituentInflowTypeEnum when read.
        /// </summary>
        private IDictionary constituentinflowtypes;
        private IDictionary pollutograph_pollutantids;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PollutographElementInput"/> class.
        /// </summary>
        public PollutographElementInput()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// An id that is missing or maps to null yields MassType, so a stored MassType and an
        /// absent entry look the same to callers.
        /// </summary>
        public ConstituentInflowTypeEnum ConstituentInflowType(int id)
        {
            if (ConstituentInflowTypes.Contains(id) &&
                ConstituentInflowTypes[id] != null)
            {
                return (ConstituentInflowTypeEnum) ConstituentInflowTypes[id];
            }
            return ConstituentInflowTypeEnum.MassType;
        }

        /// <summary>
        /// Keeps the dictionaries as given. The first argument feeds the pollutant id lookup and
        /// the second feeds the inflow type lookup.
        /// </summary>
        public void Initialize(IDictionary pollutograph_pollutantid, IDictionary constituentinflowtype)
        {
            pollutograph_pollutantids = pollutograph_pollutantid;
            constituentinflowtypes = constituentinflowtype;
        }

        /// <summary>
        /// Returns 0 for an id that is missing or maps to null. A present entry must unbox to int.
        /// </summary>
        public int Pollutograph_PollutantID(int id)
        {
            if (Pollutograph_PollutantIDs.Contains(id) &&
                Pollutograph_PollutantIDs[id] != null)
            {
                return (int) Pollutograph_PollutantIDs[id];
            }
            return 0;
        }

        #endregion

        #region  Input Properties

        private IDictionary ConstituentInflowTypes
        {
            get { return constituentinflowtypes; }
        }

        private IDictionary Pollutograph_PollutantIDs
        {
            get { return pollutograph_pollutantids; }
        }

        #endregion

    }
}
