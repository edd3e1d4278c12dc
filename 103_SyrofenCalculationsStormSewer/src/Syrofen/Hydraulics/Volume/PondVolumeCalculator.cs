using DMdomainmanager = Syrofen.Domain.ICollectionFieldListManager;
using DMstormsewertype = VolumeTypeEnum;


namespace Syrofen.Hydraulics.Volume
{
    /// <summary>
    /// Will perform the appropriate calculations for a pond.
    /// </summary>
    public abstract class PondVolumeCalculator
    {
        #region Constructors

        /// <summary>
        /// Default constructor;
        /// </summary>
        /// <param name="volumetype"></param>
        public PondVolumeCalculator(DMstormsewertype volumetype)
        {
            this.volumetype = volumetype;
        }

        /// <summary>
        /// Constructurs with  voidspace
        /// </summary>
        /// <param name="voidspace"></param>
        public PondVolumeCalculator(double voidspace)
        {
            this.voidspace = voidspace;
        }

        /// <summary>
        /// constructor with voidspaces
        /// </summary>
        /// <param name="voidspaces"></param>
        public PondVolumeCalculator(double[] voidspaces)
        {
            this.voidspaces = voidspaces;
        }
        #endregion

        #region Member Variables


        private double[] voidspaces = null;
        /// <summary>
        /// Void space is stored as a percentage, with 100 meaning no fill; the VoidSpace property
        /// gives it as a fraction.
        /// </summary>
        private double voidspace = 100;
        private DMstormsewertype volumetype;

        #endregion

        #region Public Interface

        /// <summary>
        /// Performs the calculation;
        /// </summary>
        /// <param name="volumetype"></param>
        /// <param name="volumelist"></param>
        /// <param name="elevations"></param>
        /// <param name="areas"></param>
        /// <param name="volumes"></param>
        public abstract void Calculate(DMstormsewertype volumetype, DMdomainmanager volumelist, out double[] elevations, out double[] areas, out double[] volumes);

        #endregion

        #region Protected Functions

        /// <summary>
        /// Initializes the void spaces.
        /// </summary>
        /// <param name="size"></param>
        protected void InitializeVoidSpaces(int size)
        {
            this.VoidSpaces = new double[size];

            for (int i = 0; i < size; i++)
            {
                VoidSpaces[i] = VoidSpace;
            }
        }

        #endregion

        #region Properties

        protected double[] VoidSpaces
        {
            get { return voidspaces; }
            set { voidspaces = value; }
        }

        /// <summary>
        /// Gets the void space.
        /// </summary>
        /// <returns></returns>
        private double VoidSpace
        {
            // Percent to fraction: 40 becomes 0.4.
            get { return voidspace / 100.0; }
        }

        protected DMstormsewertype VolumeType
        {
            get { return volumetype; }
        }

        #endregion
    }
}
