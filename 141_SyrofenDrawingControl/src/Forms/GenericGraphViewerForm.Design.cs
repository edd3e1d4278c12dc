/*
 * Declares the form's chart control, toolbar, edit button and toolbar image list fields.
 */
using System.Windows.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Steema.Components;


namespace Syrofen.Drawing.Control.Forms
{
	partial class GenericGraphViewerForm
	{
		private LineChartControl m_chartControl;
		private System.Windows.Forms.ToolBar toolBarGenericGraphViewer;
		private System.Windows.Forms.ToolBarButton toolBarButtonEdit;
		/// <summary>
		/// InitializeVisually later gives the toolbar a new list in place of this one.
		/// </summary>
		private System.Windows.Forms.ImageList imageListToolbar;
	}
}
