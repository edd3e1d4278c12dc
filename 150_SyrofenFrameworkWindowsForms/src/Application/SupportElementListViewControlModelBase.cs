/*
 * Abstract base for the models behind support-element list view controls. Derived classes supply
 * the report, graph and engineering-library operations. The base builds one list view editor model
 * through GetListViewEditorModel on first use, caches it and disposes it together with this
 * control model. The synchronizable editor model is that same cached instance cast to
 * ISynchronizableElementEditorModel, so the derived factory must return an object that implements
 * both interfaces. The compute hooks default to doing nothing, validation passes, and no results
 * are reported.
 */
namespace Syrofen.Framework.Windows.Forms.Application
{
	using System.ComponentModel;
	using System.Windows.Forms;

	using Syrofen.Support.Support;
	using Syrofen.Framework.Adapting;
	using Syrofen.Domain;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Windows.Forms.Support;

	/// <summary>
	/// Defines common methods for supportting list view controls.
	/// </summary>
	public abstract class SupportElementListViewControlModelBase : SyrofenUserControlModel, ISynchronizableListViewUserControlModel
	{
		public abstract ImageList GetSynchronizationImageList(IContainer components);

		public abstract void ShowDetailedReport(int aintPosition);

		public abstract void ShowGraph(int aintPosition, object[] aobjectData);

        public abstract void BrowseEngineeringLibrary();

        public abstract IEngineeringReference SelectEngineeringReference();
        public abstract IEngineeringReference SelectEngineeringReferenceFromCurrentAsTemplate();
		public abstract IEngineeringReference SelectEngineeringReference(string[] astringEngineeringLibraryTypes);
		public abstract object[] SelectEngineeringLibrary();
		
		public abstract void SynchronizeFromLibrary();
		public abstract void SynchronizeToLibrary();

        public abstract void ImportFromLibrary(IEngineeringReference alibraryreference);
        public abstract void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName);
		public abstract void ConnectToLibrary(IEngineeringReference alibraryreference);

		public abstract bool IsSupportElementConnected { get; }

		public abstract string[] StandardEngineeringLibraryTypes { get; }

		protected abstract SyrofenFormModel NewGenericGraphViewerFormModel(
			string astringLabel ,IDomainElementEditorModel	aeditormodelDomain);
		
		protected abstract SyrofenFormModel NewReportFormModel();

		protected abstract SyrofenFormModel NewReportFormModel( int aintElementId );
		

		protected abstract IListViewEditorModel	GetListViewEditorModel();



		public SupportElementListViewControlModelBase( string astringName
											, IApplicationModel amodel	) : base( astringName , amodel )
		{
		}

		/// <summary>
		/// Disposes the list view editor model only if ListViewEditorModel was read at least once;
		/// otherwise none was ever created.
		/// </summary>
		public override void Dispose()
		{
			if( m_editormodelListView != null)
			{
				m_editormodelListView.Dispose();
			}
			base.Dispose();
		}
		private IListViewEditorModel m_editormodelListView;

		/// <summary>
		/// The default compute hook does nothing; derived models that can compute the element at
		/// the given position override it along with Validate and HasResults.
		/// </summary>
		public virtual void Compute(int position, object ownerWindow, params object[] args)
		{
		}

		/// <summary>
		/// Default validation always passes, so callers that check it before computing go ahead
		/// unless a derived class overrides it.
		/// </summary>
		public virtual bool Validate(int position, object ownerWindow, bool isComputing = false, params object[] args)
		{
			return true;
		}

		public virtual bool HasResults(int position, params object[] args)
		{
			return false;
		}

		public virtual void BatchCompute(object ownerWindow)
		{
		}


		/// <summary>
		/// Created by the derived factory on first read and then reused; if the factory returns
		/// null, it is called again on the next read.
		/// </summary>
		public IListViewEditorModel ListViewEditorModel
		{
			get
			{
				if ( m_editormodelListView == null )
				{
					m_editormodelListView = GetListViewEditorModel();
				}
				return m_editormodelListView;
			}
		}

		public ISynchronizableElementEditorModel SynchronizableElementEditorModel
		{
			get
			{
				// Explicit cast: throws InvalidCastException if the derived editor model does not
				// implement ISynchronizableElementEditorModel.
				return (ISynchronizableElementEditorModel)ListViewEditorModel;
			}
		}
		private MeasureStringDelegate m_measureStringDelegate;

		public MeasureStringDelegate MeasureStringDelegate
		{
			get
			{
				return m_measureStringDelegate;
			}
			set
			{
				m_measureStringDelegate = value;
			}
		}

	}
}
