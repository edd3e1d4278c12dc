/*
 * Query-definition wrapper holding the native pointer and its owning DaoDatabase. Close, Dispose()
 * and Dispose(bool) all end in DisposeInternal, so any of them releases it the same way.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Syrofen.Domain.DaoInterop
{
	public partial class DaoQueryDef:IDisposable
	{
		#region Constructor

		unsafe internal DaoQueryDef(CDaoQueryDef* querydef, DaoDatabase dbOwner)
		{
			pQueryDef = querydef;
			database=dbOwner;
		}
	
		unsafe private CDaoQueryDef* pQueryDef;

		#endregion
	
		#region Public Methods

		public void Close()
		{
			DisposeInternal();
		}

		#endregion

		#region Dispose methods

		private void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
		{
			Close();
		}

		public virtual void Dispose()
		{
			Dispose (true);
		}

		#endregion

		private IDictionary parametersCacheByName;
		private DaoDatabase database;
		private String lastQueryText;

	}
}
