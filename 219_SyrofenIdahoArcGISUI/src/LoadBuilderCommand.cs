/*
 * A COM-visible ArcGIS command that hands the current project's feature dataset to the load
 * builder. On click, it selects EsriDataTools as the library's data-tools type and wraps the
 * dataset's COM IUnknown pointer in an EsriDataSet. It then runs LaunchLoadBuilder with that
 * dataset, disposes it, and finally resets the project's undo manager.
 */
using System;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Calculations.Data.Esri;
using ESRI.ArcGIS.Geodatabase;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for LoadBuilderCommand.
	/// </summary>
	[System.Runtime.InteropServices.Guid("D0CB41A1-92A4-4a9f-A77E-A39116D86CB1")]
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.LoadBuilderCommand")]

	public class LoadBuilderCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors ............................................................................

		public LoadBuilderCommand()
			:
			base()
		{
			this.SetBitmap("loadbuilder");
			this.SetCaptionKey( "ToolsLoadBuilder" );
			this.RequiresProject = true;
		    this.RequiresNoEdit = true;
		}		

	#endregion	
	#region Overrides ...............................................................................

		/// <summary>
		/// Called when the command is clicked from the ArcGIS tool bar or menu.
		/// </summary>
		public override void OnClick()
		{
			// The data-tools type is set on every click, before any EsriDataSet is built or
			// opened.
			LoadBuilderLibrary.SetDataToolsType( typeof( EsriDataTools ) );
			IApplicationManager appManager = ApplicationManagerBase.GetInstance();
			IArcGISProject project         = appManager.CurrentProject;
			IArcGISProjectGeodatabase projectGeodatabase = project.ArcGISProjectGeodatabase;
			IFeatureDataset featureDataSet = projectGeodatabase.FeatureDataset;
			// The feature dataset reaches EsriDataSet as a raw IUnknown pointer rather than as the
			// managed interface.
			IntPtr pDataSet                = System.Runtime.InteropServices.Marshal.GetIUnknownForObject( featureDataSet );
			// The using block disposes the dataset once the load builder command returns, and also
			// when that command throws.
			using ( EsriDataSet dataSet    = new EsriDataSet() )
			{
				dataSet.Open( pDataSet );
				this.ExecuteCommand( Support.ApplicationCommands.LaunchLoadBuilder, dataSet );
			}

			// Could have changed data in the database
			if ( appManager.CurrentProject != null )
			{
				// CurrentProject is read again and null-checked here instead of reusing the
				// earlier project variable. The cast requires that object to implement
				// IArcGISUndoManager; otherwise it throws InvalidCastException.
				IArcGISUndoManager undomanager = (IArcGISUndoManager)appManager.CurrentProject;
				undomanager.Reset();
			}
		}	
		#endregion
	}
}
