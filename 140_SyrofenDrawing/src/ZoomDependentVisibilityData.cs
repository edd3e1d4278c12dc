/*
 * Holds a zoom range outside which an item is hidden, together with a switch that turns the check
 * on or off. The values are stored as a boolean followed by two doubles, and they are read back in
 * the same order.
 */
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;


namespace Syrofen.Drawing
{
    public class ZoomDependentVisibilityData : IStorageAtom, INamable
    {
        public const double DEFAULT_MIN_ZOOM_THRESHOLD = 0.0;
        /// <summary>
        /// By default the check is off and the range is 0 to 10000.
        /// </summary>
        public const double DEFAULT_MAX_ZOOM_THRESHOLD = 10000.0;

        #region Fields
        private bool m_Enabled = false;
        private double m_minimumZoomThreshold;
        private double m_maximumZoomThreshold = DEFAULT_MAX_ZOOM_THRESHOLD;
        #endregion

        #region Constructors
        public ZoomDependentVisibilityData()
        {
        }

        public ZoomDependentVisibilityData(bool enabled, double minZoomThreshold, double maxZoomThreshold)
        {
            m_Enabled = enabled;
            m_minimumZoomThreshold = minZoomThreshold;
            m_maximumZoomThreshold = maxZoomThreshold;
        }
        #endregion

        #region Methods
        /// <summary>
        /// When the check is off, every zoom is visible. When it is on, the limits are inclusive.
        /// For example, with a range of 1 to 100, a zoom of 0.5 is hidden, 100 is shown and 100.5
        /// is hidden. If the minimum exceeds the maximum, every zoom is hidden. A NaN zoom fails
        /// both comparisons and counts as visible.
        /// </summary>
        public bool IsVisibleAtZoom(double currentZoom)
        {
            if (Enabled == true)
            {
                if (currentZoom < MinimumZoomThreshold || currentZoom > MaximumZoomThreshold)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Properties
        public bool Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public double MinimumZoomThreshold
        {
            get { return m_minimumZoomThreshold; }
            set { m_minimumZoomThreshold = value; }
        }

        public double MaximumZoomThreshold
        {
            get { return m_maximumZoomThreshold; }
            set { m_maximumZoomThreshold = value; }
        }
        #endregion

        #region IStorageAtom Members

        /// <summary>
        /// The stream must be a binary write stream. The write order (enabled, minimum, maximum)
        /// has to match Read.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            IStorageBinaryWriteStream binaryWriteStream = astream as IStorageBinaryWriteStream;

            binaryWriteStream.Write(m_Enabled);
            binaryWriteStream.Write(m_minimumZoomThreshold);
            binaryWriteStream.Write(m_maximumZoomThreshold);
        }

        /// <summary>
        /// The version number is not used, so every version is read as the same three values in the
        /// order Write produced them.
        /// </summary>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageBinaryReadStream binaryReadStream = astream as IStorageBinaryReadStream;

            m_Enabled = binaryReadStream.ReadBoolean();
            m_minimumZoomThreshold = binaryReadStream.ReadDouble();
            m_maximumZoomThreshold = binaryReadStream.ReadDouble();
        }

        #endregion

        #region INamable Members
        /// <summary>
        /// This is a fixed name that is the same for every instance.
        /// </summary>
        public string Name 
        {
            get { return "ZoomDependentVisibilityData"; }
        }
        #endregion
    }
}
