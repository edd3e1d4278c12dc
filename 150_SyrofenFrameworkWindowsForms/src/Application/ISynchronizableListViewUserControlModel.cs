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
	/// The model of a list of support elements that can be kept in step with engineering
	/// libraries: what SupportElementListViewControl's synchronize menu asks of it.
	/// </summary>
	public interface ISynchronizableListViewUserControlModel : ISynchronizableUserControlModel
	{
		IListViewEditorModel ListViewEditorModel { get; }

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
	/// A synchronizable list that also imports a batch of library references ticked in the library
	/// dialog.
	/// </summary>
	public interface ISynchronizableListViewUserControlModelEx : ISynchronizableListViewUserControlModel
	{
		bool SupportsBatchLibraryImport { get; set; }

		IDictionary<object, ICheckedEngineeringLibraryItem> CheckedEngineeringReferenceItems { get; }

		void ImportFromLibrary(IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems);
	}
}
