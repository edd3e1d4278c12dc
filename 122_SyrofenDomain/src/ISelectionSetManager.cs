/*
 * Declares a manager for selection sets that also handles folder lookup and child counts.
 */
using System;
using Syrofen.Support.Support;
namespace Syrofen.Domain
{
	public interface ISelectionSetManager : IModelingElementManager, IListManager, ITreeElementManager
	{
		IField SelectionSetField(string name);
		Int32 ChildCount(Int32 folderID);
		HmIDCollection SelectionSetFolderIDs();
		/// <summary>
		/// Takes a folder name and a parent folder ID, and returns a folder ID.
		/// </summary>
		Int32 FindFolder(string folder, Int32 parentID);
	}
}
