/*
 * Hosts an editor for an IDF rainfall curve: a grid bound to a collection field definition, a
 * toolbar for that grid, a return-event field, a notes field and an optional
 * synchronization-details list. A caller supplies the models through LoadIDFRainfallCurve, which
 * stores them and then runs LoadUserControl. The binding, visual and event overrides read those
 * stored fields. Grid edits are pushed out through HandleLeave; the toolbar's focus handler also
 * commits the element editor model. Format changes on that model re-read the notes and
 * return-event controls.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Components;

using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;

namespace Syrofen.StormSewer.Forms.Components.Rainfall
{    
    public partial class RationalMethodIntensityCurveUserControl : SyrofenUserControl
    {
        private CollectionDomainFieldDefinition m_cfd;
        /// <summary>
        /// Optional: when null, no list model is bound and the synchronization tab is removed.
        /// </summary>
        private IListViewEditorModel m_listviewSynchronizationDetails;
        /// <summary>
        /// Source of FormatChanged notifications and the target of Commit; InitializeEvents and
        /// DisposeEvents dereference it.
        /// </summary>
        private IElementEditorModel m_editormodel;


        public RationalMethodIntensityCurveUserControl()
        {
            InitializeComponent();
        }


        public override void LoadUserControl( SyrofenContainerControlModel amodelUserControl )
        {
            base.LoadUserControl( amodelUserControl );
        }


        public override void UnloadUserControl()
        {
            base.UnloadUserControl();
            // Cleared after the base unload rather than before, because DisposeEvents dereferences
            // this field.
            m_editormodel = null;
        }


        /// <summary>
        /// Same as the five-argument overload, with no notes field, so the notes control gets a
        /// null field definition.
        /// </summary>
        public void LoadIDFRainfallCurve( CollectionDomainFieldDefinition acfd, IListViewEditorModel alistviewSynchronizationDetails, IBindingFieldDefinition abfdReturnEvent, IElementEditorModel aeditormodel )
        {
            LoadIDFRainfallCurve( acfd, alistviewSynchronizationDetails, null, abfdReturnEvent, aeditormodel );
        }

        public void LoadIDFRainfallCurve( CollectionDomainFieldDefinition acfd, IListViewEditorModel alistviewSynchronizationDetails, IBindingFieldDefinition abfdNotes, IBindingFieldDefinition abfdReturnEvent, IElementEditorModel aeditormodel )
        {
            // Stored before LoadUserControl runs, because InitializeBindings and
            // InitializeVisually read these fields through IDFCurve and SynchronizationDetails.
            m_cfd = acfd;
            m_listviewSynchronizationDetails = alistviewSynchronizationDetails;

            notesFieldDefinitionControl.FieldDefinition = abfdNotes;
            fieldDefinitionControlReturnEvent.FieldDefinition = abfdReturnEvent;
                                           
            m_editormodel = aeditormodel;
            // Passes no container model; this control's data arrives through the arguments above
            // instead.
            LoadUserControl( null );
        }


        public void Commit()
        {
            collectionFieldDefinitionControlIDFCurve.HandleLeave();
        }

        public override void RefreshUserControl()
        {
            // A list model is only bound when synchronization details were supplied, so without
            // them there is nothing to refresh.
            if ( listViewControlSynchronizationDetails.ListViewModel != null )
            {
                SynchronizationDetailListViewEditorModel model = ( SynchronizationDetailListViewEditorModel ) listViewControlSynchronizationDetails.ListViewModel;
                model.Refresh();
            }
        }

        public void TableCommit()
        {
            // Moves focus away from the grid first, then flushes pending edits, then returns focus
            // to the grid.
            tabControlStormEvent.Focus();
            collectionFieldDefinitionControlIDFCurve.HandleLeave();
            collectionFieldDefinitionControlIDFCurve.Focus();
        }

        public ITableEditorModel IDFTable
        {
            get
            {
                return collectionFieldDefinitionControlIDFCurve.FlexGridControl.TableModel;
            }
        }


        protected override void InitializeBindings()
        {
            collectionFieldDefinitionControlIDFCurve.CollectionDomainFieldDefinition = IDFCurve;
            // The toolbar needs the grid's table model, so it is loaded only after the collection
            // definition has been assigned.
            collectionEditorToolbarUserControl.LoadToolbar( collectionFieldDefinitionControlIDFCurve.CollectionTableModel, true, true );

            // Synchronization Tab
            if ( SynchronizationDetails != null )
            {
                listViewControlSynchronizationDetails.ListViewModel = SynchronizationDetails;
                listViewControlSynchronizationDetails.BindToListViewModel();
            }
        }


        protected override void InitializeVisually()
        {
            if ( SynchronizationDetails == null )
            {
                // Index 2 is the synchronization page, the third page the designer adds after Data
                // and Notes. Selection is then reset to the Data page.
                tabControlStormEvent.TabPages.RemoveAt( 2 );
                tabControlStormEvent.SelectedIndex = 0;
            }
        }


        protected override void InitializeText()
        {
            tabPageSynchronizationDetails.Text = Syrofen.Support.Support.TextManager.Current["hmfcr.StormEventElementUserControlLibrary" ];
            tabPageData.Text = Syrofen.Support.Support.TextManager.Current["hmfcr.StormEventElementUserControlData"];
            tabPageNotes.Text = Syrofen.Support.Support.TextManager.Current["hmfcr.StormEventElementUserControlNotes"];
        }


        protected override void InitializeEvents()
        {
            m_editormodel.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(m_editormodel_FormatChanged);
        }


        protected override void DisposeEvents()
        {
            // A new delegate instance still detaches the handler, because delegates compare equal
            // when they share the same target and method.
            m_editormodel.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler(m_editormodel_FormatChanged);
        }


        protected override void RefreshBoundControls()
        {
            notesFieldDefinitionControl.RefreshControls();
            fieldDefinitionControlReturnEvent.RefreshControls();
        }


        #region Private Properties

        private CollectionDomainFieldDefinition IDFCurve
        {
            get
            {
                return m_cfd;
            }
        }

        private IListViewEditorModel SynchronizationDetails
        {
            get
            {
                return m_listviewSynchronizationDetails;
            }
        }
        
        #endregion

        #region Event Handlers

        private void m_editormodel_FormatChanged( object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea )
        {
            // Re-reads only the notes and return-event controls; the grid is not refreshed here.
            RefreshBoundControls();
        }


        private void collectionEditorToolbarUserControl_ToolbarHasFocus( object sender, EventArgs e )
        {
            Focus();
            // Passes false, so pending grid edits and the editor model are committed without
            // forcing the grid to rebind.
            CommitData( false );
        }
        

        private void CommitData( bool refresh )
        {
            collectionFieldDefinitionControlIDFCurve.HandleLeave();
            m_editormodel.Commit();

            if ( refresh )
            {
                // Only reached when refresh is true; the toolbar focus path never rebinds.
                collectionFieldDefinitionControlIDFCurve.ForceRefreshBindings();
            }
        }


        private void collectionEditorToolbarUserControl_DeleteClicked( object sender, EventArgs e )
        {
            collectionFieldDefinitionControlIDFCurve.FlexGridControl.DeleteSelectedItems();
        }

        #endregion


    }
}
