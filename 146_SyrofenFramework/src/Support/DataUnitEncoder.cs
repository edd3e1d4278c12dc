using System;
using System.Runtime.InteropServices;
using Syrofen.Domain;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Convenience class to encode/decode  a value inside of an integer in a way that 
    /// is predictible when decoding involaid values.  The decoding is used to 
    /// determine data unit validity
    /// </summary>
    public class DataUnitEncoder
    {
        /// <summary>
        /// Struct that overlaps the 16 bit portions of a 32 bit value
        /// This structure is used to check for data validity and the retrieve
        /// the underlying value
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Ansi)]
        struct InternalEncodedValue
        {      
	        /// <summary>
	        /// Number overlaps both halves; Low takes the first two bytes, which is the lower 16
	        /// bits on a little-endian machine.
	        /// </summary>
	        [FieldOffset(0)]
	        public UInt32 Number;        
	        [FieldOffset(0)]
            public UInt16 Low;
	        [FieldOffset(2)]
            public UInt16 High;
        }
        
        /// <summary>
        /// A High half equal to this marks a value as encoded; any other High, for example 0 from
        /// an unencoded int, reads as invalid.
        /// </summary>
        static UInt16   s_magicNumber = 999;
        InternalEncodedValue                            m_internalValue;

        /// <summary>
        /// Construct based upon an encoded value
        /// </summary>
        /// <param name="encodedValue">Pre encoded value</param>
        public DataUnitEncoder(int encodedValue)
        {
            // Negative ints keep their bit pattern through the unchecked cast.
            m_internalValue.Number = (UInt32) encodedValue;
        }
        
        /// <summary>
        /// Creates a default encoder that is initalized to a valid state
        /// </summary>
        public DataUnitEncoder()
        {
            // Initialize state to initial valid state
            m_internalValue.High = s_magicNumber;
        }

        /// <summary>
        /// Property that returns the encoded value
        /// </summary>
        public int EncodedValue
        {
            get { return (int) m_internalValue.Number;}
        }

        /// <summary>
        /// Property that allows the client to get a get/get the underlying
        /// value.  When getting, if the data is determined to be invalid
        /// then -1 is returned.
        /// </summary>
        public int Value
        {
            get 
            { 
                if(IsValid)
                {
                    return m_internalValue.Low;
                }
                return -1;
            }
            set 
            { 
                // Ensure valid state
                m_internalValue.High = s_magicNumber;                
                // Only the low 16 bits are kept; e.g. 70000 becomes 4464, and -1 becomes 65535.
                m_internalValue.Low = (UInt16)value;
            }
        }

        /// <summary>
        /// Public propety that determines if the current state of the data is valid
        /// </summary>
        public bool IsValid
        {
            // Low is not checked; any low value counts once High matches.
            get { return m_internalValue.High == s_magicNumber; }
        }        
        
        /// <summary>
        /// Gives the int to store, with 999 in the high half and value in the low half; e.g. 5
        /// gives 999 * 65536 + 5 = 65470469.
        /// </summary>
        public static int EncodeValue(int value)
        {
            DataUnitEncoder me  = new DataUnitEncoder();
            me.Value = value;
            return me.EncodedValue;
        }
    }
}
