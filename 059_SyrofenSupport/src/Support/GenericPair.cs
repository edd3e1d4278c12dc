using System;
using System.Diagnostics;

namespace Syrofen.Support.Support
{
	/// <summary>
	/// A pair of two values.
	/// </summary>
	[DebuggerDisplay("[{First}, {Second}]")]
	public class GenericPair<TFirst, TSecond>
	{

		private TFirst m_first;
		private TSecond m_second;

		/// <summary>
		/// Initializes a new object with default values.
		/// </summary>
		public GenericPair()
		{
		}

		/// <summary>
		/// Initializes a new instance with the specified values.
		/// </summary>
		/// <param name="first"></param>
		/// <param name="second"></param>
		public GenericPair( TFirst first, TSecond second )
		{
			m_first = first;
			m_second = second;
		}

		/// <summary>
		/// The first value of the pair
		/// </summary>
		public TFirst First
		{
			get { return m_first; }
			set { m_first = value; }
		}

		/// <summary>
		/// The second value of the pair
		/// </summary>
		public TSecond Second
		{
			get { return m_second; }
			set { m_second = value; }
		}

		/// <summary>
		/// Determines if two pairs are equal.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// Pairs match only with exactly the same type arguments. First and Second of the other
			// pair must not be null, since Equals is called on them.
			if ( !( obj is GenericPair<TFirst, TSecond> ) )
			{
				return false;
			}

			GenericPair<TFirst, TSecond> that = (GenericPair<TFirst, TSecond>)obj;

			// first and second must both be equal to the same items in the other

			if ( !that.First.Equals( First ) )	// equal 
			{
				return false;
			}
			if ( !that.Second.Equals( Second ) )
			{
				return false;
			}

			// they are the same
			return true;
		}

		/// <summary>
		/// Cached hashcode combined from the first and second values.
		/// </summary>
		private int m_hashCode = int.MinValue;
		public override int GetHashCode()
		{
			// only generate hashcode once
			if ( m_hashCode == int.MinValue )
			{
				// The hash is computed on the first call and kept. Setting First or Second later
				// does not change it. Both values must be non-null here.
				int hash1 = First.GetHashCode();
				int hash2 = Second.GetHashCode();

				int high = ( hash1 << 24 ) >> 24;	// lowest 8bit
				high += ( hash1 << 8 ) >> 24;		// bits 16 to 23

				int low = ( hash2 << 24 ) >> 24;	// lowest 8bit
				low += ( hash2 << 8 ) >> 24;		// bits 16 to 23

				low <<= 16;

				// Each byte is sign-extended by the arithmetic shift. For example, hash1
				// 0x00120034 gives high 52+18=70, and hash2 0x00050007 gives low (7+5)<<16=786432,
				// so the hash is 786502.
				m_hashCode = high + low;
			}

			return m_hashCode;
		}
	}
}
