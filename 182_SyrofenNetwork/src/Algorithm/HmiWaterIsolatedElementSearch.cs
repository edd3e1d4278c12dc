/*
 * Runs an isolated-element search through a native search object held by pointer, then converts
 * its pipe and node id lists into HmIDCollection values on request.
 */
using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
    public partial class HmiWaterIsolatedElementSearch : HmiSearchBase
    {
        unsafe private CWaterIsolatedElementSearch* isolatedElementSearch;

        /// <summary>
        /// The native call computes the results that IsolatedPipes and IsolatedNodes later read.
        /// </summary>
        public unsafe void Run()
        {
            isolatedElementSearch->WaterIsolatedElementSearch();
        }

        /// <summary>
        /// Converts the native pipe id list again on every read; nothing is cached here.
        /// </summary>
        public unsafe HmIDCollection IsolatedPipes
        {
            get
            {
                return Utility.ConvertIdListToIDCollection(isolatedElementSearch->IsolatedPipes());
            }
        }

        public unsafe HmIDCollection IsolatedNodes
        {
            get
            {
                return Utility.ConvertIdListToIDCollection(isolatedElementSearch->IsolatedNodes());
            }
        }
    }
}
