/*
 * Loads the CAD datasets of a DGNDB file on demand and shares them among proxies by reference
 * counting. Subclasses of the abstract loader create the file in CreateDgnDbFile. The loader then
 * loads the datasets and caches them. Each proxy adds a reference when constructed and releases it
 * when disposed, so the last proxy to be disposed also disposes the shared datasets. A proxy holds
 * no dataset until Open selects one by entity type, and until then its properties return zero,
 * empty or null.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.Support.Cad;

namespace Syrofen.DgnPlatform
{
	#region DgnDbDataSetLoader
	abstract class DgnDbDataSetLoader: IDisposable
	{
		#region Public Methods
		internal DgnDbDataSetLoader(string dgndbFilename)
		{
			m_dgndbFilename = dgndbFilename;
			m_refCount = 0;
		}

		internal ICADFileDataSet[] GetCADFileDataSets()
		{
			// Loading happens only when nothing is cached and no load has yet produced an invalid
			// result. Once m_isValid is false, later calls return the cached value without
			// retrying.
			if ((!m_isValid.HasValue || m_isValid.Value) && m_datasets == null)
			{
				CreateDgnDbFile();
				m_datasets = DgnDbLibrary.LoadDgnDbFile(m_dgndbFilename, null);
				int err = DgnDbLibrary.LastErrorStatus;
				// Status values 0 and 255 are both accepted. Any other nonzero status is thrown as
				// a DgnDbException carrying the library's error text.
				if (err != 0 && err != 255)
				{
					throw new DgnDbException(DgnDbLibrary.LastErrorText);
				}
				// The loader counts as valid only when at least one dataset came back. A null or
				// empty result marks it invalid for good.
				m_isValid = (null != m_datasets && m_datasets.Length > 0);
			}
			return m_datasets;
		}

		internal void AddReference()
		{
			m_refCount++;
		}

		internal void ReleaseReference()
		{
			// The last release disposes the shared datasets and clears the cache. A later
			// GetCADFileDataSets call on a still-valid loader will therefore load them again.
			if (--m_refCount == 0)
			{
				DisposeDataSets();
				m_datasets = null;
			}
		}

		internal void DisposeDataSets()
		{
			if (null != m_datasets)
			{
				foreach (IDisposable dataset in m_datasets)
				{
					if (null != dataset)
						dataset.Dispose();
				}

				m_datasets = null;
			}
		}
		#endregion

		#region Public Properties
		internal bool IsValid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return m_isValid.HasValue ? m_isValid.Value : true; }
		}
		#endregion

		#region Protected Methods
		protected abstract void CreateDgnDbFile();

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
		{
			if (bDisposing)
			{
				DisposeDataSets();
			}
		}
		#endregion

		#region IDisposable Members
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region Private Properties - Member Variables
		protected string m_dgndbFilename;
		protected ICADFileDataSet[] m_datasets;
		protected bool? m_isValid;
		protected int m_refCount;
		#endregion
	}
	#endregion

	#region DgnDbFileDataSetProxy
	class DgnDbFileDataSetProxy: ICADFileDataSet
	{
		#region Public Methods
		internal DgnDbFileDataSetProxy(DgnDbDataSetLoader loader, CADEntityType entityType)
		{
			m_loader = loader;
			m_dataset = null;
			m_entityType = entityType;

			m_loader.AddReference();
		}
		#endregion

		#region Public Properties

		public virtual int Position
		{
			get { return null == m_dataset ? 0 : m_dataset.Position; }
		}

		public virtual bool IsEOF
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return null == m_dataset || m_dataset.IsEOF; }
		}

		public virtual int Count
		{
			get { return null == m_dataset ? 0 : m_dataset.Count; }
		}

		public virtual bool IsValid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return m_loader.IsValid; }
		}

		public virtual Syrofen.Support.Support.GeometryRectangle Extent
		{
			get { return null == m_dataset ? Syrofen.Support.Support.GeometryRectangle.Empty : m_dataset.Extent; }
		}

		public virtual Syrofen.Support.Units.Unit UnitOfLength
		{
			get { return Syrofen.Support.Units.Unit.Meters; }
		}

		public virtual CADEntityType EntityType
		{
			get { return m_entityType; }
		}

		public virtual ICADFieldCollection Fields
		{
			get { return null == m_dataset ? null : m_dataset.Fields; }
		}

		public virtual ICADGeometryData GeometryData
		{
			get { return null == m_dataset ? null : m_dataset.GeometryData; }
		}

		public virtual bool IsOpen
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return null != m_dataset && m_dataset.IsOpen; }
		}
		#endregion

		#region Public Methods

		public virtual void MoveFirst()
		{
			if (m_dataset != null)
				m_dataset.MoveFirst();
		}

		public virtual void MoveNext()
		{
			if (m_dataset != null)
				m_dataset.MoveNext();
		}

		public virtual void MovePrevious()
		{
			if (m_dataset != null)
				m_dataset.MovePrevious();
		}

		public virtual void Open()
		{
			if (null == m_dataset)
			{
				ICADFileDataSet[] datasets = m_loader.GetCADFileDataSets();

				// Only a four-element result is used, indexed by the entity type's integer value;
				// for example, a type whose value is 2 takes datasets[2]. Any other result leaves
				// the proxy unopened.
				if (null != datasets && datasets.Length == 4)
				{
					m_dataset = datasets[(int)EntityType];
				}
			}
		}

		public virtual void Close()
		{
			// Close only drops this proxy's link. The dataset stays owned by the loader and is not
			// disposed here.
			m_dataset = null;
		}
		#endregion

		#region IDisposable Members
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
		{
			if (bDisposing)
			{
				// This release balances the AddReference made in the constructor.
				m_loader.ReleaseReference();
				m_dataset = null;
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region Private Properties - Member Variables
		private DgnDbDataSetLoader m_loader;
		private ICADFileDataSet m_dataset;
		private CADEntityType m_entityType;
		#endregion
	}
	#endregion
}
