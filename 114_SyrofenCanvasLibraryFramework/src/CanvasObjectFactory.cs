/*
 * Turns a canvas object type into a new instance of the matching concrete class, built with the
 * given ID and layer; one factory instance is reached through Current.
 */
namespace Syrofen.CanvasLibrary.Framework
{
    public sealed class CanvasObjectFactory
    {
        #region Constructors

        private CanvasObjectFactory()
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Created on first access and reused afterwards; the private constructor makes this the
        /// only way to get an instance.
        /// </summary>
        public static CanvasObjectFactory Current
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CanvasObjectFactory();
                }

                return m_instance;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Each listed type gets a newly constructed object with the same ID and layer;
        /// AnnotationTableCanvasObject produces a TableCanvasObject.
        /// </summary>
        public ICanvasObject CreateCanvasObject(CanvasObjectType type, int id, ICanvasLayer canvasLayer)
        {
            switch (type)
            {
                case CanvasObjectType.PolylineCanvasObject:

                    return new PolylineCanvasObject(id, canvasLayer);

                case CanvasObjectType.PolygonCanvasObject:

                    return new PolygonCanvasObject(id, canvasLayer);

                case CanvasObjectType.TextCanvasObject:

                    return new TextCanvasObject(id, canvasLayer);

                case CanvasObjectType.GridCanvasObject:

                    return new GridCanvasObject(id, canvasLayer);

                case CanvasObjectType.RectangleCanvasObject:

                    return new RectangleCanvasObject(id, canvasLayer);

                case CanvasObjectType.TextToPolylineLeaderLineCanvasObject:

                    return new TextToPolylineLeaderLineCanvasObject(id, canvasLayer);

                case CanvasObjectType.RectangularCrossSectionCanvasObject:

                    return new RectangularCrossSectionCanvasObject(id, canvasLayer);

                case CanvasObjectType.CircleCanvasObject:

                    return new CircleCanvasObject(id, canvasLayer);

                case CanvasObjectType.CircularCrossSectionCanvasObject:

                    return new CircularCrossSectionCanvasObject(id, canvasLayer);

                case CanvasObjectType.TrapezoidalCrossSectionCanvasObject:

                    return new TrapezoidalCrossSectionCanvasObject(id, canvasLayer);

                case CanvasObjectType.ParabolicCrossSectionCanvasObject:

                    return new ParabolicCrossSectionCanvasObject(id, canvasLayer);

                case CanvasObjectType.IrregularCrossSectionCanvasObject:

                    return new IrregularCrossSectionCanvasObject(id, canvasLayer);

                case CanvasObjectType.AnnotationTableCanvasObject:

                    return new TableCanvasObject(id, canvasLayer);

                case CanvasObjectType.DashedLineCanvasObject:

                    return new DashedLineCanvasObject(id, canvasLayer);

            }

            // Any type not listed above returns null, so callers have to check the result before
            // using it.
            return null;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Holds the lazily created instance; it stays null until Current is first read.
        /// </summary>
        private static CanvasObjectFactory m_instance;
        #endregion
    }
}
