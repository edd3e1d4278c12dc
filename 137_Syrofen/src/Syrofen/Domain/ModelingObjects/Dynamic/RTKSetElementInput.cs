/*
 * Serves nine per-id double values, held in nine dictionaries supplied in one Initialize call.
 * They form three groups, RapidInflow, ModInfiltration and SlowInfiltration, each with an R, a T
 * and a K entry. Every public getter follows the same rule: if the id is present and its entry is
 * non-null, the entry is unboxed to double; otherwise the result is 0. Initialize must run first,
 * because until then every field is null and the first Contains call throws
 * NullReferenceException. The private properties only return the fields, so the getters read
 * whichever dictionaries the latest Initialize call supplied.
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
    /// RTKSetElement Input.
    /// </summary>
    public class RTKSetElementInput
    {
        #region Private Fields

        /// <summary>
        /// The fields are declared alphabetically, which is not the order in which Initialize takes
        /// its arguments.
        /// </summary>
        private IDictionary rtkset_modinfiltrationks;
        private IDictionary rtkset_modinfiltrationrs;
        private IDictionary rtkset_modinfiltrationts;
        private IDictionary rtkset_rapidinflowks;
        private IDictionary rtkset_rapidinflowrs;
        private IDictionary rtkset_rapidinflowts;
        private IDictionary rtkset_slowinfiltrationks;
        private IDictionary rtkset_slowinfiltrationrs;
        private IDictionary rtkset_slowinfiltrationts;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RTKSetElementInput"/> class.
        /// </summary>
        public RTKSetElementInput()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Arguments are grouped by letter: the three R dictionaries, then the three T, then the
        /// three K, each group in RapidInflow, ModInfiltration, SlowInfiltration order. All nine
        /// share one type, so a call with two arguments swapped still compiles and pairs the wrong
        /// values with each getter. Callers must keep exactly this order.
        /// </summary>
        public void Initialize(IDictionary rtkset_rapidinflowr, IDictionary rtkset_modinfiltrationr, IDictionary rtkset_slowinfiltrationr, IDictionary rtkset_rapidinflowt, IDictionary rtkset_modinfiltrationt, IDictionary rtkset_slowinfiltrationt, IDictionary rtkset_rapidinflowk, IDictionary rtkset_modinfiltrationk, IDictionary rtkset_slowinfiltrationk)
        {
            rtkset_rapidinflowrs = rtkset_rapidinflowr;
            rtkset_modinfiltrationrs = rtkset_modinfiltrationr;
            rtkset_slowinfiltrationrs = rtkset_slowinfiltrationr;
            rtkset_rapidinflowts = rtkset_rapidinflowt;
            rtkset_modinfiltrationts = rtkset_modinfiltrationt;
            rtkset_slowinfiltrationts = rtkset_slowinfiltrationt;
            rtkset_rapidinflowks = rtkset_rapidinflowk;
            rtkset_modinfiltrationks = rtkset_modinfiltrationk;
            rtkset_slowinfiltrationks = rtkset_slowinfiltrationk;
        }

        /// <summary>
        /// Returns 0 both for an unknown id and for a null entry. A present entry must be a boxed
        /// double, so a boxed int or float throws InvalidCastException.
        /// </summary>
        public double RTKSet_ModInfiltrationK(int id)
        {
            if (RTKSet_ModInfiltrationKs.Contains(id) &&
                RTKSet_ModInfiltrationKs[id] != null)
            {
                return (double) RTKSet_ModInfiltrationKs[id];
            }
            return 0;
        }

        /// <summary>
        /// Applies the same lookup rule as the K getter above, reading the ModInfiltration R
        /// dictionary.
        /// </summary>
        public double RTKSet_ModInfiltrationR(int id)
        {
            if (RTKSet_ModInfiltrationRs.Contains(id) &&
                RTKSet_ModInfiltrationRs[id] != null)
            {
                return (double) RTKSet_ModInfiltrationRs[id];
            }
            return 0;
        }

        /// <summary>
        /// Applies the same lookup rule, reading the ModInfiltration T dictionary. A zero result
        /// cannot tell a stored 0 from an absent id.
        /// </summary>
        public double RTKSet_ModInfiltrationT(int id)
        {
            if (RTKSet_ModInfiltrationTs.Contains(id) &&
                RTKSet_ModInfiltrationTs[id] != null)
            {
                return (double) RTKSet_ModInfiltrationTs[id];
            }
            return 0;
        }

        /// <summary>
        /// Reads the RapidInflow K dictionary. For example, if id 5 maps to boxed 0.2, the result
        /// is 0.2; if id 6 is absent, the result is 0.
        /// </summary>
        public double RTKSet_RapidInflowK(int id)
        {
            if (RTKSet_RapidInflowKs.Contains(id) &&
                RTKSet_RapidInflowKs[id] != null)
            {
                return (double) RTKSet_RapidInflowKs[id];
            }
            return 0;
        }

        /// <summary>
        /// Reads the RapidInflow R dictionary under the shared present-and-non-null rule.
        /// </summary>
        public double RTKSet_RapidInflowR(int id)
        {
            if (RTKSet_RapidInflowRs.Contains(id) &&
                RTKSet_RapidInflowRs[id] != null)
            {
                return (double) RTKSet_RapidInflowRs[id];
            }
            return 0;
        }

        /// <summary>
        /// Reads the RapidInflow T dictionary under the shared present-and-non-null rule.
        /// </summary>
        public double RTKSet_RapidInflowT(int id)
        {
            if (RTKSet_RapidInflowTs.Contains(id) &&
                RTKSet_RapidInflowTs[id] != null)
            {
                return (double) RTKSet_RapidInflowTs[id];
            }
            return 0;
        }

        /// <summary>
        /// Reads the SlowInfiltration K dictionary, the last argument of Initialize.
        /// </summary>
        public double RTKSet_SlowInfiltrationK(int id)
        {
            if (RTKSet_SlowInfiltrationKs.Contains(id) &&
                RTKSet_SlowInfiltrationKs[id] != null)
            {
                return (double) RTKSet_SlowInfiltrationKs[id];
            }
            return 0;
        }

        /// <summary>
        /// Reads the SlowInfiltration R dictionary, the third argument of Initialize.
        /// </summary>
        public double RTKSet_SlowInfiltrationR(int id)
        {
            if (RTKSet_SlowInfiltrationRs.Contains(id) &&
                RTKSet_SlowInfiltrationRs[id] != null)
            {
                return (double) RTKSet_SlowInfiltrationRs[id];
            }
            return 0;
        }

        /// <summary>
        /// Reads the SlowInfiltration T dictionary, the sixth argument of Initialize.
        /// </summary>
        public double RTKSet_SlowInfiltrationT(int id)
        {
            if (RTKSet_SlowInfiltrationTs.Contains(id) &&
                RTKSet_SlowInfiltrationTs[id] != null)
            {
                return (double) RTKSet_SlowInfiltrationTs[id];
            }
            return 0;
        }

        #endregion

        #region  Input Properties

        /// <summary>
        /// Returns the field exactly as Initialize stored it, null before the first call.
        /// </summary>
        private IDictionary RTKSet_ModInfiltrationKs
        {
            get { return rtkset_modinfiltrationks; }
        }

        private IDictionary RTKSet_ModInfiltrationRs
        {
            get { return rtkset_modinfiltrationrs; }
        }

        private IDictionary RTKSet_ModInfiltrationTs
        {
            get { return rtkset_modinfiltrationts; }
        }

        private IDictionary RTKSet_RapidInflowKs
        {
            get { return rtkset_rapidinflowks; }
        }

        private IDictionary RTKSet_RapidInflowRs
        {
            get { return rtkset_rapidinflowrs; }
        }

        private IDictionary RTKSet_RapidInflowTs
        {
            get { return rtkset_rapidinflowts; }
        }

        private IDictionary RTKSet_SlowInfiltrationKs
        {
            get { return rtkset_slowinfiltrationks; }
        }

        private IDictionary RTKSet_SlowInfiltrationRs
        {
            get { return rtkset_slowinfiltrationrs; }
        }

        private IDictionary RTKSet_SlowInfiltrationTs
        {
            get { return rtkset_slowinfiltrationts; }
        }

        #endregion

    }
}
