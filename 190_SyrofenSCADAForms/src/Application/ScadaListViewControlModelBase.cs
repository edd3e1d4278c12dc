/*
 * Abstract list-view control model for SCADA support elements whose engineering-library hooks have
 * no effect. Browse, connect, import, export, synchronize and the report and graph display calls
 * return without doing anything. Selections, the standard library types and the report and graph
 * form factories return null. The element always reports itself as unconnected. Derived models
 * also get the current domain project, found through the application model's project manager.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Support;

namespace Syrofen.SCADA.Forms.Application
{
	public abstract class ScadaListViewControlModelBase :  SupportElementListViewControlModelBase
	{
		public ScadaListViewControlModelBase( string name, IApplicationModel applicationModel )
			: base( name, applicationModel )
		{
		}

		public override void BrowseEngineeringLibrary()
		{

		}

		public override void ConnectToLibrary(IEngineeringReference alibraryreference)
		{

		}

		public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName)
		{

		}

		public override ImageList GetSynchronizationImageList(IContainer components)
		{
			// Each call creates a new, empty ImageList and does not add it to the supplied
			// components container, so the caller must dispose of it.
			return new ImageList();
		}

		public override void ImportFromLibrary(IEngineeringReference alibraryreference)
		{

		}

		public override bool IsSupportElementConnected
		{
			get
			{
				// Always false, whatever the element's state.
				return false;
			}
		}

		protected override SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel, IDomainElementEditorModel aeditormodelDomain)
		{
			return null;
		}

		protected override SyrofenFormModel NewReportFormModel()
		{
			return null;
		}

		protected override SyrofenFormModel NewReportFormModel(int aintElementId)
		{
			return null;
		}

		public override object[] SelectEngineeringLibrary()
		{
			return null;
		}

		public override IEngineeringReference SelectEngineeringReference()
		{
			IEngineeringReference td = null;
			return td;
		}

		public override IEngineeringReference SelectEngineeringReference(string[] astringEngineeringLibraryTypes)
		{
			return null;
		}

		public override IEngineeringReference SelectEngineeringReferenceFromCurrentAsTemplate()
		{
			return null;
		}

		public override void ShowDetailedReport(int aintPosition)
		{

		}

		public override void SynchronizeFromLibrary()
		{

		}

		public override void SynchronizeToLibrary()
		{

		}

		public override void ShowGraph(int aintPosition, object[] aobjectData)
		{

		}

		public override string[] StandardEngineeringLibraryTypes
		{
			get
			{
				// Null rather than an empty array, so callers that iterate these types must check
				// for null first.
				return null;
			}
		}

		protected IDomainProject CurrentProject
		{
			get
			{
				// Null when the manager's current project is null or is not an IDomainProject.
				return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
			}
		}
	}
}
