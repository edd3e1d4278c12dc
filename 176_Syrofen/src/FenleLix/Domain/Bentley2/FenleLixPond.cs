/*
 * Node view over a Pond. ID and Label read and write the underlying Pond, so relabelling the node
 * relabels the pond. X and Y are copied once from the pond's centre point.
 */
using System;
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.Support.Support;

namespace Syrofen.FenleLix.Domain.Bentley2
{
    public class FenleLixPond : FenleLixNode
    {
        public FenleLixPond(Pond source)
        {
            _SourcePond = source;
            HasBeenOriented = false;
            GeometryPoint point = source.GetCenterPoint();
            X = point.X;
            Y = point.Y;
        }

        /// <summary>
        /// Overridden as a no-op, so the base initialization is not run for this node.
        /// </summary>
        protected override void Initialize()
        {
            //Do nothing.
        }

        public override Int32 ID
        {
            get
            {
                return _SourcePond.ID;
            }
            set
            {
                _SourcePond.ID = value;
            }
        }

        public override String Label
        {
            get
            {
                return _SourcePond.Label;
            }
            set
            {
                _SourcePond.Label = value;
            }
        }

        /// <summary>
        /// The HMIGeometry attribute is cast to GeometryPoint, so a value of any other type throws
        /// InvalidCastException.
        /// </summary>
        private GeometryPoint GetCurrentLocation()
        {
            return (GeometryPoint)_SourcePond["HMIGeometry"];
        }

        private void UpdateGeometry(Double x, Double y)
        {
            GeometryPoint geom = new GeometryPoint(x, y);
            _SourcePond["HMIGeometry"] = geom;
        }

        public Pond SourceData
        {
            get { return _SourcePond; }
        }

        private Pond _SourcePond;
    }
}
