/*
 * Shows a change log in a grid and lets the user filter, sort, search, copy and link rows to a
 * drawing. ChangeLogFormModel supplies the table model. RefreshChangeLog requeries only when the
 * model flags the data as stale: it keeps the grid's filter and sort contexts across the requery
 * and then reapplies the where clause from the text box. ApplyWhereClause and the sort handlers
 * all end in ApplySortFilter on the table model, and UpdateFilterText refreshes the "X of Y"
 * status afterwards. Every drawing-selection action returns early unless a project is associated,
 * and works either on the selected rows' domain element IDs or on the whole table model. A single
 * find form is kept at a time, and it shares a five-entry search history held by this form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Syrofen.Support.Support;


using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.ChangeLog.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.ChangeLog.Support;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Grid.Library;
using Syrofen.Support.Library;
using Syrofen.Framework.ChangeLog.EditorModel;
using Syrofen.Support.User;
using Syrofen.Framework.ChangeLog.Application;
using Syrofen.Domain;





namespace Syrofen.Framework.ChangeLog.Forms.Forms
{
   public partial class ChangeLogForm : SyrofenModelessForm
   {
      #region Constructors

      /// <summary>
      /// Builds the controls only; no form model goes to the base, so members that read
      /// ChangeLogFormModel need the other constructor.
      /// </summary>
      public ChangeLogForm()
      {
         InitializeComponent();
      }

      /// <summary>
      /// The model is kept by the base as FormModel. ChangeLogFormModel casts it with "as", so a
      /// model of any other type makes that property null.
      /// </summary>
      public ChangeLogForm( SyrofenFormModel formModel )
         : base( formModel )
      {
         InitializeComponent();
      }

      #endregion

      #region Initialization

      /// <summary>
      /// Skipped in the designer. The first refresh passes isLoading true, which selects the
      /// progress-form path instead of the status-strip progress.
      /// </summary>
      protected override void InitializeBindings()
      {
         if ( DesignMode == false )
         {
            // Clicking the main part of the copy split button then runs the plain copy item.
            toolStripSplitButtonCopy.DefaultItem = copyToolStripMenuItem;
            InitializeHelpEx( this, FormModel.HelpId );
            RefreshChangeLog(true);
            // Assigned again because RefreshChangeLog does nothing when the model reports no
            // pending update, and the grid would then have no table model.
            flexGridControlChangeLog.TableModel = ChangeLogFormModel.ChangeLogTableModel;
            this.Refresh();
            // UpdateFilterText casts the table model to ChangeLogDataTableEditorModel, so the
            // model must be bound before this call.
            UpdateFilterText();
         }
      }

      /// <summary>
      /// Keys that are control names (labelWhereClause, buttonApplyWhereClause,
      /// toolStripButtonFilter, toolStripButtonZoomTo) make the lookup depend on the designer Name,
      /// so renaming a control changes its text key.
      /// </summary>
      protected override void InitializeText()
      {
         if ( DesignMode == false )
         {
            this.Text = FormModel.Label;

            // All toolBar strings.
            toolStripSplitButtonCopy.ToolTipText = TextManager.Current["flexGridCopy"];
            copyToolStripMenuItem.Text = TextManager.Current["flexGridCopy"];
            copyWithHeadersToolStripMenuItem.Text = TextManager.Current["flexGridCopyWithHeaders"];
            labelWhereClause.Text = TextManager.Current[labelWhereClause.Name];
            buttonApplyWhereClause.Text = TextManager.Current[buttonApplyWhereClause.Name];
            toolStripButtonRefresh.ToolTipText = TextManager.Current["toolBarButtonRefresh"];
            toolStripButtonFilter.ToolTipText = TextManager.Current[toolStripButtonFilter.Name];
            toolStripButtonHelp.ToolTipText = TextManager.Current["help"];
            selectInDrawingToolStripMenuItem.Text = TextManager.Current["Selection_SelectInDrawing"];
            addToCurrentSelectionToolStripMenuItem.Text = TextManager.Current["AddToSelection"];
            removeFromCurrentSelectionToolStripMenuItem.Text = TextManager.Current["RemoveFromSelection"];
            selectWithinCurrentSelectionToolStripMenuItem.Text = TextManager.Current["selectionMenuSelectInCurrentSelection"];
            selectFromDrawingToolStripMenuItem.Text = TextManager.Current["selectFromDrawing"];
            openOnSelectionToolStripMenuItem.Text = TextManager.Current["OpenTableOnSelection"];
            openOnAllRowsToolStripMenuItem.Text = TextManager.Current["openAllRows"];
            toolStripSplitButtonSelectInDrawing.ToolTipText = TextManager.Current["Selection_SelectInDrawing"];
            // Sets the default item for the select split button, so clicking its main part runs
            // "Select in Drawing".
            toolStripSplitButtonSelectInDrawing.DefaultItem = selectInDrawingToolStripMenuItem;
            toolStripButtonZoomTo.ToolTipText = TextManager.Current[toolStripButtonZoomTo.Name];
            toolStripButtonFind.ToolTipText = TextManager.Current["tooltipFind"];
         }
      }

      /// <summary>
      /// The ImageIndex values set below are positions in this list, so the order of the Add calls
      /// must match them: copy 0, help 1, refresh 2, filter 3, select 4, zoom 5, find 6.
      /// </summary>
      protected override void InitializeVisually()
      {
         if (DesignMode == false)
         {
            this.Icon = (Icon)GraphicResourceManager.Current["trackchanges"];

            ImageList imageList = new ImageList();
            imageList.Images.Add( (Icon)GraphicResourceManager.Current["copy"]);
            imageList.Images.Add( (Icon)GraphicResourceManager.Current["help"]);
            imageList.Images.Add( (Icon)GraphicResourceManager.Current["refresh"]);
            imageList.Images.Add( (Icon)GraphicResourceManager.Current["filter"]);
            imageList.Images.Add( (Icon)GraphicResourceManager.Current["selectindrawing"]);
            imageList.Images.Add( (Icon)GraphicResourceManager.Current["zoomin"]);
            imageList.Images.Add( (Icon)GraphicResourceManager.Current["find"]);

            toolStripChangeLog.ImageList = imageList;

            toolStripSplitButtonCopy.ImageIndex = 0;
            toolStripButtonHelp.ImageIndex = 1;
            toolStripButtonRefresh.ImageIndex = 2;
            toolStripButtonFilter.ImageIndex = 3;
            toolStripSplitButtonSelectInDrawing.ImageIndex = 4;
            toolStripButtonZoomTo.ImageIndex = 5;
            toolStripButtonFind.ImageIndex = 6;
            
         }

      }

      protected override void InitializeEvents()
      {
         // Paired with DisposeEvents; the handler turns the toolbar and where-clause controls on
         // or off when the project changes.
         ChangeLogFormModel.ProjectChanged += new ProjectChangedDelegate( ChangeLogFormModel_ProjectChanged );
      }

      protected override void DisposeEvents()
      {
         ChangeLogFormModel.ProjectChanged -= new ProjectChangedDelegate( ChangeLogFormModel_ProjectChanged );         
      }

      #endregion

      #region Protected utility methods

      /// <summary>
      /// Does nothing unless ChangeLogDataTableNeedsUpdating is true. isLoading false reports
      /// progress in the status strip through the handlers below; true reports it through an
      /// EyeCandyProgressForm instead.
      /// </summary>
      protected void RefreshChangeLog(bool isLoading)
      {
         if ( ChangeLogFormModel.ChangeLogDataTableNeedsUpdating == true)
         {
            this.Cursor = Cursors.WaitCursor;
            try
            {
               // Both stay null when the grid has no selectable model yet, as on first load, and
               // null is then written back to the new model.
               TableEditorFilterContext[] previousFilterContext = null;
               TableEditorSortContext[] previousSortContext = null;

               ISelectableTableEditorModel selectableTableEditorModel = flexGridControlChangeLog.TableModel as ISelectableTableEditorModel;
               if ( selectableTableEditorModel != null )
               {
                  previousFilterContext = selectableTableEditorModel.FilterContext;
                  previousSortContext = selectableTableEditorModel.SortContext;
               }

               GenericProcessInProgress processInProgress = new GenericProcessInProgress( this.Name, this.Text, true );
               
               if(isLoading == false )
               {
                  // Moves the filter-state label's border to its right so it is separated from the
                  // progress label and bar shown beside it.
                  processInProgress.ProcessStarted += ( started, startedE ) =>
                  {
                     toolStripStatusLabelFilterState.BorderSides = ToolStripStatusLabelBorderSides.Right;
                     statusStripProgressBar.Visible = true;
                     statusStripLabelProgress.Visible = true;

                     statusStripProgressBar.Maximum = 100;
                     statusStripProgressBar.Minimum = 0;
                     statusStripProgressBar.Value = 0;
                  };

                  processInProgress.ProcessUpdated += (updated, updatedE) =>
                  {
                     bool shouldUpdate = false;
                     // Writes the bar and label only when a value changed, and pumps messages only
                     // then, so the strip repaints during the requery without calling DoEvents on
                     // every update. DoEvents also processes other pending input.
                     if ( statusStripProgressBar.Value != processInProgress.ProgressValue )
                     {
                        statusStripProgressBar.Value = processInProgress.ProgressValue;
                        shouldUpdate = true;
                     }

                     if ( statusStripLabelProgress.Text != processInProgress.ProgressDescription )
                     {
                        statusStripLabelProgress.Text = processInProgress.ProgressDescription;
                        shouldUpdate = true;
                     }

                     if ( shouldUpdate )
                     {
                        System.Windows.Forms.Application.DoEvents();
                     }
                  };

                  processInProgress.ProcessFailed += (failed, failedE) =>
                  {

                     // Marks the data stale again so the next refresh retries the requery, then
                     // ends the process.
                     ChangeLogFormModel.ChangeLogDataTableNeedsUpdating = true;
                     processInProgress.FinishProcess();
                  };

                  processInProgress.ProcessFinished += (finished, finishedE) =>
                  {
                     // Undoes the ProcessStarted changes: border removed, progress bar and label
                     // hidden.
                     toolStripStatusLabelFilterState.BorderSides = ToolStripStatusLabelBorderSides.None;
                     statusStripProgressBar.Visible = false;
                     statusStripLabelProgress.Visible = false;
                     System.Windows.Forms.Application.DoEvents();
                  };
               }
               else
               {
                  // Built with processInProgress and this form as owner; it closes when the
                  // process finishes and asks no confirmation on stop.
                  EyeCandyProgressForm progressForm = new EyeCandyProgressForm( processInProgress, this );
                  progressForm.SetButtonText( TextManager.Current["buttonStop"] );
                  progressForm.ShowCancelPrompt = false;
                  progressForm.CloseOnFinish = true;
               }


               // The grid holds no model while Requery rebuilds the data, then binds to the model
               // the form model exposes afterwards.
               flexGridControlChangeLog.TableModel = null;
               ChangeLogFormModel.Requery( isLoading, processInProgress );
               flexGridControlChangeLog.TableModel = ChangeLogFormModel.ChangeLogTableModel;

               ( (ISelectableTableEditorModel)flexGridControlChangeLog.TableModel ).FilterContext = previousFilterContext;
               ( (ISelectableTableEditorModel)flexGridControlChangeLog.TableModel ).SortContext = previousSortContext;

               // Reapplies the text box clause to the new data; its ApplySortFilter call also puts
               // the restored filter and sort contexts into effect.
               ApplyWhereClause();
            }
            finally
            {
               // Restores the cursor even when Requery or the apply throws.
               this.Cursor = Cursors.Default;
            }
         }
      }

      /// <summary>
      /// DoEvents lets the text box repaint with the new clause before a possibly slow apply.
      /// </summary>
      protected void SetWhereClause( string clause )
      {
         textBoxWhereClause.Text = clause;
         System.Windows.Forms.Application.DoEvents();
      }

      /// <summary>
      /// A non-empty clause is set on the model, first adding a blank filter context if none
      /// exists. An empty clause clears WhereClause and drops the filter context only when it is
      /// exactly that one blank entry. Example: [blank] becomes null, while [blank, column filter]
      /// is kept. Then the sort and filter are applied and the status and filter manager are
      /// updated.
      /// </summary>
      protected void ApplyWhereClause()
      {
         if ( !String.IsNullOrEmpty( textBoxWhereClause.Text ) )
         {
            ISelectableTableEditorModel tableEditor = flexGridControlChangeLog.TableModel as ISelectableTableEditorModel;
            // Gives the model a filter context to hold the clause; a blank context has a null
            // ColumnDefinition, which is how the else branch recognises it.
            if(tableEditor.FilterContext == null || tableEditor.FilterContext.Length == 0)
            {
               tableEditor.FilterContext = new TableEditorFilterContext[] { new TableEditorFilterContext() };
            }
            ((ChangeLogDataTableEditorModel)flexGridControlChangeLog.TableModel).WhereClause = textBoxWhereClause.Text;
         }
         else
         {
            ((ChangeLogDataTableEditorModel)flexGridControlChangeLog.TableModel).WhereClause = null;

            ISelectableTableEditorModel tableEditor = flexGridControlChangeLog.TableModel as ISelectableTableEditorModel;
            if ( tableEditor.FilterContext != null && tableEditor.FilterContext.Length == 1 
               && tableEditor.FilterContext[0].ColumnDefinition == null )
            {
               tableEditor.FilterContext = null;
            }

         }

         // The disposable shows the wait cursor and restores it when the block ends, including on
         // exceptions.
         using ( new CursorWaitCursor() )
         {
            try
            {
               ( (ISelectableTableEditorModel)flexGridControlChangeLog.TableModel ).ApplySortFilter();
            }
            catch (InvalidWhereClauseException e)
            {
               // An invalid clause only warns; the status text below is still updated.
               ShowWarning( e.Message );
            }
            
            UpdateFilterText();

            // clear the filter manager to update any custome filter fields available.
            ChangeLogFormModel.ResetFilterManager(true, true);
         }
      }

      /// <summary>
      /// Refreshes stale data before filtering. The registry receives a factory delegate that
      /// builds the filter form and wires its two callbacks.
      /// </summary>
      protected virtual void OpenChangeLogFilter()
      {
         RefreshChangeLog(false);
         ModelessFormRegistry.Current.ShowForm( typeof( ChangeLogFilterForm ), new CreateFormDelegate( () =>
         {
            ChangeLogFilterForm filterForm = new ChangeLogFilterForm( ChangeLogFormModel.NewChangeLogFilterFormModel() );

            // Puts the filter into the text box, applies it under a wait cursor on this form, and
            // returns the resulting visible row count to the filter form.
            filterForm.ApplyFilterRequested += new ApplyFilterDelegate( ( string filter ) =>
            {
               using ( new CursorWaitCursor( WaitCursorStyle.FormWaitCursor, this ) )
               {
                  SetWhereClause( filter );
                  ApplyWhereClause();
               }
               return flexGridControlChangeLog.TableModel.Count;
            } );

            // Lets the filter form read whatever clause is currently typed in the text box.
            filterForm.CustomWhereClauseRequested += new GetCustomWhereClauseDelegate( () =>
            {
               return textBoxWhereClause.Text;
            } );

            return filterForm;
         } ), this );
      }

      protected void CopyToClipboard( FlexGridControl.FlexGridControlCopyBehaviors copyBehavior )
      {
         flexGridControlChangeLog.CopyToClipboard( copyBehavior );
      }

      protected void UpdateFilterText()
      {
         // Shows the visible row count against OriginalCount, both group formatted; the cast
         // throws if the grid's model is not a ChangeLogDataTableEditorModel.
         toolStripStatusLabelFilterState.Text = TextManager.Current["XOfYRowCount", StringLibrary.GroupFormat(flexGridControlChangeLog.TableModel.Count), StringLibrary.GroupFormat( ( (ChangeLogDataTableEditorModel)flexGridControlChangeLog.TableModel ).OriginalCount ) ];
      }

      protected void SelectTable()
      {
         ChangeLogFlexGridControl.Grid.SelectAll();
      }

      /// <summary>
      /// Returns silently without an associated project. rowID -1 means no row and is ignored;
      /// otherwise the row is mapped to its domain element ID before zooming.
      /// </summary>
      protected void ZoomToElement( int rowID )
      {
         if(ChangeLogFormModel.IsCurrentProjectAssociated() == false)
         {
            return;
         }

         if ( rowID > -1 )
         {
            int domainElementId = ((IChangeLogTableEditorModel)flexGridControlChangeLog.TableModel).DomainElementIDAt( rowID );
            ChangeLogFormModel.ZoomTo( domainElementId );
         }
      }

      /// <summary>
      /// Selects the grid rows that match the elements currently selected in the drawing; a null
      /// result from the model leaves the grid unchanged.
      /// </summary>
      protected void SelectFromDrawing()
      {
         if ( ChangeLogFormModel.IsCurrentProjectAssociated() == false )
         {
            return;
         }

         ElementIdentifier[] identifiers = ChangeLogFormModel.GetSelectedElements();

         if ( identifiers != null )
         {
            ( (IChangeLogTableEditorModel)flexGridControlChangeLog.TableModel ).UseDomainElementIDAt = true;
            // UseDomainElementIDAt is true only for this call, so rows are matched by domain
            // element ID; the finally block turns it off again even if selection throws.
            try
            {
               flexGridControlChangeLog.SelectRowsFromElementIDs( identifiers, false );
            }
            finally
            {
               ( (IChangeLogTableEditorModel)flexGridControlChangeLog.TableModel ).UseDomainElementIDAt = false;
            }
         }
      }

      /// <summary>
      /// Returns null when no project is associated or the grid is not in row selection mode;
      /// callers then fall back to the whole table model. Otherwise maps each selected row ID to a
      /// domain element ID and keeps only the valid ones. Example: rows mapping to 120 and to an
      /// invalid ID give [120]. The result can be empty but not null.
      /// </summary>
      protected HmIDCollection GetElementIDs()
      {
         if ( ChangeLogFormModel.IsCurrentProjectAssociated() == false 
            || flexGridControlChangeLog.GridSelectionMode != FlexGridControl.SelectionMode.Row )
         {
            return null;
         }
         else
         {
            HmIDCollection ids = flexGridControlChangeLog.GetIDsForSelection(flexGridControlChangeLog.GetActiveSelection());
            HmIDCollection filteredList = new HmIDCollection(ids.Count);
            for(int i=0; i<ids.Count; i++)
            {
               int elementId = ((IChangeLogTableEditorModel)flexGridControlChangeLog.TableModel).DomainElementIDAt(ids[i]);
               if( ChangeLogFormModel.IsValidDomainElementID(elementId))
               {
                  filteredList.Add(elementId);
               }
            }
            return filteredList;
         }

      }


      /// <summary>
      /// Clears the domain-ID restriction and reapplies, so every row passing the current filter is
      /// shown again.
      /// </summary>
      protected void OpenAllRows()
      {
         (flexGridControlChangeLog.TableModel as IChangeLogTableEditorModel).DomainSelectedIds = null;
         (flexGridControlChangeLog.TableModel as IChangeLogTableEditorModel).ApplySortFilter();

      }

      /// <summary>
      /// Keeps one find form: a first call creates and shows it owned by this form, later calls
      /// only activate it.
      /// </summary>
      protected void ShowFindForm()
      {
         if(m_findForm == null)
         {
            FlexGridControlFindFormModel model = ChangeLogFormModel.NewFlexGridControlFindFormModel();
            m_findForm = new FlexGridControlFindForm( model, flexGridControlChangeLog );

            // Each hit selects the found cell and records the search text in the shared history.
            m_findForm.FindCell += (s, e) => this.FindGridCell(s, e);
            m_findForm.SetSearchHistory(m_findDialogSearchMemory);
            // Clearing the field on dispose lets the next call build a fresh form.
            m_findForm.Disposed += DisposeFindForm;
            m_findForm.Show( this );
         }
         else
         {
            m_findForm.Activate();
         }
      }

      /// <summary>
      /// All four selection commands follow this pattern: with row IDs from GetElementIDs the model
      /// uses those IDs, otherwise it is handed the whole table model.
      /// </summary>
      protected void CreateSelection()
      {
         if ( ChangeLogFormModel.IsCurrentProjectAssociated() == false )
         {
            return;
         }

         // Null here means no row selection mode, so the whole table model is used instead.
         HmIDCollection ids = GetElementIDs();
         if ( ids != null )
         {
            ChangeLogFormModel.CreateSelection( ids );
         }
         else
         {
            ChangeLogFormModel.CreateSelection( flexGridControlChangeLog.TableModel as IChangeLogTableEditorModel );
         }
      }

      protected void AddToSelection()
      {
         if ( ChangeLogFormModel.IsCurrentProjectAssociated() == false )
         {
            return;
         }

         // Same fallback as CreateSelection: selected rows when available, otherwise the table
         // model.
         HmIDCollection ids = GetElementIDs();
         if ( ids != null )
         {
            ChangeLogFormModel.AddToSelection( ids );
         }
         else
         {
            ChangeLogFormModel.AddToSelection( flexGridControlChangeLog.TableModel as IChangeLogTableEditorModel );
         }
      }

      protected void RemoveFromSelection()
      {
         if ( ChangeLogFormModel.IsCurrentProjectAssociated() == false )
         {
            return;
         }

         // Same fallback as CreateSelection: selected rows when available, otherwise the table
         // model.
         HmIDCollection ids = GetElementIDs();
         if ( ids != null )
         {
            ChangeLogFormModel.RemoveFromSelection( ids );
         }
         else
         {
            ChangeLogFormModel.RemoveFromSelection( flexGridControlChangeLog.TableModel as IChangeLogTableEditorModel );
         }
      }

      protected void SelectWithinCurrentSelection()
      {
         if ( ChangeLogFormModel.IsCurrentProjectAssociated() == false )
         {
            return;
         }

         // Same fallback as CreateSelection: selected rows when available, otherwise the table
         // model.
         HmIDCollection ids = GetElementIDs();
         if ( ids != null )
         {
            ChangeLogFormModel.SelectInCurrentSelection( ids );
         }
         else
         {
            ChangeLogFormModel.SelectInCurrentSelection( flexGridControlChangeLog.TableModel as IChangeLogTableEditorModel );
         }
      }

      /// <summary>
      /// Shows all rows, selects those matching the drawing selection, then restricts the table to
      /// those rows' element IDs. With no matches, or no row selection mode, the restriction stays
      /// cleared. Example: two matching rows leave a two-row table; none leaves all rows.
      /// </summary>
      protected void OpenOnSelection()
      {
         if ( ChangeLogFormModel.IsCurrentProjectAssociated() == false )
         {
            return;
         }

         // The restriction must be cleared first so rows hidden by an earlier restriction can be
         // matched again.
         OpenAllRows();
         SelectFromDrawing();

         if( flexGridControlChangeLog.GridSelectionMode == FlexGridControl.SelectionMode.Row )
         {
            HmIDCollection ids = GetElementIDs();

            if ( ids != null && ids.Count > 0 )
            {
               ( (IChangeLogTableEditorModel)flexGridControlChangeLog.TableModel ).DomainSelectedIds = ids;
               ( (IChangeLogTableEditorModel)flexGridControlChangeLog.TableModel ).ApplySortFilter();
            }
            else
            {
               OpenAllRows();
            }
         }

         UpdateFilterText();
      }

      #endregion


      #region Protected properties

      protected TextBox WhereClauseTextBox
      {
         get
         {
            return textBoxWhereClause;
         }
      }

      protected FlexGridControl ChangeLogFlexGridControl
      {
         get
         {
            return flexGridControlChangeLog;
         }
      }

      /// <summary>
      /// Null whenever the base FormModel is not a ChangeLogFormModel.
      /// </summary>
      protected ChangeLogFormModel ChangeLogFormModel
      {
         get
         {
            return FormModel as ChangeLogFormModel;
         }
      }

      protected ITableEditorModel TableModel
      {
         get
         {
            return flexGridControlChangeLog.TableModel;
         }
      }

      protected FlexGridControlFindForm FlexTableFindForm
      {
         get
         {
            return m_findForm;
         }
      }
      #endregion

      #region Private utility methods

      /// <summary>
      /// Keeps a most-recent-last list of at most m_findDialogSearchMemoryCapacity (5) entries and
      /// does nothing while no find form is open. A repeated text moves to the end: [a,b,c]
      /// searching b gives [a,c,b]. A new text on a full list drops the oldest: [a,b,c,d,e] plus f
      /// gives [b,c,d,e,f]. Otherwise it is appended.
      /// </summary>
      private void UpdateSearchHistory(string searchText)
      {
         if( m_findForm == null)
         {
            return;
         }

         if( m_findDialogSearchMemory.Contains(searchText))
         {
            // Shifts each later entry one place left, then the repeated text fills the last slot,
            // so the count never changes here.
            for(int i=m_findDialogSearchMemory.IndexOf(searchText) + 1; i<m_findDialogSearchMemory.Count; i++)
            {
               m_findDialogSearchMemory[i - 1] = m_findDialogSearchMemory[i];
            }
            m_findDialogSearchMemory[m_findDialogSearchMemory.Count - 1] = searchText;
         }
         else
         {
            if(m_findDialogSearchMemory.Count ==m_findDialogSearchMemoryCapacity)
            {
               // Shifts within an array copy, then refills the list, so the list never grows
               // beyond the capacity.
               string[] temp = m_findDialogSearchMemory.ToArray();
               for(int i=1; i<m_findDialogSearchMemoryCapacity; i++)
               {
                  temp[i-1] = temp[i];
               }
               temp[m_findDialogSearchMemoryCapacity - 1] = searchText;

               m_findDialogSearchMemory.Clear();
               m_findDialogSearchMemory.AddRange(temp);
            }
            else
            {
               m_findDialogSearchMemory.Add(searchText);
            }
         }

         // Pushes the updated list so the find form's history matches.
         m_findForm.SetSearchHistory(m_findDialogSearchMemory); 
      }

      /// <summary>
      /// Replaces any existing sort with a single sort on the given column; ApplySortFilter also
      /// applies the filter, which is why an invalid clause can surface here.
      /// </summary>
      private void ApplySort( Syrofen.Support.Support.SortOrder sortOrder, int colIndex)
      {

         ( (ISelectableTableEditorModel)flexGridControlChangeLog.TableModel ).SortContext =
             new TableEditorSortContext[] { new TableEditorSortContext( ( (ColumnDefinition)TableModel.ColumnDefinitions[colIndex] ), sortOrder ) };
         
         Cursor.Current = Cursors.WaitCursor;

         try
         {
            ( (ISelectableTableEditorModel)flexGridControlChangeLog.TableModel ).ApplySortFilter();
         }
         catch (InvalidWhereClauseException e)
         {
            ShowException( e );
         }

         Cursor.Current = Cursors.Default;
      }

      #endregion


      #region Event Handlers



      protected override void SyrofenForm_Load( object sender, EventArgs e )
      {
         // Saved form settings are loaded before the base load handler runs.
         base.LoadFormSettings();
         base.SyrofenForm_Load( sender, e );
      }

      /// <summary>
      /// Occurs when this form is closing.
      /// </summary>
      protected override void SyrofenForm_Closing( object sender, CancelEventArgs e )
      {
         // Column widths and form settings are saved before the base closing handler.
         ChangeLogFormModel.SaveColumnWidths();
         base.SaveFormSettings();
         base.SyrofenForm_Closing(sender, e);
      }

      /// <summary>
      /// Occurs the copy toolbar button is selected.
      /// </summary>
      private void copyToolStripMenuItem_Click( object sender, EventArgs e )
      {         
         // The default copy uses SmartIncludeHeaders, while the second menu item always includes
         // headers.
         CopyToClipboard( FlexGridControl.FlexGridControlCopyBehaviors.SmartIncludeHeaders);
      }

      private void copyWithHeadersToolStripMenuItem_Click( object sender, EventArgs e )
      {
         CopyToClipboard( FlexGridControl.FlexGridControlCopyBehaviors.IncludeHeaders);
      }

      private void buttonApplyWhereClause_Click( object sender, EventArgs e )
      {
         ApplyWhereClause();
      }

      private void toolStripButtonHelp_Click( object sender, EventArgs e )
      {
         this.HandleHelpButtonClick( this, EventArgs.Empty );
      }

      protected override void SyrofenForm_Closed( object sender, EventArgs e )
      {
         // Ends the form model after the form has closed.
         FormModel.End();
         base.SyrofenForm_Closed( sender, e );
      }



      private void toolStripButtonRefresh_Click( object sender, EventArgs e )
      {
         // Only requeries when the model reports the data as stale; otherwise nothing changes.
         RefreshChangeLog(false);
      }

      private void toolStripButtonFilter_Click( object sender, EventArgs e )
      {
         OpenChangeLogFilter();
      }



      /// <summary>
      /// Keeps the "X of Y" status current after any sort or filter run by the grid.
      /// </summary>
      private void flexGridControlChangeLog_AfterSortAndFilter( object sender, EventArgs e )
      {
         UpdateFilterText();
      }

      void flexGridControlChangeLog_ItemsChanged( object aobject, ItemsChangedEventArgs e )
      {
         UpdateFilterText();
      }


      /// <summary>
      /// Replaces raw values in the Label, NewValue and Notes columns with filler text or blanks,
      /// depending on the row's change type; filler is drawn in gray italic. The change type and
      /// field name come from the form model's fields read at the row's element ID.
      /// </summary>
      private void flexGridControlChangeLog_PostCellFormatting( object sender, DataGridViewCellFormattingEventArgs e )
      {

         int colIndex = e.ColumnIndex;

         
         if(colIndex == (int)ChangeLogColumnDefinitions.Label 
            || colIndex == (int)ChangeLogColumnDefinitions.NewValue 
            || colIndex == (int)ChangeLogColumnDefinitions.NewValue 
            || colIndex == (int)ChangeLogColumnDefinitions.Notes)
         {
            bool showNew = (e.ColumnIndex == (int)ChangeLogColumnDefinitions.NewValue);
            bool showLabel = (e.ColumnIndex == (int)ChangeLogColumnDefinitions.Label);

            int rowId = ((IDomainElementEditorModel)flexGridControlChangeLog.TableModel).ElementIdAt(e.RowIndex);
            Syrofen.Support.Support.IField action = ChangeLogFormModel.FieldFor("ChangeType");
            bool fillerText = false;

            string actionString;
            // Change types missing from ActionsMap leave the cell untouched.
            if ( ChangeLogLibrary.ActionsMap.TryGetValue( (string)action.GetValue( rowId), out actionString ) )
            {

               switch ( actionString )
               {
                  case "Added":
                  case "Deleted":
                  case "Restored":


                     // For whole-element actions NewValue is blanked and the other checked columns
                     // show per-action filler, looked up by the key "filler_" plus the action.
                     if ( showNew == false )
                     {
                        e.Value = TextManager.Current["filler_" + actionString];
                        fillerText = true;
                     }
                     else
                     {
                        e.Value = string.Empty;
                     }
                     break;

                  case "Modified":

                     // The stored field name is passed through GetActualFieldName before being
                     // matched; unmatched fields leave the cell as formatted.
                     string fieldName = ChangeLogLibrary.GetActualFieldName( (string)ChangeLogFormModel.FieldFor("Field").GetValue( rowId ) );

                        switch(fieldName)
                        {
                           case "HMIGeometry":
                              if ( showNew == false )
                              {
                                 e.Value = TextManager.Current["filler_geometry"];
                                 fillerText = true;                                 
                              }
                              else
                              {
                                 e.Value = string.Empty;
                              }
                              break;

                           case "Label":
                           case "Notes":
                           case "HMIModelingElementGISIDs":
                           case "GISIDs":
                                          // NewValue is blanked; Notes gets the modeling filler,
                                          // and the Label column keeps its own value.
                                          if (showNew == false)
                                          {
                                             if (showLabel == false)
                                             {
                                                e.Value = TextManager.Current["filler_modeling"];
                                                fillerText = true;
                                             }
                                          }
                                          else
                                          {
                                             e.Value = string.Empty;
                                          }
                                          break;                           
                           }
                     break;
               }
            }
         
            if( fillerText == true)
            {
               // The new font keeps the family, size and unit of the cell's font and only switches
               // the style to italic.
               Font oldFont = e.CellStyle.Font;
               e.CellStyle.ForeColor = SystemColors.GrayText;
               e.CellStyle.Font = new Font(oldFont.FontFamily,
                                             oldFont.SizeInPoints,
                                             FontStyle.Italic,
                                             oldFont.Unit );
            }
         }
      }

      private void selectInDrawingToolStripMenuItem_Click( object sender, EventArgs e )
      {
         // Drives the drawing selection from the selected rows, or from the whole table model when
         // rows are not selected by row.
         CreateSelection();
      }

      private void addToCurrentSelectionToolStripMenuItem_Click( object sender, EventArgs e )
      {
         AddToSelection();
      }

      private void removeFromCurrentSelectionToolStripMenuItem_Click( object sender, EventArgs e )
      {
         RemoveFromSelection();
      }

      private void selectWithinCurrentSelectionToolStripMenuItem_Click( object sender, EventArgs e )
      {
         SelectWithinCurrentSelection();
      }

      private void selectFromDrawingToolStripMenuItem_Click( object sender, EventArgs e )
      {
         SelectFromDrawing();
      }

      private void openOnSelectionToolStripMenuItem_Click( object sender, EventArgs e )
      {
         // Restricts the table to rows matching the drawing selection, or shows all rows when none
         // match.
         OpenOnSelection();
      }

      private void openOnAllRowsToolStripMenuItem_Click( object sender, EventArgs e )
      {
         OpenAllRows();
      }

      private void toolStripButtonZoomTo_Click( object sender, EventArgs e )
      {
         // Zooms to the row the table model reports as current.
         ZoomToElement( ((IDomainElementEditorModel)flexGridControlChangeLog.TableModel).ElementId );      
      }

      private void toolStripButtonFind_Click( object sender, EventArgs e )
      {
         ShowFindForm();
      }

      void DisposeFindForm( object sender, EventArgs e )
      {
         m_findForm = null;
      }

      void FindGridCell(object aobject, FlexGridControlFindEventArgs e )
      {
         flexGridControlChangeLog.SelectGridCell( e.findCoordinates.X, e.findCoordinates.Y, e.searchInSelection, true);
         UpdateSearchHistory(e.searchText);
      }

      private void flexGridControlChangeLog_FlexGridRowMenuRequested( object aobject, FlexGridMenuEventArgs e )
      {
         // Replaces the row context menu with a single zoom item that reuses the zoom button's
         // tooltip as its caption.
         e.ContextMenu.MenuItems.Clear();
         e.ContextMenu.MenuItems.Add( new MenuItem( toolStripButtonZoomTo.ToolTipText, toolStripButtonZoomTo_Click ) );
      }

      private void flexGridControlChangeLog_FlexGridRowHeaderDoubleClick( object aobject, FlexGridRowEventArgs e )
      {
         // Double-clicking a row header zooms to that row's element.
         ZoomToElement( e.Row );
      }

      private void ChangeLogFormModel_ProjectChanged( bool enabled )
      {
         // The enabled flag from the form model switches the toolbar and the where-clause controls
         // together.
         toolStripChangeLog.Enabled = enabled;
         textBoxWhereClause.Enabled = enabled;
         buttonApplyWhereClause.Enabled = enabled;
      }

      /// <summary>
      /// Rebuilds the column menu on each request. The sort submenu and the apply item appear only
      /// when the column's field is selectable; a separator is added only when items precede it,
      /// and the select-column item is always last.
      /// </summary>
      void flexGridControlChangeLog_FlexGridColumnMenuRequested(object aobject, FlexGridColumnMenuEventArgs args )
      {
         args.ContextMenuStrip.Items.Clear();
         // The column definition is cast with "as", so a definition of another type becomes null
         // before IsSelectable reads its field.
         ColumnDefinition columnDef = flexGridControlChangeLog.TableModel.ColumnDefinitions[args.Column] as ColumnDefinition;

         if ( ( (ISelectableTableEditorModel)flexGridControlChangeLog.TableModel ).IsSelectable( columnDef.FieldDefinition ) )
         {
            args.ContextMenuStrip.Items.AddRange( new[]
            {
               new ToolStripMenuItem(
                  TextManager.Current[ "sortMenuItemCaption"], ((Icon)GraphicResourceManager.Current["Sort"]).ToBitmap(),
                  new ToolStripMenuItem( TextManager.Current["sortAscendingMenuItemCaption"], null, (sender, e) => HandleSortAscending(sender, e, args.Column) ),
                  new ToolStripMenuItem( TextManager.Current["sortDescendingMenuItemCaption"], null, (sender, e) => HandleSortDescending(sender, e, args.Column) ),
                  new ToolStripSeparator(),
                  new ToolStripMenuItem( TextManager.Current["sortCustomMenuItemCaption"], null, HandleCustomSort ),
                  new ToolStripMenuItem( TextManager.Current["sortResetMenuItemCaption"], null, HandleResetSort )
               )
            } );

            args.ContextMenuStrip.Items.Add( new ToolStripMenuItem( TextManager.Current["hfwfsc.ApplySortFilter"], null, HandleApplySortFilter ) );
         }

         if ( args.ContextMenuStrip.Items.Count > 0 )
         {
            args.ContextMenuStrip.Items.Add( new ToolStripSeparator() );
         }

         args.ContextMenuStrip.Items.Add( new ToolStripMenuItem( TextManager.Current["selectColumn"], null, (sender, e) => HandleGrid_RightClickColumnSelect( sender, e, args.Column ) ) );
      }

      protected virtual void HandleGrid_RightClickColumnSelect( object sender, EventArgs e, int colIndex)
      {
         flexGridControlChangeLog.SelectColumn( colIndex );
      }

      private void HandleApplySortFilter(object sender, EventArgs e)
      {
         // Reapplies the model's current sort and filter contexts, showing an invalid clause as an
         // exception dialog.
         ISelectableTableEditorModel m = (ISelectableTableEditorModel)flexGridControlChangeLog.TableModel;

         Cursor.Current = Cursors.WaitCursor;

         try
         {
            m.ApplySortFilter();
         }
         catch (InvalidWhereClauseException ex)
         {
            ShowException( ex );
         }
         finally
         {
            Cursor.Current = Cursors.Default;
         }

         // Runs after the cursor is restored, whether or not the apply succeeded.
         flexGridControlChangeLog.ForceRefreshIfNeeded();
      }

      private void HandleResetSort(object sender, EventArgs e)
      {
         ISelectableTableEditorModel m = (ISelectableTableEditorModel)flexGridControlChangeLog.TableModel;

         // An empty array, not null, clears the sort before reapplying.
         m.SortContext = new TableEditorSortContext[0];

         Cursor.Current = Cursors.WaitCursor;

         try
         {
            m.ApplySortFilter();
         }
         catch (InvalidWhereClauseException ex)
         {
            ShowException( ex );
         }
         finally
         {
            Cursor.Current = Cursors.Default;
         }

         flexGridControlChangeLog.ForceRefreshIfNeeded();
      }

      private void HandleCustomSort(object sender, EventArgs e)
      {
         try
         {
            // Opens the custom sort form on the grid's model; an invalid where clause raised while
            // it applies is shown here.
            FilterSortFormLibrary.OpenCustomSortForm( flexGridControlChangeLog.TableModel, this );
         }
         catch (InvalidWhereClauseException ex)
         {
            ShowException( ex );
         }
      }

      private void HandleSortDescending( object sender, EventArgs e, int column )
      {
         ApplySort(Syrofen.Support.Support.SortOrder.Descending, column);
      }

      private void HandleSortAscending( object sender, EventArgs e, int column )
      {
         ApplySort(Syrofen.Support.Support.SortOrder.Ascending, column);
      }

      #endregion
   }


}
