/*
 * COM exception that also exposes the signed low word of its HRESULT.
 */
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Domain.DaoInterop
{
	public class DAOException: COMException
	{
		public DAOException (String errorMessage, int hresult) : base (errorMessage, hresult)
		{
		}

		public short JetErrorCode{

			get{
				// Shifting left and then arithmetically right keeps only the low word, with its
				// sign. For example, 0x800A00FF gives 255, and a low word of 0xFFFF gives -1.
				unchecked{	int d1 = ErrorCode << 16;
								short s1 = (short) (d1 >> 16);
				
								return s1;				}

			}

		}

	}

}
