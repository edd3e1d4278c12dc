/*
 * Stores a two-coordinate point and converts it to and from a raw byte array by copying its memory
 * through pointers, so GetBytes and the byte-array constructor undo each other on the same
 * machine.
 */
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Domain
{
	/// <summary>
	/// Sequential layout keeps x in bytes 0 to 7 and y in bytes 8 to 15.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct GenericPoint : IBlobable
	{
		private Double x;
		private Double y;

		public GenericPoint( double x, double y )
		{
			this.x = x;
			this.y = y;
		}

		public GenericPoint( Byte[] buffer )
		{
			// Two doubles take 16 bytes, and any other length throws before the pointer copy.
			if( buffer.Length != 16 )
			{
				throw new Exception();
			}

			fixed( Byte* buf_ptr = buffer )
			{
				GenericPoint* pShort = (GenericPoint*)( buf_ptr );
				this = *pShort;
			}
		}

		public byte[] GetBytes()
		{
			byte[] b = new byte[ GetNumberOfBytes() ];
			fixed( byte* pBuff = b )
			{
				GenericPoint* pCoord = (GenericPoint*)pBuff;
				*pCoord = this;
			}
			return b;
		}

		public int GetNumberOfBytes()
		{
			return sizeof( GenericPoint );
		}

		public Double X
		{
			get { return x; }
			set { x = value; }
		}

		public Double Y
		{
			get { return y; }
			set { y = value; }
		}
	}
}
