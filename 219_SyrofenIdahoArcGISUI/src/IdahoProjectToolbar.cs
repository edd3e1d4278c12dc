/*
 * A COM-visible ArcMap toolbar holding three project commands, referenced by ProgID. ArcMap fills
 * it by asking GetItemInfo for each position below ItemCount. The static functions add or remove
 * the class in ArcMap's command bar category during COM registration.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.SystemUI;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("DE1913B3-CEC8-4bca-9F4C-66B734AC7753")]
    [ProgId("Syrofen.Idaho.ArcGIS.UI.IdahoProjectToolbar")]
    [ComVisible(true)]
    public class IdahoProjectToolbar : IToolBarDef
	{
		#region Constructors

		public IdahoProjectToolbar() {}

		#endregion

		#region Static Methods

		#region Register/Unregister

		/// <summary>
		/// Runs when the assembly is registered for COM, with the registry key of this class.
		/// </summary>
		[ComRegisterFunction]
		public static void Register(string sKey)
		{
			MxCommandBars.Register(sKey);
		}
		
		[ComUnregisterFunction]
        public static void Unregister(string sKey)
		{
			MxCommandBars.Unregister(sKey);
		}

		#endregion //Register/Unregister
		#endregion //Static Methods

		#region Implements IToolBar

		/// <summary>
		/// Positions 0 to 2 are filled, and any other position leaves itemDef unchanged. No item
		/// starts a new group, so the toolbar has no separators.
		/// </summary>
		public void GetItemInfo(int pos, IItemDef itemDef)
		{
			switch(pos)
			{
                case 0: // Add new project 
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.AddNewProjectCommand";
                    itemDef.Group = false;
                    break;
                case 1: // Add existing project
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.AddExistingProjectCommand";
                    itemDef.Group = false;
                    break;
                case 2: // Projects
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ProjectsCommand";
                    itemDef.Group = false;
                    break;
			}
		}
		public string Caption { get {return TextManager.Current["idahoProjectToolbar"];}}
		public string Name { get { return "IdahoProjectToolbar";} }
		public int ItemCount { get {return 3;} }

		#endregion //Implements IToolBar
	}
}
