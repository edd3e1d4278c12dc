/*
 * Holds two loosely typed values with value equality, usable as a key and value through the Key
 * and Value aliases.
 */
using System.Diagnostics;

namespace Syrofen.Support.Support
{
	[DebuggerDisplay( "[{First}, {Second}]" )]
	public class Pair
	{
		public object First;
		public object Second;

		private int hashCode = int.MinValue;

		public Pair()
		{
		}

		public Pair( object first, object second )
		{
			First = first;
			Second = second;
		}

		public override bool Equals( object obj )
		{
			if( !( obj is Pair ) )
			{
				return false;
			}
			Pair otherPair = ( Pair )obj;
			// A null First or Second is equal only to null.
			return object.Equals( otherPair.First, First ) && object.Equals( otherPair.Second, Second );
		}

		/// <summary>
		/// The hash is computed once and cached, with int.MinValue marking it as not yet computed,
		/// so later changes to First or Second do not change it. Each part adds the sign-extended
		/// lowest byte and third byte of the member's hash, and the second part is shifted left 16.
		/// Hashes 0x00030201 and 5 give (1 + 3) + (5 &lt;&lt; 16) = 327684.
		/// </summary>
		public override int GetHashCode()
		{
			if( hashCode == int.MinValue )
			{
				int a = First.GetHashCode();
				int b = Second.GetHashCode();

				int hashCodeOfA = ( a << 24 >> 24 ) + ( a << 8 >> 24 );
				int hashCodeOfB = ( ( ( b << 24 >> 24 ) + ( b << 8 >> 24 ) ) << 16 );
				hashCode = hashCodeOfA + hashCodeOfB;
			}
			return hashCode;
		}

		public object Key
		{
			get { return First; }
			set { First = value; }
		}

		public object Value
		{
			get { return Second; }
			set { Second = value; }
		}
	}
}
