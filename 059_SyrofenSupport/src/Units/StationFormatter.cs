using System;
using Syrofen.Support.Support;

namespace Syrofen.Support.Units
{
   /// <summary>
   /// Shows a distance as a station. The last Places digits of the whole part go after a plus sign,
   /// so 12345.6 with two places shows as "123+45.6".
   /// </summary>
   public class StationFormatter : NumericFormatter
   {
      private int m_intPlaces;
      private const string PLUS_SIGN = "+";
      private static readonly int DEFAULT_PLACES = 2;

      public StationFormatter()
      {
      }

      public StationFormatter
      (
         int aintId, string asName, Unit aunit, string asFormatCode,
         int aintDecimalDigits
      ) : this(aintId, asName, aunit, asFormatCode, aintDecimalDigits, null, null)
      {
      }


      /// <summary>
      /// The US display unit becomes the formatter's own unit.
      /// </summary>
      public StationFormatter
      (
         int aintId, string asName,
         string asFormatCode, int aintDecimalDigits,
         Unit aunitDisplayDefaultSi, Unit aunitDisplayDefaultUs
      )
         : this(aintId, asName, aunitDisplayDefaultUs, asFormatCode, 
                aintDecimalDigits, aunitDisplayDefaultSi, aunitDisplayDefaultUs)
      {
      }


      public StationFormatter
      (
         int aintId, string asName, Unit aunit, string asFormatCode,
         int aintDecimalDigits, Unit aunitDisplayDefaultSi, Unit aunitDisplayDefaultUs
      ) : base(aintId, asName, aunit, asFormatCode, aintDecimalDigits, aunitDisplayDefaultSi, aunitDisplayDefaultUs, true, string.Empty)
      {
         Places = DEFAULT_PLACES;
      }

      public override int Places
      {
         get { return m_intPlaces; }
         set { m_intPlaces = value; }
      }

      /// <summary>
      /// Exchanges the String representation of the specified double in
      /// specified Unit for a double in the Unit of this NumericFormatter
      /// </summary>
      public override double DoubleUnitFromString(Unit aunit, string astring)
      {
         // Every plus sign is removed before parsing, so "123+45.6" reads back as 12345.6.
         return base.DoubleUnitFromString(aunit,astring.Replace(PLUS_SIGN, string.Empty));
      }

      /// <summary>
      /// Initializes the values of this NumericFormatter with those of the
      /// provided <see cref="NumericFormatter "/>
      /// </summary>
      public override void InitializeFrom(NumericFormatter anf)
      {
         base.InitializeFrom(anf);
         // anf must be a StationFormatter, or the cast throws.
         m_intPlaces = ((StationFormatter)anf).m_intPlaces;
      }

      /// <summary>
      /// Converts the specified double in this class's Unit to a string representation
      /// according to the Format and decimal digits in this object
      /// </summary>
      public override string StringFromDoubleUnit(double adouble, Unit aunit)
      {
         return PlusDelimited(base.StringFromDoubleUnit(adouble, aunit));
      }

      private string PlusDelimited(string astringNumber)
      {
          int intPlace = Places;
         string numberDecimalSeparator = NumberFormatInfoLibrary.Current.CurrentNumberFormatInfo.NumberDecimalSeparator;

         string astringNumberLeft;
         string astringNumberRight;
         string astringNegativeSign;
         string astringPlus;
         string astringPlaces;
         string astringFinal;

         // get to the left and right of the decimal point
        int indx = astringNumber.IndexOf(numberDecimalSeparator);

        // A separator at index 0, as in ".5", does not split the text, so the whole text is
        // treated as the whole part.
        if (indx > 0)
        {
            astringNumberLeft = astringNumber.Substring(0,indx);
            astringNumberRight = astringNumber.Substring(indx);
        }
        else
        {
            astringNumberLeft = astringNumber;
            astringNumberRight = string.Empty;
        }

        // Check for negative sign.  if yes, remove from left and store.
        indx = astringNumber.IndexOf("-");
        // The sign is taken off before padding and put back in front, so -12.3 becomes "-0+12.3"
        // rather than having zeros padded around the minus.
        if (indx == 0)
        {
            astringNumberLeft = astringNumberLeft.Replace("-",string.Empty);
            astringNegativeSign = "-";

        }
        else
        {
            astringNegativeSign = string.Empty;
        }

        // make sure there are enough characters to the left to delimit.  
        // if not, add 0's to the left
        if (astringNumberLeft.Length < intPlace + 1)
        {
            // With two places, "5" becomes "005" and then "0+05", so at least one digit always
            // stays before the plus.
            astringNumberLeft = "0" + astringNumberLeft.PadLeft(intPlace,'0');
        }

         // do delimiting
        astringPlus = astringNumberLeft.Substring(0, astringNumberLeft.Length - intPlace);
        astringPlaces = astringNumberLeft.Substring(astringNumberLeft.Length - intPlace);

        // When Places is zero this is empty, so no plus sign is written.
        if (!string.IsNullOrEmpty(astringPlaces))
        {
            astringPlus = astringPlus + "+" + astringPlaces;
        }

        astringFinal = astringNegativeSign + astringPlus + astringNumberRight;
        return astringFinal;
     }
   }
}
