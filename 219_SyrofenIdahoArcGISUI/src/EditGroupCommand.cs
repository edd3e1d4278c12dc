/*
 * Edit group menu command whose behaviour comes entirely from EditGroupBase; the constructor only
 * sets the caption key that supplies the menu text.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;

namespace Syrofen.Idaho.ArcGIS.UI
{

	/// <summary>
	/// Edit Group Menu
	/// </summary>
	[Guid("844F6A7C-9A2B-48e0-B3CB-96D8E844A121")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.EditGroupCommand")]
	[ComVisible(true)]
	public class EditGroupCommand : EditGroupBase
	{

		#region Construction

		// --------------------------------------------------------------------
		/// <summary>
		/// Default constructor
		/// </summary>
		public EditGroupCommand()
		{
	        SetCaptionKey("EditGroupMenuItem");
		}
		#endregion

	}
}
