/*
 * Holds one reference file entry: file name, length unit, origin, raster flag and scale. The
 * constructors chain, so the two-argument form places the origin at (0, 0), and both shorter forms
 * leave IsRasterFile false and Scale 0. IModelPlugInContext writes every one of these values into
 * its stream and rebuilds entries with the five-argument constructor.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.DataExchange.IModel.Support
{
    public class Reference
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        public Reference( string fileName, LengthUnit lengthUnit )
            : this( fileName, lengthUnit, new GeometryPoint( 0.0, 0.0 ) )
        {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public Reference( string fileName, LengthUnit lengthUnit, GeometryPoint origin )
        {
            this.fileName = fileName;
            this.lengthUnit = lengthUnit;
            this.origin = origin;
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public Reference( string fileName, LengthUnit lengthUnit, GeometryPoint origin, bool isRasterFile, double scale )
            : this( fileName, lengthUnit, origin )
        {
            IsRasterFile = isRasterFile;
            Scale = scale;
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public LengthUnit LengthUnit
        {
            get { return lengthUnit; }
            set { lengthUnit = value; }
        }

        public GeometryPoint Origin
        {
            get { return origin; }
            set { origin = value; }
        }

        /// <summary>
        /// Only the five-argument constructor sets these auto-properties; in the stream Scale is
        /// written with the invariant culture and IsRasterFile as True or False.
        /// </summary>
        public double Scale { get; set; }
        public bool IsRasterFile { get; set; }

        #region Fields

        private string fileName;
        private LengthUnit lengthUnit;
        private GeometryPoint origin;

        #endregion Fields
    }
}
