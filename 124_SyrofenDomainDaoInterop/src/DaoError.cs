/*
 * Holds a native CDaoError pointer, frees it through Module1.bjj on Dispose, cbs or finalization,
 * and reads Number through Module1.bpa.
 */
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Domain.DaoInterop
{
	public class DaoError
	{
		private unsafe CDaoError* pError;
		
        public unsafe DaoError(CDaoError* error) {
			pError = error;
		}

		protected unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
			if (pError != null) {
				unsafe { 
                    CDaoError* unsafe_error = pError;
                    if (unsafe_error != null) {
                        Module1.bjj(unsafe_error, 1u);
                    }
				}
				// Nulling the pointer makes any later Dispose call or the finalizer skip the
				// release.
				pError = null;
			}
		}

		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		public unsafe int Number => Module1.bpa(pError);

		/// <summary>
		/// Releases like Dispose() but passes false for disposing.
		/// </summary>
		public void cbs() {
			GC.SuppressFinalize(this);
			this.Dispose(false);
		}

		~DaoError() {
			this.Dispose(false);
		}
	}
}
