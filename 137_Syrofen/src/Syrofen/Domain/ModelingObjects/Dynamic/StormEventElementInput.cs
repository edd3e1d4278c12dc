/*
 * Answers per-id storm event settings from nine dictionaries supplied in one Initialize call. Each
 * getter checks that the id is present with a non-null entry before casting that entry. The
 * fallbacks depend on the type: the numeric getters return 0, the source getter returns
 * string.Empty, the data type getter returns the enum's zero value, and the constructed flag
 * returns true. Initialize must come before any lookup, because the fields start null and Contains
 * on a null field throws NullReferenceException.
 */
#region Imports

using System;
using System.Collections;

using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Domain.LibraryObjects;

#endregion

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    /// <summary>
    /// StormEventElement Input.
    /// </summary>
    public class StormEventElementInput
    {
        #region Private Fields

        /// <summary>
        /// The fields are listed alphabetically, while Initialize takes them in a different order.
        /// </summary>
        private IDictionary stormevent_endtimes;
        private IDictionary stormevent_increments;
        private IDictionary stormevent_returnevents;
        private IDictionary stormevent_sources;
        private IDictionary stormevent_starttimes;
        private IDictionary stormevent_stormeventdepths;
        private IDictionary stormevent_stormeventdurations;
        private IDictionary stormevent_wasconstructeds;
        private IDictionary stormeventdatatypes;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StormEventElementInput"/> class.
        /// </summary>
        public StormEventElementInput()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Argument order is ReturnEvent, StartTime, EndTime, Increment, Source, Depth, Duration,
        /// WasConstructed, then DataType. Every parameter is an IDictionary, so a misordered call
        /// still compiles. Callers must follow this order.
        /// </summary>
        public void Initialize(IDictionary stormevent_returnevent, IDictionary stormevent_starttime, IDictionary stormevent_endtime, IDictionary stormevent_increment, IDictionary stormevent_source, IDictionary stormevent_stormeventdepth, IDictionary stormevent_stormeventduration, IDictionary stormevent_wasconstructed, IDictionary stormeventdatatype)
        {
            stormevent_returnevents = stormevent_returnevent;
            stormevent_starttimes = stormevent_starttime;
            stormevent_endtimes = stormevent_endtime;
            stormevent_increments = stormevent_increment;
            stormevent_sources = stormevent_source;
            stormevent_stormeventdepths = stormevent_stormeventdepth;
            stormevent_stormeventdurations = stormevent_stormeventduration;
            stormevent_wasconstructeds = stormevent_wasconstructed;
            stormeventdatatypes = stormeventdatatype;
        }

        /// <summary>
        /// Gives 0 for a missing or null entry. A present entry must be a boxed double or the
        /// unboxing throws.
        /// </summary>
        public double StormEvent_EndTime(int id)
        {
            if (StormEvent_EndTimes.Contains(id) &&
                StormEvent_EndTimes[id] != null)
            {
                return (double) StormEvent_EndTimes[id];
            }
            return 0;
        }

        /// <summary>
        /// Follows the same rule as StormEvent_EndTime: unbox to double, or 0 when missing.
        /// </summary>
        public double StormEvent_Increment(int id)
        {
            if (StormEvent_Increments.Contains(id) &&
                StormEvent_Increments[id] != null)
            {
                return (double) StormEvent_Increments[id];
            }
            return 0;
        }

        /// <summary>
        /// The value is read as a double. A missing id gives 0.
        /// </summary>
        public double StormEvent_ReturnEvent(int id)
        {
            if (StormEvent_ReturnEvents.Contains(id) &&
                StormEvent_ReturnEvents[id] != null)
            {
                return (double) StormEvent_ReturnEvents[id];
            }
            return 0;
        }

        /// <summary>
        /// A missing or null entry gives string.Empty rather than null, so callers need no null
        /// check. A present entry that is not a string throws InvalidCastException.
        /// </summary>
        public string StormEvent_Source(int id)
        {
            if (StormEvent_Sources.Contains(id) &&
                StormEvent_Sources[id] != null)
            {
                return (string) StormEvent_Sources[id];
            }
            return string.Empty;
        }

        /// <summary>
        /// Follows the same rule as the other numeric getters, reading the start time dictionary.
        /// </summary>
        public double StormEvent_StartTime(int id)
        {
            if (StormEvent_StartTimes.Contains(id) &&
                StormEvent_StartTimes[id] != null)
            {
                return (double) StormEvent_StartTimes[id];
            }
            return 0;
        }

        /// <summary>
        /// Reads the depth dictionary; a missing id gives 0.
        /// </summary>
        public double StormEvent_StormEventDepth(int id)
        {
            if (StormEvent_StormEventDepths.Contains(id) &&
                StormEvent_StormEventDepths[id] != null)
            {
                return (double) StormEvent_StormEventDepths[id];
            }
            return 0;
        }

        /// <summary>
        /// Reads the duration dictionary; a missing id gives 0.
        /// </summary>
        public double StormEvent_StormEventDuration(int id)
        {
            if (StormEvent_StormEventDurations.Contains(id) &&
                StormEvent_StormEventDurations[id] != null)
            {
                return (double) StormEvent_StormEventDurations[id];
            }
            return 0;
        }

        /// <summary>
        /// Unlike the other getters, the default is true. If the id is absent, or maps to null, the
        /// negated test is true and the || short-circuits, giving true. If the id maps to false,
        /// the left side is false and the right side unboxes false, giving false. If it maps to
        /// true, the result is true.
        /// </summary>
        public bool StormEvent_WasConstructed(int id)
        {
            return
                !(StormEvent_WasConstructeds.Contains(id) &&
                StormEvent_WasConstructeds[id] != null) || (bool) StormEvent_WasConstructeds[id];
        }

        /// <summary>
        /// Falls back to the enum's zero value, so a missing id looks the same as an id storing
        /// that value. A present entry must unbox to the enum or its underlying type.
        /// </summary>
        public StormEventDataTypeEnum StormEventDataType(int id)
        {
            if (StormEventDataTypes.Contains(id) &&
                StormEventDataTypes[id] != null)
            {
                return (StormEventDataTypeEnum) StormEventDataTypes[id];
            }
            return default(StormEventDataTypeEnum);
        }

        #endregion

        #region  Input Properties

        private IDictionary StormEvent_EndTimes
        {
            get { return stormevent_endtimes; }
        }

        private IDictionary StormEvent_Increments
        {
            get { return stormevent_increments; }
        }

        private IDictionary StormEvent_ReturnEvents
        {
            get { return stormevent_returnevents; }
        }

        private IDictionary StormEvent_Sources
        {
            get { return stormevent_sources; }
        }

        private IDictionary StormEvent_StartTimes
        {
            get { return stormevent_starttimes; }
        }

        private IDictionary StormEvent_StormEventDepths
        {
            get { return stormevent_stormeventdepths; }
        }

        private IDictionary StormEvent_StormEventDurations
        {
            get { return stormevent_stormeventdurations; }
        }

        private IDictionary StormEvent_WasConstructeds
        {
            get { return stormevent_wasconstructeds; }
        }

        private IDictionary StormEventDataTypes
        {
            get { return stormeventdatatypes; }
        }

        #endregion
    }
}
