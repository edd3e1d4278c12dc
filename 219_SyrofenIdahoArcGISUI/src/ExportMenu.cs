/*
 * Describes a COM-registered ArcGIS menu of export entries: the constructor declares six items,
 * and the host asks GetItemInfo for each position 0–5 to learn which command ProgId sits there, so
 * the count and the switch cases must stay in step.
 */
using System.Runtime.InteropServices;
using Syrofen.Support.Support;
using ESRI.ArcGIS.SystemUI;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ExportMenu.
	/// </summary>
	[Guid("DB951746-977C-4220-8DC2-3D8567D21439")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ExportMenu" )]
	[ComVisible(true)]
	public class ExportMenu : Syrofen.ArcGIS.UI.ParentMenuBase
	{
		#region Constructors

		public ExportMenu() : base()
		{
			// Six must equal the switch cases below; a larger count would leave the extra
			// positions with itemDef unset.
			InitializeFields( TextManager.Current["ExportMenu"], 6, System.String.Empty );
        }
		#endregion Constructors


		#region Overridden Methods

		
		public override void GetItemInfo( System.Int32 pos, IItemDef itemDef )
		{
			// Each ID is a ProgId string and must match the target class's ProgId attribute
			// exactly; position 2, for example, yields ExportHAMMER7Command. Group is false for
			// all six entries, so they form one run.
			switch( pos )
			{
				case 0:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ExportEPANETCommand";
					itemDef.Group = false;
					break;
				}
				case 1:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ExportSubmodelsCommand";
					itemDef.Group = false;
					break;
				}
				case 2:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ExportHAMMER7Command";
					itemDef.Group = false;
					break;
				}
				case 3:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PublishIModelCommand";
					itemDef.Group = false;
					break;
				}
				case 4:
				{
					itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.PublishMapIModelCommand";
                    itemDef.Group = false;
                    break;
				}
                case 5:
                {
                    itemDef.ID = "Syrofen.Idaho.ArcGIS.UI.ExportToExcelCommand";
                    itemDef.Group = false;
                    break;
                }
            }
		} // GetItemInfo()

		#endregion Overridden Methods

	} // class ExportMenu

}
