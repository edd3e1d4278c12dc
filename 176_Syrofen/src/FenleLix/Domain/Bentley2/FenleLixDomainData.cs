/*
 * Holds the network in four collections: manholes and outfalls in node managers, conduits and
 * catchments in element managers. Each manager is created together with the object and exposed
 * only through a getter. Callers therefore fill the existing managers rather than replacing them.
 */
namespace Syrofen.FenleLix.Domain.Bentley2
{
    public class FenleLixDomainData
    {
        #region convenience properties

        public FenleLixNodeManager<FenleLixManhole> Manholes
        {
            get
            {
                return _Manholes;
            }
        }

        public FenleLixNodeManager<FenleLixOutfall> Outfalls
        {
            get
            {
                return _Outfalls;
            }
        }

        public FenleLixElementManager<FenleLixConduit> Conduits
        {
            get
            {
                return _Conduits;
            }
        }

        public FenleLixElementManager<FenleLixCatchment> Catchments
        {
            get
            {
                return _Catchments;
            }
        }

        #endregion

        #region private data

        private FenleLixNodeManager<FenleLixManhole> _Manholes = new FenleLixNodeManager<FenleLixManhole>();
        private FenleLixNodeManager<FenleLixOutfall> _Outfalls = new FenleLixNodeManager<FenleLixOutfall>();
        private FenleLixElementManager<FenleLixCatchment> _Catchments = new FenleLixElementManager<FenleLixCatchment>();
        private FenleLixElementManager<FenleLixConduit> _Conduits = new FenleLixElementManager<FenleLixConduit>();
        #endregion
    }
}
