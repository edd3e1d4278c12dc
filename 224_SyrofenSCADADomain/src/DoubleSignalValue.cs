/*
 * Holds a double signal reading with its timestamp and quality. A missing or unconvertible raw
 * object becomes NaN, and a non-finite value whose stored quality is good or good-local-override
 * is reported as bad.
 */
using System;

namespace Syrofen.SCADA.Domain
{
   /// <summary>
   /// SignalValue class derived from ISignalValue for supporting double values
   /// </summary>
   public class DoubleSignalValue : SignalValueBase<double>
   {
      #region Constructors

      public DoubleSignalValue(double value, DateTime timeStamp)
         :
         base(value, timeStamp)
      {
      }

      public DoubleSignalValue(double value, DateTime timeStamp, SignalValueQuality quality)
         :
         base(value, timeStamp, quality)
      {
      }

      public DoubleSignalValue(object value, DateTime timeStamp, SignalValueQuality quality)
         :
         this(double.NaN, timeStamp, quality)
      {
         if (value == null)
         {
            return;
         }

         try
         {
            m_rawValue = Convert.ToDouble(value);
         }
         catch
         {
            //attempt to convert the value but since the NaN has already been assigned
            //continue forward.
         }
      }

      #endregion Constructors

      #region Methods

      public override bool Equals(object obj)
      {
         if (obj == null)
         {
            return false;
         }

         ISignalValue castedValue = obj as ISignalValue;

         if (castedValue == null)
         {
            return false;
         }

         // NaN never equals NaN with ==, so the second test lets two NaN readings compare equal.
         // The timestamps must then match to the tick, and the derived Quality values must match.
         if (Value == castedValue.Value || (double.IsNaN(Value) && double.IsNaN(castedValue.Value)))
         {
            if (TimeStamp.Ticks == castedValue.TimeStamp.Ticks)
            {
               return Quality == castedValue.Quality;
            }
         }

         return false;
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      #endregion Methods

      #region Properties

      public override double Value
      {
         get
         {
            return m_rawValue;
         }
      }

      public override SignalValueQuality Quality
      {
         get
         {
            // A stored good quality paired with NaN or infinity reads as bad; any other stored
            // quality passes through unchanged.
            if (double.IsNaN(Value) || double.IsInfinity(Value))
            {
               if (m_quality == SignalValueQuality.good || m_quality == SignalValueQuality.goodLocalOverride)
               {
                  return SignalValueQuality.bad;
               }
            }

            return m_quality;
         }
      }

      #endregion Properties
   }
}
