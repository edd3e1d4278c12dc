/*
 * Hidden-toolbar command that opens the data table for the elements selected in the current
 * project. OnClick copies the selection into a hashtable through GetSelectedHmIDandTypeIDHashtable
 * and pairs it with the localized no-selection message. It then sends both through the parent form
 * UI model as a DataTable command.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Drawing.Control.Support;
using Syrofen.Idaho.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{

	/// <summary>
	/// Edit group - Data table
	/// </summary>
	[Guid("CFC584DD-7039-4165-8586-66B4F01B8DB4")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.DataElementCommand")]
	[ComVisible(true)]
	public class DataElementCommand : ParentCommandBase
	{

		#region Construction
		 
		// --------------------------------------------------------------------
		/// <summary>
		/// DataElementCommand
		/// </summary>
		public DataElementCommand()
		{
			SetCaptionKey("mldDataTableMenuItem");
			m_bEnabled = true;
		}
		#endregion
		#region Properties
		public override bool Public
		{
			get
			{
				//it is only accessible from invisably toolbar
				return false;
			}
		}
		#endregion
		#region Methods
		// --------------------------------------------------------------------
		public override void OnClick()
		{
			IApplicationManager m_appManger = null;

			m_appManger = ApplicationManagerBase.GetInstance();
			IArcGISSelection m_selection = m_appManger.CurrentProject.Selection;

			// The initial capacity is set to the selected element count, so the table does not
			// have to grow while it is filled.
			System.Collections.IDictionary selectedFeatures = new System.Collections.Hashtable(m_selection.SelectedElementCount());
			m_selection.GetSelectedHmIDandTypeIDHashtable(selectedFeatures);

			// The second argument is the localized text stored under the key for no element
			// selected in the current project.
			MessageGraphRequestedEventArgs e = new MessageGraphRequestedEventArgs(selectedFeatures, TextManager.Current["noElementSelectedInCurrentProject"]);

			WaterGEMSParentFormUIModel parentUIModel = 
				m_appManger.ParentFormSurrogate.ParentFormUIModel as WaterGEMSParentFormUIModel;

			parentUIModel.ExecuteCommand(Syrofen.Framework.Application.CommandType.DataTable,e);
			
		}
		#endregion
	}
}
