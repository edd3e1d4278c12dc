/*
 * Holds the fixed display settings of one element type: its name and ID, whether visibility
 * depends on zoom, the zoom thresholds and widths, a multiplier and a z-order. All of these are
 * set once through the constructor and cannot change afterwards. The exception is Feature, which
 * any caller can assign at any time.
 */
namespace Syrofen.Domain.DataExchange.IModel.Support
{
    public class ElementTypeDescriptor
    {
        public ElementTypeDescriptor(string elementTypeName, int elementTypeID,
                                     bool zoomDependentVisibilityEnabled,
                                     double minZoomThreshold, double maxZoomThreshold, int zOrder,
                                     double minZoomWidth, double maxZoomWidth, double multiplier)
        {
            ElementTypeName = elementTypeName;
            ElementTypeID = elementTypeID;
            ZoomDependentVisibilityEnabled = zoomDependentVisibilityEnabled;
            MinimumZoomThreshold = minZoomThreshold;
            MaximumZoomThreshold = maxZoomThreshold;
            ZOrder = zOrder;
            MinZoomWidth = minZoomWidth;
            MaxZoomWidth = maxZoomWidth;
            Multiplier = multiplier;
        }

        public string ElementTypeName { get; private set; }
        public int ElementTypeID { get; private set; }
        public bool ZoomDependentVisibilityEnabled { get; private set; }
        public double MinimumZoomThreshold { get; private set; }
        public double MaximumZoomThreshold { get; private set; }
        public int ZOrder { get; private set; }
        public double MinZoomWidth { get; private set; }
        public double MaxZoomWidth { get; private set; }
        public double Multiplier { get; private set; }
        /// <summary>
        /// The constructor does not set this, so it stays null until it is assigned.
        /// </summary>
        public IFeature Feature { get; set;}
    }
}
