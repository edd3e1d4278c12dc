/*
 * Shows a modal-style tool that lists nodes lying within a tolerance of each other and lets the
 * user choose which to merge, working on an editor model reached through the form model. The
 * tolerance and node-to-preserve fields bind to the editor model's field definitions. The
 * checkable list view mirrors the model's NodesToMergeList of DataRowView rows, index for index,
 * and writes each check back to the row's "Value" column. Refresh reruns the model search, and
 * Merge asks the form model to merge, closing on success. While the form is open its owner window
 * is disabled, and slow steps run between StartAnimation and StopAnimation in try/finally blocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Drawing.Control.Application.Support.Tools;
using Syrofen.Drawing.Control.EditorModel.Support.Tools;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Forms.Support.Tools
{
	public partial class MergeNodesInCloseProximityForm : SyrofenForm
	{
		#region Constructors
		/// <summary>
		/// Builds the controls only, with no form model and no help binding.
		/// </summary>
		public MergeNodesInCloseProximityForm()
		{
			InitializeComponent();
		}

		public MergeNodesInCloseProximityForm(MergeNodesInCloseProximityFormModel formModel)
			: base(formModel)
		{
			InitializeComponent();
			// Binds the help button to the form model's help id, which the parameterless
			// constructor never does.
			InitializeHelpEx( buttonHelp, FormModel.HelpId );
		}

		#endregion

        /// <summary>
        /// Taken from the form model; Load and FormClosed use it to disable and re-enable that
        /// window.
        /// </summary>
        public override object OwnerWindow
        {
            get
            {
                return MergeNodesInCloseProximityFormModel.OwnerWindow;
            }
        }

        #region Protected & Private Methods

        /// <summary>
        /// Initializes all databinding in this method.
        /// </summary>
        protected override void InitializeBindings()
        {
            // The finally block always stops the busy animation, even if a field lookup or cast
            // below throws.
            AnimationFormManager.Current.StartAnimation( 
                TextManager.Current[ "hddf.info.FindingNodesInCloseProximity" ], this );

            try
            {
                // The casts throw InvalidCastException if a named definition does not implement
                // IBindingFieldDefinition.
                fdcTolerance.FieldDefinition =
                    (IBindingFieldDefinition)MergeNodesInCloseProximityEditorModel.FieldDefinitionNamed( "Tolerance" );

                fdcNodeToPreserve.FieldDefinition =
                    (IBindingFieldDefinition)MergeNodesInCloseProximityEditorModel.FieldDefinitionNamed( "NodeIdToPreserve" );

                ((IBindingList)MergeNodesInCloseProximityEditorModel.NodesToMergeList).ListChanged += NodesToMerge_ListChanged;
                // Subscribing first and then sending a Reset sends control to the default branch
                // of the handler, which fills the list from scratch; later changes then arrive
                // incrementally.
                NodesToMerge_ListChanged( this, new ListChangedEventArgs( ListChangedType.Reset, 0 ) );

                // If the stored value is true, this raises CheckedChanged, which writes the same
                // value back to the form model.
                toolStripButtonHighlight.Checked = MergeNodesInCloseProximityFormModel.NodesToMergeAfterDrawEnabled;
            }
            finally
            {
                AnimationFormManager.Current.StopAnimation( );
            }
        }

        protected override void InitializeVisually( )
        {
            Icon = (Icon)GraphicResourceManager.Current[ "alternativemerge" ];
            toolStripButtonRefresh.Image = ( (Icon)GraphicResourceManager.Current[ "refresh" ] ).ToBitmap( );
            toolStripButtonHighlight.Image = ( (Icon)GraphicResourceManager.Current[ "selectindrawing" ] ).ToBitmap( );
        }

        /// <summary>
        /// Only repaints the list view; its items are rebuilt solely through
        /// NodesToMerge_ListChanged.
        /// </summary>
        protected override void RefreshBoundControls( object aoSender, EventArgs aea )
        {
            fdcTolerance.RefreshControls( );
            fdcNodeToPreserve.RefreshControls( );
            listViewNodesToMerge.Refresh( );
        }

        protected override void InitializeEvents( )
        {
            // Paired with DisposeEvents, which removes the same handler.
            MergeNodesInCloseProximityEditorModel.FormatChanged += MergeNodesInCloseProximityEditorModel_FormatChanged;
        }

        protected override void DisposeEvents( )
        {
            MergeNodesInCloseProximityEditorModel.FormatChanged -= MergeNodesInCloseProximityEditorModel_FormatChanged;
        }

        #endregion

        private MergeNodesInCloseProximityFormModel MergeNodesInCloseProximityFormModel
        {
            // Throws InvalidCastException if the base holds a different form model type.
            get { return (MergeNodesInCloseProximityFormModel)FormModel; }
        }

        private MergeNodesInCloseProximityEditorModel MergeNodesInCloseProximityEditorModel
        {
            get { return MergeNodesInCloseProximityFormModel.MergeNodesInCloseProximityEditorModel; }
        }

        private void BulkCheckListView( ListView listView, Boolean value )
        {
            // BeginUpdate only defers painting; each Checked change still raises ItemChecked, so
            // every row's "Value" is updated.
            listView.BeginUpdate( );

            foreach ( ListViewItem item in listView.Items )
            {
                item.Checked = value;
            }

            listView.EndUpdate( );
        }

        private void buttonSelectAll_Click( Object sender, EventArgs e )
        {
            BulkCheckListView( listViewNodesToMerge, true );
        }

        private void MergeNodesInCloseProximityEditorModel_FormatChanged( Object aobject, FormatChangeEventArgs afea )
        {
            RefreshBoundControls( this, EventArgs.Empty );
        }

        private void buttonUnselectAll_Click( Object sender, EventArgs e )
        {
            BulkCheckListView( listViewNodesToMerge, false );
        }

        private void toolStripButtonMerge_Click( Object sender, EventArgs e )
        {
            AnimationFormManager.Current.StartAnimation( 
                TextManager.Current[ "hddf.info.MergingNodesInCloseProximity" ], this );

            try
            {
                // If the user merges, close the form.
                if ( MergeNodesInCloseProximityFormModel.ExecuteMerge( ) )
                {
                    Close( );
                }
            }
            finally
            {
                AnimationFormManager.Current.StopAnimation( );
            }
        }

        private void toolStripButtonHighlight_CheckedChanged(Object sender, EventArgs e)
        {
            // Turns the model's highlighting of nodes to merge on or off.
            MergeNodesInCloseProximityFormModel.NodesToMergeAfterDrawEnabled = toolStripButtonHighlight.Checked;
        }

        private void toolStripButtonRefresh_Click( Object sender, EventArgs e )
        {
            AnimationFormManager.Current.StartAnimation( 
                TextManager.Current[ "hddf.info.FindingNodesInCloseProximity" ], this );
            
            try
            {
                buttonClose.Select( );
                // Any resulting list changes reach the list view through NodesToMerge_ListChanged,
                // not through the refresh call that follows.
                MergeNodesInCloseProximityEditorModel.Refresh( );
                RefreshBoundControls( this, EventArgs.Empty );
            }
            finally
            {
                AnimationFormManager.Current.StopAnimation( );
            }
        }

        private void MergeNodesInCloseProximityForm_Load( Object sender, EventArgs e )
        {
            FormLibrary.DisableOwnerWindow( OwnerWindow );
        }

        private void MergeNodesInCloseProximityForm_FormClosed( Object sender, FormClosedEventArgs e )
        {
            FormLibrary.EnableOwnerWindow( OwnerWindow );
        }

        private void NodesToMerge_ListChanged(Object sender, ListChangedEventArgs e)
        {
            IList nodeList = MergeNodesInCloseProximityEditorModel.NodesToMergeList;

            listViewNodesToMerge.BeginUpdate( );
            
            // Adds the single headerless column once; for example, a 300-pixel-wide list gets a
            // 280-pixel column.
            if (listViewNodesToMerge.Columns.Count != 1)
            {
                ColumnHeader column = listViewNodesToMerge.Columns.Add( string.Empty );
                column.Width = listViewNodesToMerge.Width - 20;
                listViewNodesToMerge.HeaderStyle = ColumnHeaderStyle.None;
            }

            switch (e.ListChangedType)
            {
                // Relies on the list view keeping the same order as nodeList, so the model index
                // is also the item index.
                case ListChangedType.ItemDeleted:
                    listViewNodesToMerge.Items.RemoveAt(e.NewIndex);
                    break;
                case ListChangedType.ItemAdded:
                    // Checked is set before Tag, so the ItemChecked event raised here finds no row
                    // and does not write the value back to the model.
                    DataRowView dataRowView = (DataRowView)nodeList[e.NewIndex];
                    ListViewItem item = listViewNodesToMerge.Items.Insert(e.NewIndex, new ListViewItem((String)dataRowView["Label"]));
                    item.Checked = (Boolean)dataRowView["Value"];
                    item.Tag = dataRowView;
                    break;

                case ListChangedType.ItemChanged: // We don't need to refresh the whole list if this is just a label or checked change.
                    break;

                // Reset and every other change type clear the items and rebuild them in model
                // order, again setting Checked before Tag.
                default:
                    listViewNodesToMerge.Items.Clear();

                    foreach (DataRowView dataRowView2 in nodeList)
                    {
                        ListViewItem item2 = listViewNodesToMerge.Items.Add(new ListViewItem((String)dataRowView2["Label"]));
                        item2.Checked = (Boolean)dataRowView2["Value"];
                        item2.Tag = dataRowView2;
                    }
                    break;
            }

            listViewNodesToMerge.EndUpdate();

            // Forces an immediate repaint after the batched update.
            listViewNodesToMerge.Refresh( );
        }

        private void listViewNodesToMerge_ItemChecked( Object sender, ItemCheckedEventArgs e )
        {
            DataRowView dataRowView = e.Item.Tag as DataRowView;

            // Skips items whose row is not yet attached, as happens while items are being added.
            if ( dataRowView == null ) { return; }

            // Checking the third item sets the third row's "Value" to true, which is what the
            // merge reads back from the model.
            dataRowView["Value"] = e.Item.Checked;
        }

        private void buttonClose_Click( Object sender, EventArgs e )
        {
            // The designer also gives this button DialogResult.Cancel, so Escape closes the form
            // as well.
            this.Close( );
        }
    }
}
