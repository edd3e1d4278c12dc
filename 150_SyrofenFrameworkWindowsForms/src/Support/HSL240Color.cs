/*
 * Value type for a color on the 240 scale: hue runs 0–239, and saturation and luminance run 0–240.
 * ToHSL converts it to the degree-and-fraction HSLColor.
 */
using System;

namespace Syrofen.Framework.Windows.Forms.Support
{
    public struct HSL240Color
    {
        #region Class Data

        private int _hue;
        private int _saturation;
        private int _luminance;

        #endregion

        #region Constructors

        /// <summary>
        /// All fields are zeroed first because a struct constructor must assign every field before
        /// calling its own property setters. The setters then throw ArgumentOutOfRangeException for
        /// values outside their ranges.
        /// </summary>
        public HSL240Color( int hue, int saturation, int luminance )
        {
            _hue = 0;
            _saturation = 0;
            _luminance = 0;

            Hue = hue;
            Saturation = saturation;
            Luminance = luminance;
        }

        #endregion

        #region Public Properties

        public int Hue
        {
            get
            {
                return _hue;
            }
            set
            {
                if( value < 0 || value > 239 )
                {
                    throw new ArgumentOutOfRangeException( "Hue should be between 0 and 239" );
                }
                _hue = value;
            }
        }

        public int Saturation
        {
            get
            {
                return _saturation;
            }
            set
            {
                if( value < 0 || value > 240 )
                {
                    throw new ArgumentOutOfRangeException( "Saturation should be between 0 and 240" );
                }
                _saturation = value;
            }
        }

        public int Luminance
        {
            get
            {
                return _luminance;
            }
            set
            {
                if( value < 0 || value > 240 )
                {
                    throw new ArgumentOutOfRangeException( "Luminance should be between 0 and 240" );
                }
                _luminance = value;
            }
        }


        #endregion

        #region Public Methods

        /// <summary>
        /// Hue is multiplied by 1.5 (240/160), so 160 becomes 240 degrees and the top value 239
        /// becomes 358.5. Saturation and luminance are divided by 240, so 120 becomes 0.5.
        /// </summary>
        public HSLColor ToHSL()
        {
            double hue = _hue * ( 240.0 / 160 );
            double saturation = _saturation / 240.0;
            double luminance = _luminance / 240.0;

            return new HSLColor( hue, saturation, luminance );
        }

        #endregion
    }
}
