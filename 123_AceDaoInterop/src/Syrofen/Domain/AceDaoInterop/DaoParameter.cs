/*
 * Owns one native DAO parameter and lets callers set its value. Dispose deletes the native object
 * once and nulls the pointer, so a second call does nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Domain.DaoInterop
{
	class DaoParameter:IDisposable
	{
		#region Constructor

		unsafe internal DaoParameter (CDaoParameter* parameter)
		{
			pParameter=parameter;
		}
	
		unsafe private CDaoParameter* pParameter;
		#endregion

		#region IDisposable Implementation

		unsafe protected void Dispose([MarshalAs (UnmanagedType.U1)] bool disposing)
		{
			if(pParameter != null)
			{
				CDaoParameter* temp = pParameter;
				if (temp != null)
				{
					Module1.DeleteDaoParameter(temp, 1u);
				}
				pParameter = null;
			}
		}

		public virtual void Dispose()
		{
			Dispose (true);
		}

		#endregion

		public object Value
		{
			set
			{
				unsafe
				{
					// There is only a setter; the value goes straight to Module1 with no
					// conversion here.
					Module1.SetDaoParameterValue(pParameter, value);
				}
			}
		}
	}
}
