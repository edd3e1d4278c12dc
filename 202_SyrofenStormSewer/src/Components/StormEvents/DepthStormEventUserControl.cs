/*
 * Edits a group of depth-based storm events: a list view of return events sits above a grid
 * holding the selected event's depth curve, and a toolbar can add, import, generate, edit and
 * remove events. Most operations follow one pattern: unbind the list view and clear the grid's
 * field definition, change data through DepthStormEventUserControlModel, then raise
 * ForceFullRefresh and RefreshNode around RefreshBoundControls, commit, rebind, resubscribe, and
 * restore the list position. Subscriptions to the list model's events are counted in eventCount,
 * so InitializeEvents and DisposeEvents can be called repeatedly and still pair up. The graph is
 * redrawn through OnGraphRefreshed with a fresh graph model, or with null when the control is not
 * loaded or is unloading.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.StormSewer.Forms.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.StormSewer.Components.StormEvents
{
	public class DepthStormEventUserControl : IDFStormEventUserControlBase 
	{
		/// <summary>
		/// Backing field for ReInitialize, which keeps ReInitializeBindings from re-entering
		/// itself.
		/// </summary>
		private bool m_boolReinitialize;
		/// <summary>
		/// Number of live subscriptions to the list model's events. InitializeEvents only adds when
		/// it is 0 and DisposeEvents only removes when it is above 0, so it stays at 0 or 1.
		/// </summary>
		private int eventCount;
		/// <summary>
		/// Backing field for UpdatePosition, which stops UpdateOnPositionChanged from re-entering
		/// while it moves the grid's position.
		/// </summary>
		private bool m_boolUpdatePosition;
		/// <summary>
		/// Backing field for ActiveStormEventIndex: the list position saved when the return-event
		/// drop-down opens and restored when it closes.
		/// </summary>
		private int m_intActiveStormEventIndex;

		public DepthStormEventUserControl()
		{
			InitializeComponent();		
		}

		/// <summary>
		/// RefreshNode is true only while the new graph model is built and handed on, and the
		/// finally block resets it even if building throws.
		/// </summary>
		public override void Compute()
		{
			RefreshNode = true;
			try
			{
				OnGraphRefreshed(DepthStormEventUserControlModel.NewGraphModel());
			}
			finally
			{
				RefreshNode = false;
			}
		}

		public override void Refresh(int id)
		{
			// Before the control model is set, only the group id is stored; InitializeBindings and
			// RefreshBoundControls read it later.
			if (DepthStormEventUserControlModel != null)
			{
				if (ForceFullRefresh)
				{
					// List view and event handlers are detached before the model reloads, so no
					// handler stays attached to an editor model that is about to be replaced.
					listViewControlStormEvents.UnbindToListViewModel();
					DisposeEvents();

					flexGridControlDepthCurve.CollectionDomainFieldDefinition = null;
					StormEventGroupID = id;
					// The model is reloaded for the new group before the list view is pointed at
					// its editor model again and the grid is rebound.
					DepthStormEventUserControlModel.FullRefresh(id, CommitData);
					DepthStormEventUserControlModel.Refresh(id);
					DepthStormEventUserControlModel.Reset();
					listViewControlStormEvents.ListViewModel = DepthStormEventUserControlModel.DepthStormEventsEditorModel;
					ReInitializeBindings();
					InitializeEvents();
				}
				// Runs on both paths; without ForceFullRefresh it only repaints cells and redraws
				// the graph.
				RefreshBoundControls();
			}
			else
			{
				StormEventGroupID = id;
			}
		}

		public override void RefreshGraph()
		{
			RefreshBoundControls();
		}

		public override void Commit()
		{
			// Skipped entirely when CommitData is false. The grid's HandleLeave runs before the
			// model commit, as in every commit path here.
			if (CommitData)
			{
				flexGridControlDepthCurve.HandleLeave();
				DepthStormEventUserControlModel.Commit();
			}
		}

		/// <summary>
		/// Same as Commit but calls the model's ForceCommit; still does nothing when CommitData is
		/// false.
		/// </summary>
		public void ForceCommit()
		{
			if (CommitData)
			{
				flexGridControlDepthCurve.HandleLeave();
				DepthStormEventUserControlModel.ForceCommit();
			}
		}

		/// <summary>
		/// Calls the base loader that takes a SyrofenUserControlModel, bypassing the
		/// LoadUserControl override below, which takes a container model.
		/// </summary>
		public void ReLoadUserControl(SyrofenUserControlModel userControlModel)
		{
			base.LoadUserControl(userControlModel);
		}

		/// <summary>
		/// Commits first, shows the add dialog, and adds the event only on OK. The commit and grid
		/// reset after the dialog run on cancel too, and the form is disposed in every case.
		/// </summary>
		public void AddReturnPeriod()
		{
			flexGridControlDepthCurve.HandleLeave();
			DepthStormEventUserControlModel.Commit();

			StormEventDepthCurveTimeSettingsElementEditorFormModel formModel = DepthStormEventUserControlModel.NewStormEventDepthCurveTimeSettingsElementEditorFormModel(TextManager.Current["AddTimeDepthReturnPeriod"], false);
			StormEventDepthCurveTimeSettingsElementEditorForm form = new StormEventDepthCurveTimeSettingsElementEditorForm(formModel);
			try
			{
				if (FormLibrary.ShowDialog(form, this, false) == DialogResult.OK)
				{
					try
					{
						// The busy animation starts only when the form model asks for it, but
						// StopAnimation in the finally block runs either way.
						if (formModel.NeedsAnimation())
						{	
							StartAnimation(TextManager.Current["AddStormEvent"]);
						}
						Select();
						AddReturnPeriod(formModel.StormLabel, formModel.ReturnEvent, formModel.StormEventDepthType, formModel.StartTime, formModel.Increment, formModel.EndTime, formModel.Element.SnowCatchFactor);
					}
					finally
					{
						StopAnimation();
					}
				}
				flexGridControlDepthCurve.HandleLeave();
				DepthStormEventUserControlModel.ForceCommit();
				// Setting the grid's position to -1 makes the following call see a difference.
				// With 3 events after the add, the list index is 2; the grid's -1 is not 2, so the
				// grid is moved to the last, new row.
				flexGridControlDepthCurve.CollectionDomainFieldDefinition.EditorModel.Position = -1;
				UpdateOnPositionChanged(new PositionEventArgs(this.listViewControlStormEvents.ListViewModel.Count - 1));
			}
			finally
			{
				form.Dispose();
			}
		}

		/// <summary>
		/// Adds a return event directly to the editor model. The list view is unbound and the grid
		/// cleared first, and the full refresh path of RefreshBoundControls rebinds them.
		/// </summary>
		public void AddReturnPeriod(string label, double returnEvent, int stormEventDepthType, double startTime, double increment, double endTime, double snowCatchFactor)
		{
			listViewControlStormEvents.UnbindToListViewModel();

			flexGridControlDepthCurve.CollectionDomainFieldDefinition = null;
			// OnReturnEventAdded receives the return event as text and returns the identifier
			// stored with the new event.
			Guid stormIdentifier = OnReturnEventAdded(returnEvent.ToString());
			DepthStormEventUserControlModel.DepthStormEventsEditorModel.AddReturnEvent(stormIdentifier, label, returnEvent, stormEventDepthType, startTime, increment, endTime, snowCatchFactor);
			try
			{
				DepthStormEventUserControlModel.Commit();
				OnUIRefreshed();
				// Both flags are reset in the finally block, even if the refresh throws.
				ForceFullRefresh = true;
				RefreshNode = true;
				RefreshBoundControls();
			}
			finally
			{
				ForceFullRefresh = false;
				RefreshNode = false;
			}
		}

		/// <summary>
		/// Adds an event copied from an engineering reference. AddStormEvent returns the new row's
		/// position, and the finally block selects that row after rebinding.
		/// </summary>
		public void AddStormEvent(IEngineeringReference reference)
		{
			listViewControlStormEvents.UnbindToListViewModel();
			flexGridControlDepthCurve.CollectionDomainFieldDefinition = null;
			IUnitizedField returnEventField = reference.EngineeringReferenceField("StormEvent_ReturnEvent") as IUnitizedField;
			// Sets the working unit to years before reading, so the value used to build the
			// identifier text is in years.
			returnEventField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
			Guid stormIdentifier = OnReturnEventAdded(returnEventField.GetDoubleValue(reference.Id).ToString());
			int position = DepthStormEventUserControlModel.DepthStormEventsEditorModel.AddStormEvent(stormIdentifier, reference);
			
			ReInitializeBindings();
			try
			{
				ForceFullRefresh = true;
				RefreshNode = true;
				RefreshBoundControls();
			}
			finally
			{
				RefreshNode = false;
				// Commit runs after RefreshNode is cleared but while ForceFullRefresh is still
				// true.
				Commit();
				ForceFullRefresh = false;
				ReInitializeBindings();
				InitializeEvents();
				DepthStormEventUserControlModel.DepthStormEventsEditorModel.Position = position;
			}
		}

		/// <summary>
		/// Adds or rebuilds a generated event. With regenerate true, the given identifier is kept
		/// (the edit path); with false, a new identifier is requested (ImportFromDictionary passes
		/// -1 and Guid.Empty). The position returned by the model is selected at the end.
		/// </summary>
		public void GenerateStormEvent(int position, Guid stormIdentifier, IEngineeringReference reference, string label, double returnEvent, int stormEventDepthType, double startTime, double depth, double newDepth, double duration, double newDuration, bool regenerate, double snowCatchFactor)
		{
			listViewControlStormEvents.UnbindToListViewModel();
			flexGridControlDepthCurve.CollectionDomainFieldDefinition = null;
			DisposeEvents();

			Guid tempStormIdentifier = stormIdentifier;
			if (!regenerate)
			{
				tempStormIdentifier = OnReturnEventAdded(returnEvent.ToString());
			}
			position = DepthStormEventUserControlModel.DepthStormEventsEditorModel.GenerateStormEvent(tempStormIdentifier, position, reference, label, returnEvent, stormEventDepthType, startTime, 
				depth, newDepth, duration, newDuration, regenerate, snowCatchFactor);

			try
			{
				ForceFullRefresh = true;
				RefreshNode = true;
				RefreshBoundControls();
			}
			finally
			{
				ForceFullRefresh = false;
				RefreshNode = false;
				Commit();
				ReInitializeBindings();
				InitializeEvents();
				DepthStormEventUserControlModel.DepthStormEventsEditorModel.Position = position;
			}
		}

		/// <summary>
		/// Replaces the settings of the event at index. The list view's model is set to null while
		/// ChangeReturnEvent runs. The grid's field definition is restored in a finally block, so
		/// the grid is rebound even if the change throws.
		/// </summary>
		public void EditStormEvent(int index, StormEventDepthCurveTimeSettingsElement oldElement, StormEventDepthCurveTimeSettingsElement element)
		{
			flexGridControlDepthCurve.HandleLeave();
			DepthStormEventUserControlModel.Commit();

			listViewControlStormEvents.UnbindToListViewModel();
			listViewControlStormEvents.ListViewModel = null;
			flexGridControlDepthCurve.CollectionDomainFieldDefinition = null;
			
			try
			{
				DepthStormEventUserControlModel.DepthStormEventsEditorModel.ChangeReturnEvent(index, oldElement, element);
				DepthStormEventUserControlModel.Commit();
				listViewControlStormEvents.ListViewModel = DepthStormEventUserControlModel.DepthStormEventsEditorModel;
			}
			finally
			{
				flexGridControlDepthCurve.CollectionDomainFieldDefinition = DepthStormEventUserControlModel.DepthStormEventsEditorModel.BindingFieldDefinitionNamed("StormEventDepths") as CollectionDomainFieldDefinition;
			}

			try
			{
				RefreshNode = true;
				RefreshBoundControls();
			}
			finally
			{
				RefreshNode = false;
				Commit();
				ReInitializeBindings();
				InitializeEvents();
				DepthStormEventUserControlModel.DepthStormEventsEditorModel.Position = index;
			}
		}

		/// <summary>
		/// Only forwards to the base implementation.
		/// </summary>
		public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
		{
			base.LoadUserControl(amodelUserControl);
		}

		/// <summary>
		/// Order matters: the grid is flushed and data force-committed while still bound, then the
		/// graph is cleared, pending edits cancelled and handlers detached, and the list and grid
		/// unbound before the base unload.
		/// </summary>
		public override void UnloadUserControl()
		{
			flexGridControlDepthCurve.HandleLeave();
			ForceCommit();
			OnGraphRefreshed(null);
			DepthStormEventUserControlModel.DepthStormEventsEditorModel.CancelEdit();
			DisposeEvents();
			listViewControlStormEvents.UnbindToListViewModel();
			listViewControlStormEvents.ListViewModel = null;
			flexGridControlDepthCurve.CollectionDomainFieldDefinition = null;
			base.UnloadUserControl();
		}

		public override IIDFCollectionFieldListManager ActiveIDFCollection
		{
			get
			{
				// This control always reports no IDF collection.
				return null;
			}
		}

		public override ITableEditorModel ActiveTableEditorModel
		{
			get
			{
				// The list of storm events is the active table; the depth-curve grid's table is
				// the input table.
				return listViewControlStormEvents.ListViewModel;
			}
		}

		public override ITableEditorModel ActiveInputTableModel
		{
			get
			{
				return flexGridControlDepthCurve.CollectionTableModel;
			}
		}

		/// <summary>
		/// Reloads the model for StormEventGroupID and binds the list and grid. The outer finally
		/// calls InitializeEvents, so handlers are reattached even if binding throws.
		/// </summary>
		protected override void InitializeBindings()
		{
			DepthStormEventUserControlModel.Refresh(StormEventGroupID);
			DisposeEvents();

			try
			{
				listViewControlStormEvents.ListViewModel = DepthStormEventUserControlModel.DepthStormEventsEditorModel;
				listViewControlStormEvents.BindToListViewModel();
				listViewControlStormEvents.ListView.FullRowSelect = true;
				// The grid is hidden while its field definition is assigned and shown again in a
				// finally block.
				flexGridControlDepthCurve.Visible = false;
				try
				{
					flexGridControlDepthCurve.CollectionDomainFieldDefinition = DepthStormEventUserControlModel.DepthStormEventsEditorModel.BindingFieldDefinitionNamed("StormEventDepths") as CollectionDomainFieldDefinition;
				}
				finally
				{
				    flexGridControlDepthCurve.Visible = true;
					// Remove and Edit are enabled only while a row is selected; position -1 means
					// no selection.
					toolStripButtonRemoveReturnEvent.Enabled = listViewControlStormEvents.ListViewModel.Position > -1;
					toolStripButtonEdit.Enabled = listViewControlStormEvents.ListViewModel.Position > -1;
				}
			}
			finally
			{
				InitializeEvents();
			}
		}

		protected override void InitializeVisually()
		{
			// Image indexes follow the order of adding: new 0, delete 1, edit 2, import 3. Import
			// is added but no button is given index 3 here.
			ImageList imageList = new ImageList();
			imageList.Images.Add((Icon)GraphicResourceManager.Current["new"]);
			imageList.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
			imageList.Images.Add((Icon)GraphicResourceManager.Current["edit"]);
			imageList.Images.Add((Icon)GraphicResourceManager.Current["import"]);
			toolStripStormEvents.ImageList = imageList;
			toolStripSplitButtonReturnEvent.ImageIndex = 0;
			toolStripButtonRemoveReturnEvent.ImageIndex = 1;
			toolStripButtonEdit.ImageIndex = 2;

			addReturnEventToolStripMenuItem.Text = TextManager.Current["StormEventGroup_AddReturnEvent"];
			importStormEventToolStripMenuItem.Text = TextManager.Current["StormEventGroup_ImportStormEvent"];
			fromDictionaryToolStripMenuItem.Text = TextManager.Current["stormeventdatatype_fromdictionary"];
			buildFromIDFToolStripMenuItem.Text = TextManager.Current["StormEventGroup_BuildFromIDF"];

		}

		protected override void InitializeText()
		{
			toolStripSplitButtonReturnEvent.ToolTipText = TextManager.Current["toolBarButtonReturnEvent"];
			toolStripButtonRemoveReturnEvent.ToolTipText = TextManager.Current["toolBarButtonRemoveReturnEvent"];
			toolStripButtonEdit.ToolTipText = TextManager.Current["toolBarButtonEdit"];
		}

		/// <summary>
		/// Three cases. If loaded with ForceFullRefresh, the model is fully reloaded and the list
		/// and grid are rebound. If only loaded, cells and grid are repainted. If not loaded, no
		/// controls are refreshed. The graph and toolbar state are updated afterwards in every
		/// case.
		/// </summary>
		protected override void RefreshBoundControls()
		{
			if (IsLoaded && ForceFullRefresh)
			{
				listViewControlStormEvents.UnbindToListViewModel();
				flexGridControlDepthCurve.CollectionDomainFieldDefinition = null;
				DepthStormEventUserControlModel.FullRefresh(StormEventGroupID, CommitData);
				// The list may have no model yet, for example after EditStormEvent set it to null,
				// so it is bound before its position is read.
				if (listViewControlStormEvents.ListViewModel == null)
				{
					listViewControlStormEvents.ListViewModel = DepthStormEventUserControlModel.DepthStormEventsEditorModel;
					listViewControlStormEvents.BindToListViewModel();
					listViewControlStormEvents.ListView.FullRowSelect = true;
				}
				// The selection is carried across the model reassignment: if row 2 was selected, 2
				// is read first and written back afterwards.
				int position = listViewControlStormEvents.ListViewModel.Position;
				listViewControlStormEvents.ListViewModel = DepthStormEventUserControlModel.DepthStormEventsEditorModel;
				listViewControlStormEvents.ListViewModel.Position = position;
				ReInitializeBindings();
			}
			else if (IsLoaded)
			{
				RefreshListView();
				if (flexGridControlDepthCurve.CollectionDomainFieldDefinition != null)
				{
					flexGridControlDepthCurve.RefeshControls();
				}
			}

			if (IsLoaded)
			{
				OnGraphRefreshed(DepthStormEventUserControlModel.NewGraphModel());
			}
			else
			{
				OnGraphRefreshed(null);
			}
			toolStripButtonRemoveReturnEvent.Enabled = listViewControlStormEvents.ListViewModel.Position > -1;
			toolStripButtonEdit.Enabled = listViewControlStormEvents.ListViewModel.Position > -1;
		}

		protected override void InitializeEvents()
		{
			// Already subscribed; returning here keeps handlers from being attached twice, which
			// would run each of them twice per event.
			if (eventCount > 0)
			{
				return;
			}
			if (this.listViewControlStormEvents.ListViewModel == null)
			{
				this.listViewControlStormEvents.ListViewModel = DepthStormEventUserControlModel.DepthStormEventsEditorModel;
				this.listViewControlStormEvents.BindToListViewModel();
				this.listViewControlStormEvents.ListView.FullRowSelect = true;
			}
			this.listViewControlStormEvents.ListViewModel.FormatChanged +=new FormatChangeHandler(DepthStormEvents_FormatChanged);
			this.listViewControlStormEvents.ListViewModel.PositionChanged += new PositionChangeHandler(this.DepthStormEvents_PositionChanged);
			this.listViewControlStormEvents.ListViewModel.ItemsChanged += new ItemsChangedEventHandler(this.DepthStormEvents_ItemsChanged);
			eventCount ++;
		}

        /// <summary>
        /// Removing with newly created delegates works because C# delegates with the same target
        /// and method are equal. The list view is unbound along with the handlers.
        /// </summary>
        protected override void DisposeEvents()
		{
			if (eventCount == 0)
			{
				return;
			}
			if (this.listViewControlStormEvents.ListViewModel != null)
			{
				this.listViewControlStormEvents.ListViewModel.FormatChanged -= new FormatChangeHandler(DepthStormEvents_FormatChanged);
				this.listViewControlStormEvents.ListViewModel.PositionChanged -= new PositionChangeHandler(this.DepthStormEvents_PositionChanged);
				this.listViewControlStormEvents.ListViewModel.ItemsChanged -= new ItemsChangedEventHandler(this.DepthStormEvents_ItemsChanged);
				listViewControlStormEvents.UnbindToListViewModel();
			}
			eventCount --;
		}

		/// <summary>
		/// Refreshes every cell, row by row and column by column. 3 events with 4 columns make 12
		/// calls; an empty list or a null model makes none.
		/// </summary>
		private void RefreshListView()
		{
			if (this.listViewControlStormEvents.ListViewModel == null)
			{
				return;
			}
			for (int i = 0; i < this.listViewControlStormEvents.ListViewModel.Count; ++i)
			{
				for (int j = 0; j < this.listViewControlStormEvents.ListViewModel.ColumnDefinitions.Count; ++j)
				{
					this.listViewControlStormEvents.RefreshListView(i, j);
				}
			}
		}

		/// <summary>
		/// Rebinds the list and grid with handlers detached. ReInitialize blocks nested calls, and
		/// the finally block clears it and reattaches handlers even on failure.
		/// </summary>
		private void ReInitializeBindings()
		{
			if (!ReInitialize)
			{
				ReInitialize = true;
				try
				{
					DisposeEvents();
					this.listViewControlStormEvents.BindToListViewModel();
					this.listViewControlStormEvents.ListView.FullRowSelect = true;
					// The definition is cleared before being reassigned, so the grid is given it
					// afresh even when it is the same object.
					flexGridControlDepthCurve.CollectionDomainFieldDefinition = null;
					flexGridControlDepthCurve.CollectionDomainFieldDefinition = DepthStormEventUserControlModel.DepthStormEventsEditorModel.BindingFieldDefinitionNamed("StormEventDepths") as CollectionDomainFieldDefinition;
					flexGridControlDepthCurve.ForceRefreshBindings();
				}
				finally
				{
					ReInitialize = false;
					InitializeEvents();
				}


			}
		}

		/// <summary>
		/// Edits the selected event with one of two dialogs, depending on whether the model reports
		/// it as generated. The selection is cleared to -1 while the dialog is open. The outer
		/// finally fully refreshes the group, reselects the original row and marks the model dirty,
		/// whether the dialog returned OK or not.
		/// </summary>
		private void EditStormEvent()
		{
			ForceCommit();
			ForceReload();
			int position = this.listViewControlStormEvents.ListViewModel.Position;
			this.listViewControlStormEvents.ListViewModel.Position = -1;
			try
			{
				if (DepthStormEventUserControlModel.IsGenerated(position))
				{
					GeneratedDepthStormEventFormModel formModel = DepthStormEventUserControlModel.NewGeneratedDepthStormEventFormModel(true, true, null);
					// Fills the form's element with the event's current settings and returns its
					// identifier. That identifier is passed with regenerate true, so the rebuilt
					// event keeps it.
					Guid stormIdentifier = DepthStormEventUserControlModel.DepthStormEventsEditorModel.GetTimeSettings(position, formModel.Element);
					GeneratedDepthStormEventForm form = new GeneratedDepthStormEventForm(formModel);
					try
					{
						if (FormLibrary.ShowDialog(form, this, false) == DialogResult.OK)
						{
							Select();
							GenerateStormEvent(position, stormIdentifier, null, formModel.Element.Label, formModel.Element.ReturnEvent, formModel.Element.StormEventDepthType, formModel.Element.StartTime, 
								formModel.Element.Depth, formModel.Element.NewDepth, formModel.Element.Duration, 
								formModel.Element.NewDuration, true, formModel.Element.SnowCatchFactor);
						}
					}
					finally
					{
						form.Dispose();
					}
				}
				else
				{
					StormEventDepthCurveTimeSettingsElementEditorFormModel formModel = DepthStormEventUserControlModel.NewStormEventDepthCurveTimeSettingsElementEditorFormModel(TextManager.Current["EditTimeDepthReturnPeriod"], true);
					DepthStormEventUserControlModel.DepthStormEventsEditorModel.GetTimeSettings(position, (StormEventDepthCurveTimeSettingsElement)formModel.Element);
					// The loaded settings are saved on the form model before the dialog opens;
					// PreviousElement is later passed to the edit as the old element.
					formModel.Save(formModel.Element);
					StormEventDepthCurveTimeSettingsElementEditorForm form = new StormEventDepthCurveTimeSettingsElementEditorForm(formModel);
					try
					{
						if (FormLibrary.ShowDialog(form, this, false) == DialogResult.OK)
						{
							try
							{
								if (formModel.NeedsAnimation())
								{	
									StartAnimation(TextManager.Current["UpdatingStormEvent"]);
								}
								Select();
								EditStormEvent(position, (StormEventDepthCurveTimeSettingsElement)formModel.PreviousElement, (StormEventDepthCurveTimeSettingsElement)formModel.Element);
							}
							finally
							{
								// Runs even if the edit throws, setting the row label to the
								// previous element's label.
								listViewControlStormEvents.ListViewModel.SetRowLabelAt(position, formModel.PreviousElement.Label);
								StopAnimation();
							}
						}
					}
					finally
					{
						form.Dispose();
					}
				}
			}
			finally
			{
				try
				{
					ForceFullRefresh = true;
					Refresh(StormEventGroupID);
				}
				finally
				{
					ForceFullRefresh = false;
					DepthStormEventUserControlModel.DepthStormEventsEditorModel.Position = position;
					DepthStormEventUserControlModel.MakeDirty();
				}
			}
		}

		/// <summary>
		/// Forces a commit after items are removed. CommitData is set to true for the call, so
		/// ForceCommit cannot be skipped, and its earlier value is restored in a finally block. The
		/// removal is then reported and the controls fully refreshed.
		/// </summary>
		private void RefreshAfterDelete()
		{
			bool commit = CommitData;
			try
			{
				CommitData = true;
				ForceCommit();
			}
			finally
			{
				CommitData = commit;
			}
			OnReturnEventRemoved();

			try
			{
				ForceFullRefresh = true;
				RefreshNode = true;
				RefreshBoundControls();
			}
			finally
			{
				ForceFullRefresh = false;
				RefreshNode = false;
			}
		}

		private DepthStormEventUserControlModel DepthStormEventUserControlModel
		{
			get
			{
				// Null when UserControlModel is not of this type; Refresh checks for that case.
				return UserControlModel as DepthStormEventUserControlModel;
			}
		}

		private bool ReInitialize
		{
			get
			{
				return m_boolReinitialize;
			}
			set
			{
				m_boolReinitialize = value;
			}
		}

		private bool UpdatePosition
		{
			get
			{
				return m_boolUpdatePosition;
			}
			set
			{
				m_boolUpdatePosition = value;
			}
		}

		/// <summary>
		/// Index saved when the context menu opens; -1 means none is pending.
		/// </summary>
		private int m_intLastStormEventIndex = -1;
		private int ActiveStormEventIndex
		{
			get
			{
				return m_intActiveStormEventIndex;
			}
			set
			{
				m_intActiveStormEventIndex = value;
			}
		}

	

		#region Event Handlers
		private void addMenu_Popup(object sender, System.EventArgs e)
		{
			// Commits pending edits.
			this.Commit();
		}

		private void ImportStormEvent(object sender, System.EventArgs e)
		{
			// A null reference means nothing was selected, and nothing happens.
			IEngineeringReference reference = DepthStormEventUserControlModel.SelectToCreateFromStormEvent(StormEventDataType.DepthStormEvent);
			if (reference != null)
			{
				AddStormEvent(reference);
				try
				{
					// A second refresh with RefreshNode set, after AddStormEvent has already done
					// its own.
					RefreshNode = true;
					RefreshBoundControls();
				}
				finally
				{
					RefreshNode = false;
				}
			}
		}

		private void AddReturnEvent(object sender, System.EventArgs e)
		{
			AddReturnPeriod();
		}

		private void ImportFromDictionary(object sender, System.EventArgs e)
		{
			IEngineeringReference reference = DepthStormEventUserControlModel.SelectToCreateFromDictionary();
			if (reference != null)
			{
				string message = null;
				// An invalid curve shows a warning only if a message came back; an invalid curve
				// with no message is ignored without notice.
				bool valid = DepthStormEventUserControlModel.ValidateDimensionlessRainfallCurve(reference, out message);
				if (valid)
				{		
					GeneratedDepthStormEventFormModel formModel = DepthStormEventUserControlModel.NewGeneratedDepthStormEventFormModel(false, false, reference);
					GeneratedDepthStormEventForm form = new GeneratedDepthStormEventForm(formModel);
					try
					{
						if (FormLibrary.ShowDialog(form, this, false) == DialogResult.OK)
						{
							GenerateStormEvent(-1, Guid.Empty, reference, formModel.Element.Label, formModel.Element.ReturnEvent, formModel.Element.StormEventDepthType, formModel.Element.StartTime, 
								formModel.Element.Depth, formModel.Element.NewDepth, formModel.Element.Duration, 
								formModel.Element.NewDuration, false, formModel.Element.SnowCatchFactor);
						}
					}
					finally
					{
						form.Dispose();
					}
					// This refresh runs whether the dialog was accepted or cancelled.
					try
					{
						RefreshNode = true;
						RefreshBoundControls();
					}
					finally
					{
						RefreshNode = false;
					}
				}
				else if (message != null)
				{
					MessageBoxLibrary.ShowWarning(this, message, UserControlModel.ApplicationDescription.Label);
				}
			}
		}

		private void BuildRNFFromIDF(object sender, System.EventArgs e)
		{
			BuildRNFFromIDFElementEditorFormModel formModel = DepthStormEventUserControlModel.NewBuildRNFFromIDFElementEditorFormModel();
			BuildRNFFromIDFElementEditorForm form = new BuildRNFFromIDFElementEditorForm(formModel);
			try
			{
				// Handlers and bindings are detached before the model builds. The nested finally
				// blocks refresh, commit, rebind and resubscribe even if BuildRNFFromIDF throws.
				if (FormLibrary.ShowDialog(form, this, false) == DialogResult.OK)
				{
					try
					{
						this.listViewControlStormEvents.UnbindToListViewModel();
						flexGridControlDepthCurve.CollectionDomainFieldDefinition = null;
						DisposeEvents();
						DepthStormEventUserControlModel.BuildRNFFromIDF(formModel.Element);
					}
					finally
					{
						try
						{
							RefreshNode = true;
							RefreshBoundControls();
						}
						finally
						{
							RefreshNode = false;
							Commit();
							ReInitializeBindings();
							InitializeEvents();
						}
						
					}
				}
			}
			finally
			{
				form.Dispose();
			}
		}

		private void DepthStormEvents_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			// A removal runs RefreshAfterDelete first, which does a full refresh. The next call
			// then takes the light path, because that method has reset ForceFullRefresh.
			if (e.ItemChangeType == ItemChangeType.ItemsRemoved)
			{
				RefreshAfterDelete();
			}
			RefreshBoundControls();
			DepthStormEventUserControlModel.MakeDirty();
		}

		private void DepthStormEvents_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			RefreshListView();
		}

		/// <summary>
		/// Any pending grid edit is committed first, then the action is chosen by the Tag strings
		/// set in InitializeComponent. Items with any other tag do nothing.
		/// </summary>
		private void toolStripStormEvents_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			flexGridControlDepthCurve.HandleLeave();
			Commit();
			string text = (string)e.ClickedItem.Tag;
			if (text == "RemoveReturnEvent")
			{
				this.listViewControlStormEvents.DeleteSelectedItems();
				return;
			}
			if (text == "Edit")
			{
				EditStormEvent();
				return;
			}
			if (text == "ReturnEvent")
			{
				((ToolStripSplitButton)e.ClickedItem).ShowDropDown();
				return;
			}
		}

		/// <summary>
		/// Commits and clears the selection while the add menu is open, remembering the row so
		/// DropDownClosed can reselect it.
		/// </summary>
		private void toolStripSplitButtonReturnEvent_DropDownOpening(object sender, EventArgs e)
		{
			flexGridControlDepthCurve.HandleLeave();
			DepthStormEventUserControlModel.ForceCommit();
			ActiveStormEventIndex = listViewControlStormEvents.ListViewModel.Position;
			listViewControlStormEvents.ListViewModel.Position = -1;
		}

		private void toolStripSplitButtonReturnEvent_DropDownClosed(object sender, EventArgs e)
		{
			listViewControlStormEvents.ListViewModel.Position = ActiveStormEventIndex;
		}

		/// <summary>
		/// Rejects text that cannot be parsed as a number. For example "abc" parses to NaN, so a
		/// warning is shown and an ApplicationException is thrown to abort the caller; "25" passes.
		/// </summary>
		private void HandleValidationReturnEvent(string input)
		{
			double value = StringLibrary.ParseDoubleAny(input, double.NaN);
			if (double.IsNaN(value))
			{
				MessageBoxLibrary.ShowWarning(TextManager.Current["InvalidReturnEvent"], UserControlModel.ApplicationDescription.Label);
				throw new ApplicationException();
			}
		}

		private void DepthStormEvents_PositionChanged(object aobject, PositionEventArgs apea)
		{
			UpdateOnPositionChanged(apea);
		}

		/// <summary>
		/// Keeps the grid's row in step with the list. If the list moves to row 1 while the grid is
		/// on 0, the grid is set to 1, with UpdatePosition guarding against a nested position
		/// change. Nothing happens while the grid has no field definition.
		/// </summary>
		private void UpdateOnPositionChanged(PositionEventArgs apea)
		{
			if (flexGridControlDepthCurve.CollectionDomainFieldDefinition != null)
			{
				if (flexGridControlDepthCurve.CollectionDomainFieldDefinition.EditorModel.Position != apea.Position)
				{
					if (!UpdatePosition)
					{
						this.UpdatePosition = true;
						try
						{
							flexGridControlDepthCurve.CollectionDomainFieldDefinition.EditorModel.Position = apea.Position;
						}
						finally
						{
							this.UpdatePosition = false;
						}
					}
				}
				this.RefreshBoundControls();
			}
		}

		private void listViewControlStormEvents_MenuRequested(object aobject, Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuEventArgs e)
		{
			Commit();
			// Only a menu with exactly 4 items is trimmed: the last two are removed, leaving 2.
			// The current row is saved for the collapse handler.
			if (e.ContextMenu.MenuItems.Count == 4)
			{
				e.ContextMenu.Collapse += new EventHandler(listViewControlStormEventsMenu_Collapsed);
				m_intLastStormEventIndex = this.listViewControlStormEvents.ListViewModel.Position;
				e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
				e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
			}
		}

		private void listViewControlStormEventsMenu_Collapsed(object sender, EventArgs e)
		{
			// Restores only an index that is still in range. Setting -1 first makes the second
			// assignment a real change even if the position already equals the saved index.
			if (m_intLastStormEventIndex > -1 && m_intLastStormEventIndex < this.listViewControlStormEvents.ListViewModel.Count)
			{
				this.listViewControlStormEvents.ListViewModel.Position = -1;
				this.listViewControlStormEvents.ListViewModel.Position = m_intLastStormEventIndex;
			}
			m_intLastStormEventIndex = -1;
		}

		private void flexGridControlDepthCurve_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			// Only modified cells redraw the graph. ForceFullRefresh is cleared so RefreshGraph
			// takes the light path of RefreshBoundControls.
			if (e.ItemChangeType == ItemChangeType.ItemsModified)
			{
				ForceFullRefresh = false;
				RefreshGraph();
			}
		}

		private void flexGridControlDepthCurve_BeforePaste(object sender, EventArgs e)
		{
			// The ItemsChanged handler is detached during a paste, so pasted cells do not redraw
			// the graph; AfterPaste reattaches it and redraws once.
			flexGridControlDepthCurve.ItemsChanged -= new ItemsChangedEventHandler(flexGridControlDepthCurve_ItemsChanged);
		}
		
		private void flexGridControlDepthCurve_AfterPaste(object sender, EventArgs e)
		{
			flexGridControlDepthCurve.ItemsChanged += new ItemsChangedEventHandler(flexGridControlDepthCurve_ItemsChanged);
			RefreshGraph();
		}

		private void listViewControlStormEvents_ConfirmDeleteRequested(object sender, CancelEventArgs e)
		{
			try
			{
				// Cancel takes the result of the standard delete prompt. The cursors are reset to
				// default in every case.
				e.Cancel = listViewControlStormEvents.StandardStoredConfirmationDeletePromptHandler();
			}
			finally
			{
				this.Cursor = Cursors.Default;
				listViewControlStormEvents.Cursor = Cursors.Default;
				listViewControlStormEvents.ListView.Cursor = Cursors.Default;
			}
		}
		#endregion


		#region Windows Form Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit dispose, not from a finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DepthStormEventUserControl));
			this.listViewControlStormEvents = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
			this.flexGridControlDepthCurve = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.toolStripStormEvents = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
			this.toolStripSplitButtonReturnEvent = new System.Windows.Forms.ToolStripSplitButton();
			this.addReturnEventToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.importStormEventToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fromDictionaryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.buildFromIDFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripButtonRemoveReturnEvent = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.toolStripStormEvents.SuspendLayout();
			this.SuspendLayout();
			// 
			// listViewControlStormEvents
			// 
			this.listViewControlStormEvents.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.listViewControlStormEvents, "listViewControlStormEvents");
			this.listViewControlStormEvents.ListViewLargeImageList = null;
			this.listViewControlStormEvents.ListViewModel = null;
			this.listViewControlStormEvents.ListViewSmallImageList = null;
			this.listViewControlStormEvents.Name = "listViewControlStormEvents";
			this.listViewControlStormEvents.OverrideDoubleClick = false;
			this.listViewControlStormEvents.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.listViewControlStormEvents_ConfirmDeleteRequested);
			this.listViewControlStormEvents.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlStormEvents_MenuRequested);
			// 
			// flexGridControlDepthCurve
			// 
			this.flexGridControlDepthCurve.CollectionDomainFieldDefinition = null;
			resources.ApplyResources(this.flexGridControlDepthCurve, "flexGridControlDepthCurve");
			this.flexGridControlDepthCurve.Name = "flexGridControlDepthCurve";
			this.flexGridControlDepthCurve.NoCollectionDisplayText = "<No Collection>";
			this.flexGridControlDepthCurve.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlDepthCurve_ItemsChanged);
			this.flexGridControlDepthCurve.FlexGridControl.BeforePaste += new System.EventHandler(this.flexGridControlDepthCurve_BeforePaste);
			this.flexGridControlDepthCurve.FlexGridControl.AfterPaste += new System.EventHandler(this.flexGridControlDepthCurve_AfterPaste);
			// 
			// splitContainer
			// 
			resources.ApplyResources(this.splitContainer, "splitContainer");
			this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.listViewControlStormEvents);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.flexGridControlDepthCurve);
			// 
			// toolStripStormEvents
			// 
			this.toolStripStormEvents.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripStormEvents.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSplitButtonReturnEvent,
            this.toolStripButtonRemoveReturnEvent,
            this.toolStripSeparator1,
            this.toolStripButtonEdit});
			resources.ApplyResources(this.toolStripStormEvents, "toolStripStormEvents");
			this.toolStripStormEvents.Name = "toolStripStormEvents";
			this.toolStripStormEvents.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStripStormEvents.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripStormEvents_ItemClicked);
			// 
			// toolStripSplitButtonReturnEvent
			// 
			this.toolStripSplitButtonReturnEvent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripSplitButtonReturnEvent.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addReturnEventToolStripMenuItem,
            this.importStormEventToolStripMenuItem,
            this.fromDictionaryToolStripMenuItem,
            this.buildFromIDFToolStripMenuItem});
			resources.ApplyResources(this.toolStripSplitButtonReturnEvent, "toolStripSplitButtonReturnEvent");
			this.toolStripSplitButtonReturnEvent.Name = "toolStripSplitButtonReturnEvent";
			this.toolStripSplitButtonReturnEvent.Tag = "ReturnEvent";
			this.toolStripSplitButtonReturnEvent.DropDownOpening += new System.EventHandler(this.toolStripSplitButtonReturnEvent_DropDownOpening);
			this.toolStripSplitButtonReturnEvent.DropDownClosed += new System.EventHandler(this.toolStripSplitButtonReturnEvent_DropDownClosed);
			// 
			// addReturnEventToolStripMenuItem
			// 
			this.addReturnEventToolStripMenuItem.Name = "addReturnEventToolStripMenuItem";
			resources.ApplyResources(this.addReturnEventToolStripMenuItem, "addReturnEventToolStripMenuItem");
			this.addReturnEventToolStripMenuItem.Tag = "StormEventGroup_AddReturnEvent";
			this.addReturnEventToolStripMenuItem.Click += new System.EventHandler(this.AddReturnEvent);
			// 
			// importStormEventToolStripMenuItem
			// 
			this.importStormEventToolStripMenuItem.Name = "importStormEventToolStripMenuItem";
			resources.ApplyResources(this.importStormEventToolStripMenuItem, "importStormEventToolStripMenuItem");
			this.importStormEventToolStripMenuItem.Tag = "StormEventGroup_ImportStormEvent";
			this.importStormEventToolStripMenuItem.Click += new System.EventHandler(this.ImportStormEvent);
			// 
			// fromDictionaryToolStripMenuItem
			// 
			this.fromDictionaryToolStripMenuItem.Name = "fromDictionaryToolStripMenuItem";
			resources.ApplyResources(this.fromDictionaryToolStripMenuItem, "fromDictionaryToolStripMenuItem");
			this.fromDictionaryToolStripMenuItem.Tag = "stormeventdatatype_fromdictionary";
			this.fromDictionaryToolStripMenuItem.Click += new System.EventHandler(this.ImportFromDictionary);
			// 
			// buildFromIDFToolStripMenuItem
			// 
			this.buildFromIDFToolStripMenuItem.Name = "buildFromIDFToolStripMenuItem";
			resources.ApplyResources(this.buildFromIDFToolStripMenuItem, "buildFromIDFToolStripMenuItem");
			this.buildFromIDFToolStripMenuItem.Tag = "StormEventGroup_BuildFromIDF";
			this.buildFromIDFToolStripMenuItem.Click += new System.EventHandler(this.BuildRNFFromIDF);
			// 
			// toolStripButtonRemoveReturnEvent
			// 
			this.toolStripButtonRemoveReturnEvent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonRemoveReturnEvent, "toolStripButtonRemoveReturnEvent");
			this.toolStripButtonRemoveReturnEvent.Name = "toolStripButtonRemoveReturnEvent";
			this.toolStripButtonRemoveReturnEvent.Tag = "RemoveReturnEvent";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// toolStripButtonEdit
			// 
			this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonEdit, "toolStripButtonEdit");
			this.toolStripButtonEdit.Name = "toolStripButtonEdit";
			this.toolStripButtonEdit.Tag = "Edit";
			// 
			// DepthStormEventUserControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.toolStripStormEvents);
			this.Name = "DepthStormEventUserControl";
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.toolStripStormEvents.ResumeLayout(false);
			this.toolStripStormEvents.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private ToolStripSplitButton toolStripSplitButtonReturnEvent;
		private ToolStripButton toolStripButtonRemoveReturnEvent;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton toolStripButtonEdit;
		private ToolStripMenuItem addReturnEventToolStripMenuItem;
		private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripStormEvents;
		private ToolStripMenuItem importStormEventToolStripMenuItem;
		private ToolStripMenuItem fromDictionaryToolStripMenuItem;
		private ToolStripMenuItem buildFromIDFToolStripMenuItem;
		/// <summary>
		/// Designer container; null unless the designer adds components to it.
		/// </summary>
		private IContainer components = null;
		/// <summary>
		/// Upper pane: one row per storm event. Its model is replaced or set to null by the refresh
		/// paths above.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.ListViewControlEx	listViewControlStormEvents;
		/// <summary>
		/// Lower pane: the selected event's depth curve, bound through the "StormEventDepths" field
		/// definition.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl flexGridControlDepthCurve;		
		private SplitContainer splitContainer;

		#endregion
	}
}
