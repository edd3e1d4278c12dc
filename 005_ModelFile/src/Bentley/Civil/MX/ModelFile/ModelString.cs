/*
 * Exposes one lazily created shared ModelString, whose GetSettings wraps a new ModelStringData in
 * an instance of the held lightweight class; disposal follows the standard dispose pattern.
 */
using System;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Lightweight;
using Bentley.ECObjects.Schema;

namespace Bentley.Civil.MX.ModelFile
{
	public partial class ModelString : IDisposable
	{
		private static ModelString s_instance;

		private LightweightClass m_modelStringClass;

		private IECSchema m_schema;

		private IECInstance m_modelStringInstance;

		/// <summary>
		/// Creates the shared object on the first read and returns that same object on every later
		/// read.
		/// </summary>
		public static ModelString Instance
		{
			get
			{
				bool flag = s_instance == null;
				if (flag)
				{
					s_instance = new ModelString();
				}
				return s_instance;
			}
		}

		public virtual IECInstance GetSettings(string FileFilter)
		{
			bool flag = s_instance == null;
			if (flag)
			{
				s_instance = new ModelString();
			}
			// Each call builds a fresh instance over a new ModelStringData.
			return this.m_modelStringClass.CreateInstance(new ModelStringData());
		}

		private void ReleaseResources()
		{
		}

        /// <summary>
        /// Answers NoOpinion whatever instance, property or array index is passed.
        /// </summary>
        private LWIsNullReturnValue NullDelegateHandler(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
        {
            return LWIsNullReturnValue.NoOpinion;
        }

		public void Dispose()    
		{
			Dispose(true);
			// Finalization is suppressed because Dispose(true) has already run the cleanup path.
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}
	}
}
