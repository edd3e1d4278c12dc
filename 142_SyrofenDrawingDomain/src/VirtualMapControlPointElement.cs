/*
 * Stores an image position (X, Y) together with a latitude and longitude, and keeps a cached text
 * form of the coordinates in step with the numbers. Construction, Read, CopyFrom and
 * ResetControlPoint each finish by calling Update to rebuild that text. Setting LatitudeLongitude
 * goes the other way: the text is parsed, and on success the text is regenerated in the standard
 * format. Storage writes and reads the four doubles in a fixed order, X, Y, latitude, longitude.
 */
using System;
using System.Globalization;

using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;

namespace Syrofen.Drawing.Domain
{
	/// <summary>
	/// A control point tying an image position to a latitude/longitude.
	/// </summary>
	public class VirtualMapControlPointElement : IStorageAtom
	{
		/// <summary>
		/// These hemisphere letters are recognised only as a trailing suffix on a latitude or
		/// longitude token.
		/// </summary>
		private const char NORTH			= 'N';
		private const char SOUTH			= 'S';
		private const char EAST				= 'E';
		private const char WEST				= 'W';
		/// <summary>
		/// The degree sign is stripped from a token once its hemisphere letter is found.
		/// </summary>
		private const char DEGREES			= '\u00B0';
		private const char MINUTES			= '\'';
		private const char SECONDS			= '\"';
		/// <summary>
		/// Stripped characters are replaced with a space and then trimmed away.
		/// </summary>
		private const char SPACE			= ' ';

		/// <summary>
		/// Cached text form, rebuilt by SetLatitudeLongitude. The LatitudeLongitude getter returns
		/// it except when the point is blank.
		/// </summary>
		private string _latitudeLongitude = null;

		public static double DEFAULT_LATITUDE			= 41.603527;
		public static double DEFAULT_LONGITUDE			= -73.112041;

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="VirtualMapControlPointElement"/> class. 
		/// </summary>		
		public VirtualMapControlPointElement()
            : this(0.0, 0.0, 0.0, 0.0)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="VirtualMapControlPointElement"/> class. 
		/// </summary>
		/// 
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="latitude"></param>
        /// <param name="longitude"></param>
        public VirtualMapControlPointElement(double x, double y, double latitude, double longitude)
		{
            X = x;
            Y = y;

			Latitude = latitude;
			Longitude = longitude;

            // Update runs after all four values are assigned, so the cached text reflects the
            // final coordinates.
            Update();
		}
		#endregion

        #region Methods

        /// <summary>
        /// Only latitude and longitude are checked; X and Y have no effect. A point at exactly 0,0
        /// latitude/longitude therefore counts as blank.
        /// </summary>
        public bool IsBlank()
        {
            return (Latitude == 0.0 && Longitude == 0.0);
        }

        #region Reset Method

        /// <summary>
        /// Zeroes all four values, which makes the point blank, and then Update sets the cached
        /// text to empty.
        /// </summary>
        public void ResetControlPoint()
        {
            Latitude = 0.0;
            Longitude = 0.0;
            X = 0.0;
            Y = 0.0;
            Update();
        }
        #endregion // Reset Method
        

        #region IStorageElement Implementation

        /// <summary>
        /// The write order X, Y, latitude, longitude must match the order Read uses.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            IStorageBinaryWriteStream writer = astream as IStorageBinaryWriteStream;

            writer.Write(X);
            writer.Write(Y);
            writer.Write(Latitude);
            writer.Write(Longitude);
        }

        /// <summary>
        /// After the four doubles are read, Update rebuilds the cached text, which is not stored.
        /// </summary>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageBinaryReadStream reader = astream as IStorageBinaryReadStream;

            X = reader.ReadDouble();
            Y = reader.ReadDouble();
            Latitude = reader.ReadDouble();
            Longitude = reader.ReadDouble();

            Update();
        }

        #endregion // IStorageElement Implementation


        #region Update Method

        public void Update()
        {
            SetLatitudeLongitude();
        }
        #endregion // Update Method


        #region CopyFrom Method

        /// <summary>
        /// The text is regenerated through Update rather than copied from the source point, so it
        /// follows the current formatter and culture.
        /// </summary>
        public void CopyFrom(VirtualMapControlPointElement point)
        {
            X = point.X;
            Y = point.Y;
            Latitude = point.Latitude;
            Longitude = point.Longitude;
            Update();
        }
        #endregion // CopyFrom Method

        #endregion // Methods


        #region Properties

        public string Name
        {
            get { return "VirtualMapControlPoint"; }
        }


        #region X Property
        /// <summary>
        /// Exposes the X property.
        /// </summary>
        /// <value>The X.</value>
        public double X { get; set; }
        #endregion // X Property

        #region Y Property
        /// <summary>
        /// Exposes the Y property.
        /// </summary>
        /// <value>The Y.</value>		
        public double Y { get; set; }
        #endregion // Y Property


        #region Latitude Property
        /// <summary>
        /// Exposes the latitude property.
        /// </summary>
        public double Latitude { get; set; }
        #endregion // Latitude Property

        #region Longitude Property
        /// <summary>
        /// Exposes the longitude property.
        /// </summary>
        public double Longitude { get; set; }
        #endregion // Longitude Property

        #region LatitudeLongitude Property
        /// <summary>
        /// Gets or sets the latitude and longitude as text.
        /// </summary>
        /// <value>The formatted latitude and longitude, or an empty string if the point is blank.</value>
        public string LatitudeLongitude
        {
            get
            {
                // A blank point always reads as empty, even if the cached field still holds
                // earlier text.
                if (IsBlank())
                {
                    return String.Empty;
                }
                return _latitudeLongitude;
            }
            set
            {
                // The raw text is stored before parsing. If parsing yields NaN for either part,
                // that raw text stays cached and the numbers are unchanged. On success,
                // SetLatitudeLongitude replaces the text with the formatted form.
                _latitudeLongitude = value;
                ParseLatitudeLongitude(value);
            }
        } 
        #endregion


        #region Private Latitude/Longitude Methods

        void ParseLatitudeLongitude(string value)
        {
            if (!String.IsNullOrEmpty(value))
            {
                double latitude;
                double longitude;
                ParseLatitudeLongitude(value, out latitude, out longitude);

                if (!Double.IsNaN(latitude) && !Double.IsNaN(longitude))
                {
                    this.Latitude = latitude;
                    this.Longitude = longitude;

                    SetLatitudeLongitude();
                }
            }
            else
            {
                // Null or empty text zeroes both coordinates, so the getter returns empty even
                // though the field holds the value that was passed in.
                Latitude = 0.0;
                Longitude = 0.0;
            }
        }

        void SetLatitudeLongitude()
        {
            if (IsBlank())
            {
                _latitudeLongitude = String.Empty;
                return;
            }

            // Both values are formatted unitless with the map-coordinate formatter. They are
            // joined by the culture's list separator plus a space, for example "<lat>, <long>"
            // when the separator is a comma.
            NumericFormatter nf = StandardFormatters.MapCoordinate();

            string latitude = nf.StringFromDoubleUnit(Latitude, Unit.UnitlessUnit);
            string longitude = nf.StringFromDoubleUnit(Longitude, Unit.UnitlessUnit);

            _latitudeLongitude = latitude + CultureInfo.CurrentCulture.TextInfo.ListSeparator + " " + longitude;
        }

        void ParseLatitudeLongitude(string value, out double latitude, out double longitude)
        {
            latitude = Double.NaN;
            longitude = Double.NaN;

            // Text without the culture's list separator leaves both results NaN, so the caller
            // keeps the existing coordinates. In a culture whose separator is a semicolon,
            // comma-separated text does not parse.
            if (value.IndexOf(CultureInfo.CurrentCulture.TextInfo.ListSeparator) > -1)
            {
                ParseLatLongWithComma(value, out latitude, out longitude);
            }
        }

        void ParseLatLongWithComma(string value, out double latitude, out double longitude)
        {
            // The first token is the latitude and the second is the longitude; any further tokens
            // are ignored. With a single token the longitude stays NaN, so the caller rejects the
            // whole value.
            string[] tokens = StringLibrary.GetTokens(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator.ToCharArray());

            latitude = Double.NaN;
            longitude = Double.NaN;

            if (tokens.Length > 0)
            {
                latitude = ParseLatitude(tokens[0].Trim());
            }
            if (tokens.Length > 1)
            {
                longitude = ParseLongitude(tokens[1].Trim());
            }
        }


        double ParseLatitude(string latitude)
        {
            // A trailing N or S and any degree sign are removed, and S makes the value
            // negative.
            if (latitude.ToUpperInvariant().EndsWith(NORTH.ToString()))
            {
                // Only the letter and the degree sign are removed, so a minus sign in the text is
                // kept: "-12.5N" falls through and parses to -12.5.
                latitude = latitude.ToUpperInvariant().Replace(NORTH, SPACE).Trim();
                latitude = latitude.Replace(DEGREES, SPACE).Trim();
            }
            else if (latitude.ToUpperInvariant().EndsWith(SOUTH.ToString()))
            {
                latitude = latitude.ToUpperInvariant().Replace(SOUTH, SPACE).Trim();
                latitude = latitude.Replace(DEGREES, SPACE).Trim();
                // -Math.Abs makes the result negative whether or not the text had a minus sign.
                // "12.5°S" becomes "12.5" and gives -12.5, and "-12.5 S" also gives -12.5.
                return -Math.Abs(StringLibrary.ParseDoubleAny(latitude, Double.NaN));
            }
            return StringLibrary.ParseDoubleAny(latitude, Double.NaN);
        }

        double ParseLongitude(string longitude)
        {
            // A trailing E or W and any degree sign are removed, and W makes the value
            // negative.
            if (longitude.ToUpperInvariant().EndsWith(EAST.ToString()))
            {
                // As with N for latitude, E keeps any sign already in the text.
                longitude = longitude.ToUpperInvariant().Replace(EAST, SPACE).Trim();
                longitude = longitude.Replace(DEGREES, SPACE).Trim();
            }
            else if (longitude.ToUpperInvariant().EndsWith(WEST.ToString()))
            {
                longitude = longitude.ToUpperInvariant().Replace(WEST, SPACE).Trim();
                longitude = longitude.Replace(DEGREES, SPACE).Trim();
                // "73.1°W" is upper-cased, the W and degree sign are stripped to leave "73.1", and
                // the result is -73.1.
                return -Math.Abs(StringLibrary.ParseDoubleAny(longitude, Double.NaN));
            }

            return StringLibrary.ParseDoubleAny(longitude, Double.NaN);
        }
        #endregion Private Latitude/Longitude Methods
        #endregion // Properties
    }
}
