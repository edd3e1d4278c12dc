/*
 * Shows the real-time signal values of a datasource as a grid inside the inherited preview group
 * box. Binding and each refresh first copy the preview model's AutoRefresh flag onto the signal
 * table model and then requery it. A refresh triggered by the user passes its overrideRefresh flag
 * through to Requery. The grid's repainting is suspended while the data loads, and the wait cursor
 * is shown during that time.
 */
using System.ComponentModel;
using System.Drawing;       
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.SCADA.Forms.Application.Datasources;
using Syrofen.Support.Support;


namespace Syrofen.SCADA.Forms.UserControls.Datasources
{
   public class RealtimeDatasourcePreviewUserControl : PreviewUserControlBase
   {
      public RealtimeDatasourcePreviewUserControl()
         : base()
      {
         InitializeComponent();
      }

      public override void RefreshUserControl()
      {
         RefreshDataView( false );
      }

      public override void RefreshDataView( bool overrideRefresh )
      {
         // The AutoRefresh flag is copied again on every refresh, so a change to the
         // checkbox-backed setting reaches the table model before the requery runs.
         RealtimeDatasourcePreviewControlModel.SignalRealTimeTableModel.SetAutoRefresh( PreviewUserControlModel.AutoRefresh );
         RefreshRealtimeTable( overrideRefresh );
      }

      protected override void InitializeText()
      {
         base.InitializeText();

         groupBoxPreview.Text = TextManager.Current[ "RealTimeSignalPreview" ];
      }

      protected override void InitializeBindings()
      {
         // AutoRefresh is applied before the grid is bound, so the table model's first requery
         // already runs with the current setting.
         RealtimeDatasourcePreviewControlModel.SignalRealTimeTableModel.SetAutoRefresh( PreviewUserControlModel.AutoRefresh );

         flexGridControlRealTimeValues.TableModel = RealtimeDatasourcePreviewControlModel.SignalRealTimeTableModel;
         // Passing false asks for a normal rather than an overriding requery when the control is
         // first bound.
         RealtimeDatasourcePreviewControlModel.SignalRealTimeTableModel.Requery( false );
      }

      private void RefreshRealtimeTable( bool overrideRefresh )
      {
         // The wait cursor stays on only while Requery runs, because the finally block restores
         // the default cursor.
         this.Cursor = Cursors.WaitCursor;
         try
         {
            flexGridControlRealTimeValues.BeginUpdate();
            RealtimeDatasourcePreviewControlModel.SignalRealTimeTableModel.Requery( overrideRefresh );
         }
         finally
         {
            // This sits in the finally block, so EndUpdate and the cursor reset still run if
            // Requery throws. Without it, the grid would be left with its updates suspended.
            flexGridControlRealTimeValues.EndUpdate();
            this.Cursor = Cursors.Default;
         }
      }

      /// <summary>
      /// Returns null if UserControlModel is of another type, which would make the refresh and
      /// binding methods throw.
      /// </summary>
      private RealtimeDatasourcePreviewUserControlModel RealtimeDatasourcePreviewControlModel
      {
         get
         {
            return UserControlModel as RealtimeDatasourcePreviewUserControlModel;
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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RealtimeDatasourcePreviewUserControl));
         this.flexGridControlRealTimeValues = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
         this.groupBoxPreview.SuspendLayout();
         this.SuspendLayout();
         // 
         // groupBoxPreview
         // 
         this.groupBoxPreview.Controls.Add(this.flexGridControlRealTimeValues);
         resources.ApplyResources(this.groupBoxPreview, "groupBoxPreview");
         this.groupBoxPreview.Controls.SetChildIndex(this.checkBoxAutoRefresh, 0);
         this.groupBoxPreview.Controls.SetChildIndex(this.buttonPreview, 0);
         this.groupBoxPreview.Controls.SetChildIndex(this.flexGridControlRealTimeValues, 0);
         // 
         // flexGridControlRealTimeValues
         // 
         this.flexGridControlRealTimeValues.AllowGlobalEdit = true;
         this.flexGridControlRealTimeValues.AllowQueryBasedFiltering = false;
         resources.ApplyResources(this.flexGridControlRealTimeValues, "flexGridControlRealTimeValues");
         this.flexGridControlRealTimeValues.ApplicationModel = null;
         this.flexGridControlRealTimeValues.IsDockingWindow = false;
         this.flexGridControlRealTimeValues.Name = "flexGridControlRealTimeValues";
         this.flexGridControlRealTimeValues.RefreshAfterGlobalEdit = false;
         this.flexGridControlRealTimeValues.SupportsColumnTooltips = false;
         this.flexGridControlRealTimeValues.TableModel = null;
         // 
         // RealtimeDatasourcePreviewUserControl
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Name = "RealtimeDatasourcePreviewUserControl";
         this.groupBoxPreview.ResumeLayout(false);
         this.groupBoxPreview.PerformLayout();
         this.ResumeLayout(false);

      }

      #endregion

      private IContainer components;
      private FlexGridControl flexGridControlRealTimeValues;
   }
}
