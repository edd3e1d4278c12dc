using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Application
{
	/// <summary>
	/// What every model of a control kept in step with engineering libraries offers: the images of
	/// its synchronize menu and the library types it reads.
	/// </summary>
	public interface ISynchronizableUserControlModel
	{
		ImageList GetSynchronizationImageList(IContainer components);

		string[] StandardEngineeringLibraryTypes { get; }
	}

	/// <summary>
	/// The model of a tree of support elements kept in step with engineering libraries; the
	/// operations act on the tree's selected node.
	/// </summary>
	public interface ISynchronizableTreeViewUserControlModel : ISynchronizableUserControlModel
	{
		ISynchronizableTreeEditorModel TreeEditorModel { get; }

		bool IsSupportElementConnected { get; }

		void BrowseEngineeringLibrary();

		IEngineeringReference SelectEngineeringReference();

		IEngineeringReference SelectEngineeringReferenceFromCurrentAsTemplate();

		object[] SelectEngineeringLibrary();

		void SynchronizeFromLibrary();

		void SynchronizeToLibrary();

		void ImportFromLibrary(IEngineeringReference alibraryreference);

		void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName);

		void ConnectToLibrary(IEngineeringReference alibraryreference);
	}

	/// <summary>
	/// A synchronizable tree that also imports a batch of library references ticked in the library
	/// dialog.
	/// </summary>
	public interface ISynchronizableTreeViewUserControlModelEx : ISynchronizableTreeViewUserControlModel
	{
		bool SupportsBatchLibraryImport { get; set; }

		IDictionary<object, ICheckedEngineeringLibraryItem> CheckedEngineeringRefrenceItems { get; }

		void ImportFromLibrary(IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems);
	}
}
