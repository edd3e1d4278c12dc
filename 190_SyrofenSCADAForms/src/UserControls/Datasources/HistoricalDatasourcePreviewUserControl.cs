/*
 * Shows a preview of a historical datasource as a grid inside the inherited preview group box. The
 * overrides set the group title from localized text and bind the grid to the model's historical
 * table model. Every refresh path ends in a forced requery followed by a full grid redraw.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.SCADA.Forms.Application.Datasources;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.SCADA.Domain;


namespace Syrofen.SCADA.Forms.UserControls.Datasources
{
   public class HistoricalDatasourcePreviewUserControl : PreviewUserControlBase
   {
      public HistoricalDatasourcePreviewUserControl():base()
      {
         InitializeComponent(); 
      }

      /// <summary>
      /// Routes through RefreshDataView, which in turn calls RefreshRealtimeTable, so all refreshes
      /// share one path.
      /// </summary>
      public override void RefreshUserControl()
      {
         RefreshDataView( false );
      }

      public override void RefreshDataView(bool overrideRefresh)
      {
         RefreshRealtimeTable( false );
      }

      protected override void InitializeText()
      {
         base.InitializeText();
         groupBoxPreview.Text = TextManager.Current[ "HistoricalDatasourcePreview" ];
      }

      protected override void InitializeBindings()
      {
         // The grid must receive the table model before the first requery, so that the initial
         // refresh has a model to redraw from.
         flexGridControlRealTimeValues.TableModel = HistoricalDatasourcePreviewControlModel.DatasourceHistoricalTableModel;
         RefreshRealtimeTable( true );
      }

      private void RefreshRealtimeTable( bool reset )
      {
         // Requery is always passed true here, whatever the caller asked for. FullRefresh then
         // makes the grid redraw from the newly loaded rows.
         HistoricalDatasourcePreviewControlModel.DatasourceHistoricalTableModel.Requery( true );
         flexGridControlRealTimeValues.FullRefresh();
      }

      /// <summary>
      /// The `as` cast yields null when UserControlModel is not a
      /// HistoricalDatasourcePreviewUserControlModel, so the callers above would then throw a
      /// NullReferenceException.
      /// </summary>
      private HistoricalDatasourcePreviewUserControlModel HistoricalDatasourcePreviewControlModel
      {
         get
         {
            return UserControlModel as HistoricalDatasourcePreviewUserControlModel;
         }
      }

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         if( disposing && ( components != null ) )
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      #region Component Designer generated code

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistoricalDatasourcePreviewUserControl));
         this.flexGridControlRealTimeValues = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
         this.groupBoxPreview.SuspendLayout();
         this.SuspendLayout();
         // 
         // groupBoxPreview
         // 
         this.groupBoxPreview.Controls.Add(this.flexGridControlRealTimeValues);
         resources.ApplyResources(this.groupBoxPreview, "groupBoxPreview");
         this.groupBoxPreview.Controls.SetChildIndex(this.buttonPreview, 0);
         this.groupBoxPreview.Controls.SetChildIndex(this.checkBoxAutoRefresh, 0);
         this.groupBoxPreview.Controls.SetChildIndex(this.flexGridControlRealTimeValues, 0);
         // 
         // buttonPreview
         // 
         resources.ApplyResources(this.buttonPreview, "buttonPreview");
         // 
         // checkBoxAutoRefresh
         // 
         resources.ApplyResources(this.checkBoxAutoRefresh, "checkBoxAutoRefresh");
         // 
         // flexGridControlRealTimeValues
         // 
         this.flexGridControlRealTimeValues.AllowGlobalEdit = true;
         this.flexGridControlRealTimeValues.AllowQueryBasedFiltering = false;
         this.flexGridControlRealTimeValues.ApplicationModel = null;
         resources.ApplyResources(this.flexGridControlRealTimeValues, "flexGridControlRealTimeValues");
         this.flexGridControlRealTimeValues.IsDockingWindow = false;
         this.flexGridControlRealTimeValues.Name = "flexGridControlRealTimeValues";
         this.flexGridControlRealTimeValues.RefreshAfterGlobalEdit = false;
         this.flexGridControlRealTimeValues.SupportsColumnTooltips = false;
         this.flexGridControlRealTimeValues.TableModel = null;
         // 
         // HistoricalDatasourcePreviewUserControl
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Name = "HistoricalDatasourcePreviewUserControl";
         this.groupBoxPreview.ResumeLayout(false);
         this.groupBoxPreview.PerformLayout();
         this.ResumeLayout(false);

      }

      #endregion

      private IContainer components;
      /// <summary>
      /// Created in InitializeComponent and placed inside groupBoxPreview. Its TableModel stays
      /// null until InitializeBindings runs.
      /// </summary>
      private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlRealTimeValues;
  }
}
