/*
 * Value type for a color with hue in degrees from 0 to 360 and saturation and luminance as
 * fractions from 0 to 1, each checked on every set. ToHSL240 converts it to the integer
 * HSL240Color scale.
 */
using System;

namespace Syrofen.Framework.Windows.Forms.Support
{
    public struct HSLColor
    {
        #region Class Data

        private double _hue;
        private double _saturation;
        private double _luminance;

        #endregion

        #region Constructors

        public HSLColor( double hue, double saturation, double luminance )
        {
            // Fields are zeroed first so the struct is fully assigned before the validating
            // setters run.
            _hue = 0.0;
            _saturation = 0.0;
            _luminance = 0.0;

            Hue = hue;
            Saturation = saturation;
            Luminance = luminance;
        }

        #endregion

        #region Public Properties

        public double Hue
        {
            get
            {
                return _hue;
            }
            set
            {
                if( value < 0.0 || value > 360.0 )
                {
                    throw new ArgumentOutOfRangeException( "Hue should be between 0 and 360; consider using HSL240 instead" );
                }
                _hue = value;
            }
        }

        public double Saturation
        {
            get
            {
                return _saturation;
            }
            set
            {
                if( value < 0.0 || value > 1.0 )
                {
                    throw new ArgumentOutOfRangeException( "Saturation should be between 0 and 1; consider using HSL240 instead" );
                }
                _saturation = value;
            }
        }

        public double Luminance
        {
            get
            {
                return _luminance;
            }
            set
            {
                if( value < 0.0 || value > 1.0 )
                {
                    throw new ArgumentOutOfRangeException( "Luminance should be between 0 and 1; consider using HSL240 instead" );
                }
                _luminance = value;
            }
        } 

        #endregion

        #region Public Methods

        public HSL240Color ToHSL240()
        {
            // Hue is scaled by 2/3 and the cast truncates the fraction. The modulo sends a scaled
            // hue of 240, at the 360-degree end, to 0, because HSL240Color rejects 240.
            int hue = (int) ( _hue * ( 160.0 / 240 ) ) % 240;

            // Fractions scale to 0–240 with truncation: 0.5 gives 120 and 1.0 gives 240, both
            // within HSL240Color's limits.
            int saturation = (int)(_saturation * 240);
            int luminance = (int)(_luminance * 240);

            return new HSL240Color( hue, saturation, luminance );
        }

        #endregion
    }
} //end namespace
