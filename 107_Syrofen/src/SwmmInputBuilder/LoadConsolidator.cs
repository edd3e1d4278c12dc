/*
 * Provides one shared LoadConsolidator, created lazily through Instance, whose ConsolidateLoads
 * takes a LoadBuilderBase and returns the aliased Curve type.
 */
using H2OStormSewerCurve = Syrofen.Domain.StormSewer.Library.DataLoaders.Curve;
using Syrofen.Framework;

namespace Syrofen.SwmmInputBuilder
{
    public class LoadConsolidator
    {
        /// <summary>
        /// Private, so Instance is the only way to obtain an object from outside the class.
        /// </summary>
        private LoadConsolidator()
        {
        }

        public H2OStormSewerCurve ConsolidateLoads(LoadBuilderBase loadBuilder)
        {
            H2OStormSewerCurve results = null;

            return results;
        }

        private static LoadConsolidator _Instance;
        public static LoadConsolidator Instance
        {
            get
            {
                // The first read creates and stores the object; every later read returns that same
                // stored one.
                if(_Instance == null)
                {
                    _Instance = new LoadConsolidator();
                }

                return _Instance;
            }            
        }
       

    }
}
