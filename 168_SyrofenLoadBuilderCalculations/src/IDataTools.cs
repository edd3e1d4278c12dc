/*
 * Declares the data tools the load builder needs: checking for, opening and creating data layers
 * by path, plus dialog-based open and save that filter by shape type.
 */
using System;
using Syrofen.Domain;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Calculations
{

	/// <summary>
	///  General data tools required by the load builder
	/// </summary>
	public interface IDataTools
	{
		bool LayerExists(string path);
		IDataLayer OpenLayer(string path);
		/// <summary>
		/// The new layer gets the given shape type, with another layer passed in as a template.
		/// </summary>
		void CreateLayer(string path, DomainElementShapeType type, IDataLayer pTemplate);
		string OpenWithDialogPrompting(IntPtr ownerWindowHandle, string dialogTitle, string startPath, DomainElementShapeType[] filter, IDomainElementManager[] domainElementManager, bool isMultipleDomainElementsAllowed);
		/// <summary>
		/// Same as the other overload, but without the flag for allowing multiple domain elements.
		/// </summary>
		string OpenWithDialogPrompting(IntPtr ownerWindowHandle, string dialogTitle, string startPath, DomainElementShapeType[] filter, IDomainElementManager[] domainElementManager);
		/// <summary>
		/// Save returns an IFileProxy and takes a SaveDelegate, while the open calls return a
		/// string.
		/// </summary>
		IFileProxy SaveWithDialogPrompting(IntPtr ownerWindowHandler, string dialogTitle, string startPath, DomainElementShapeType filter, SaveDelegate saveDelegate);
	}
}
