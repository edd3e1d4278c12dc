/*
 * Hosts three chart viewers (line, bar and scatter) stacked on top of each other, each filling
 * this control, and shows one at a time by bringing it to the front. When a project opens, the
 * docking model handles it first. The viewers are then created, once only, and each viewer
 * receives the project event; later project changes reach the viewers before the model. Selection
 * and scenario events use the model's steady-state test to choose the lead viewer, the bar viewer
 * in steady state and the line viewer otherwise, and switch the viewers between AmbiguousSelection
 * and NoAmbiguousSelection. Title requests from the viewers are raised again as this control's own
 * event, and F1 or a help request opens help.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TD.SandDock;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
#endregion

namespace Syrofen.Drawing.Control.Components
{
    /// <summary>
    /// Graph Viewer
    /// </summary>
    public class QuickGraphViewerDockingControl : SyrofenDockingUserControl
    {
      #region Private Members

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The three viewer fields stay null until InitializeQuickGraph runs on the first project
        /// open, so any code that reaches them earlier must check for null or check
        /// QuickViewGraphControlsInitialized.
        /// </summary>
        private QuickGraphViewerControl lineQuickGraphViewerControl = null;
        private QuickGraphViewerControl barQuickGraphViewerControl = null;
        private QuickGraphViewerControl scatterQuickGraphViewerControl = null;
        #endregion

        #region Constructors

        public QuickGraphViewerDockingControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent(); 
        }
        #endregion

        #region Public Events
        /// <summary>
        /// Raised with this control as the sender and the viewer's own arguments, and only when the
        /// viewer that asked already has a window handle.
        /// </summary>
        public event TitleUpdateRequestedEventHandler TitleUpdateRequested;
        #endregion

        #region Public Members

        public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
        {
            base.LoadUserControl(amodelUserControl);
        }

        /// <summary>
        /// Routes a graph element to the viewer for its chart type; for example, a Bar element goes
        /// to the bar viewer, which previews it and comes to the front, covering the other two
        /// because all of them fill the control.
        /// </summary>
        public void PreviewFromGraphManager( GraphElement ge, bool graphDeletedFromGraphList )
        {
            QuickGraphViewerControl graphViewer = null;
            switch( ge.ChartType )
            {
                case ChartType.Line:
                    graphViewer = lineQuickGraphViewerControl;
                    break;
                case ChartType.Bar:
                    graphViewer = barQuickGraphViewerControl;
                    break;
                case ChartType.Scatter:
                    graphViewer = scatterQuickGraphViewerControl;
                    break;
            }

            // The viewer is null for a chart type other than the three listed, or before
            // InitializeQuickGraph has run; in either case nothing happens.
            if( graphViewer != null )
            {
                graphViewer.PreviewFromGraphManager( ge, graphDeletedFromGraphList );
                graphViewer.BringToFront();
            }
        }

        public override bool SupportsActiveSelectionChanged
        {
            get
            {
                return( false );
            }
        }
        #endregion

        #region Protected Members

        protected override void InitializeBindings()
        {
            base.InitializeBindings();

            // Uses help context 81250, the same number the F1 handler passes to HtmlHelp.
            base.InitializeHelpEx(this, "81250");
        }

        protected override void InitializeText()
        {
            base.InitializeText();
        }

        protected override void InitializeVisually()
        {
            base.InitializeVisually();
        }

        protected override void InitializeEvents()
        {
            base.InitializeEvents();

            // DisposeEvents removes these handlers using new delegate instances, which works
            // because delegates compare equal when their target and method match.
            this.KeyUp += new KeyEventHandler(QuickGraphViewerDockingControl_KeyUp);
            this.HelpRequested += new HelpEventHandler(QuickGraphViewerDockingControl_HelpRequested);
        }

        protected override void DisposeEvents()
        {
            base.DisposeEvents();

            this.KeyUp -= new KeyEventHandler(QuickGraphViewerDockingControl_KeyUp);
            this.HelpRequested -= new HelpEventHandler(QuickGraphViewerDockingControl_HelpRequested);
        }

        /// <summary>
        /// Runs at most once per control, because the flag set at the end stops a later project
        /// open from creating the viewers again. Layout stays suspended while the viewers are
        /// added, and the finally block resumes it even if creating a viewer throws.
        /// </summary>
        private void InitializeQuickGraph()
        {
            if (!QuickViewGraphControlsInitialized)
            {
                SuspendLayout();

                try
                {
                    // Only the line viewer is subscribed to the scenario events, so each scenario
                    // handler runs once per change even though it acts on all three viewers. The
                    // scatter viewer gets no NewItemSelected handler.
                    lineQuickGraphViewerControl = InitializeQuickViewGraphControl( ChartType.Line );
                    lineQuickGraphViewerControl.NewItemSelected += LineQuickGraphViewerControlModel_NewItemSelected;
                    lineQuickGraphViewerControl.Visible = true;
                    lineQuickGraphViewerControl.AmbiguousSelection();

				    lineQuickGraphViewerControl.ScenarioChanged += ScenarioEventChannel_ScenarioChanged;
				    lineQuickGraphViewerControl.AfterScenarioChanged += ScenarioEventChannel_AfterScenarioChanged;
				    lineQuickGraphViewerControl.HelpRequested += QuickGraphViewerDockingControl_HelpRequested;
                    lineQuickGraphViewerControl.KeyUp += QuickGraphViewerDockingControl_KeyUp;

                    barQuickGraphViewerControl = InitializeQuickViewGraphControl( ChartType.Bar );
                    barQuickGraphViewerControl.NewItemSelected += BarQuickGraphViewerControlModel_NewItemSelected;
                    barQuickGraphViewerControl.HelpRequested += QuickGraphViewerDockingControl_HelpRequested;
                    barQuickGraphViewerControl.KeyUp += QuickGraphViewerDockingControl_KeyUp;

                    scatterQuickGraphViewerControl = InitializeQuickViewGraphControl( ChartType.Scatter );
                    scatterQuickGraphViewerControl.HelpRequested += QuickGraphViewerDockingControl_HelpRequested;
                    scatterQuickGraphViewerControl.KeyUp += QuickGraphViewerDockingControl_KeyUp;

                    //Calling these last is important for the activating events to not fire and
                    //break the chicken and egg initializing on opening files.
                    barQuickGraphViewerControl.AmbiguousSelection();
                    scatterQuickGraphViewerControl.AmbiguousSelection();
                    // The line viewer is set last and then brought to the front, which makes it
                    // the visible default after initialization.
                    lineQuickGraphViewerControl.AmbiguousSelection();

                    lineQuickGraphViewerControl.BringToFront();
                }
                finally
                {
                    ResumeLayout( false );
                    PerformLayout();
                }

                //Do this very last!  This prevents the user control from updating to the current
                //selection on load since active selection set represents selections from the past which
                //may or may not have obsolete sets that are currently populated with an "abiguos" set.
                QuickViewGraphControlsInitialized = true;
           }
        }

        /// <summary>
        /// Handles a selection change reported by the line viewer. In steady state the line viewer
        /// is made ambiguous, and the finally block then enables the bar viewer instead.
        /// </summary>
        private void LineQuickGraphViewerControlModel_NewItemSelected(object sender, NewItemSelectedEventArgs e)
        {
            try
            {
                // SuspendLayout is inside the try block, so the ResumeLayout in finally pairs with
                // it on every path, including the early return when e is null.
                SuspendLayout();

                //If the call to NewItemSelected is called and NewItemSelectedEventArgs
                //is null it is because the model updated the selection without going through
                //the route of SetSelectedIDsElementTypeIDs()
                if( e == null )
                    return;
                //Model was NULL and now isn't.  This is the first time this user control is being called with a real model, because prior to 
                //NewFile being fired the model was null.
                if( lineQuickGraphViewerControl.GraphModel == null )
                {
                    lineQuickGraphViewerControl.AmbiguousSelection();
                    lineQuickGraphViewerControl.BringToFront();
                }
                else if( lineQuickGraphViewerControl.GraphModel.GraphElement != null )
                {
                    // If view is not the steady state system performance view, show the line graph immediately
                    if(!QuickGraphViewerDockingControlModel.IsSteadyState( ))
                    {
                        lineQuickGraphViewerControl.NoAmbiguousSelection();
                        lineQuickGraphViewerControl.BringToFront();
                    }
                    else
                    {
                        lineQuickGraphViewerControl.AmbiguousSelection();
                    }
                }
            }
            finally
            {
                // Runs on every exit path, including the return when e is null. Outside steady
                // state this calls NoAmbiguousSelection on the line viewer, which replaces the
                // AmbiguousSelection made above when its GraphModel was null.
                if(QuickGraphViewerDockingControlModel.IsSteadyState( ))
                    barQuickGraphViewerControl.NoAmbiguousSelection();
                else
                    lineQuickGraphViewerControl.NoAmbiguousSelection();

                ResumeLayout( true );
            }
        }

        /// <summary>
        /// The same as the line handler but with the steady-state test reversed: the bar viewer is
        /// shown only in steady state, and is made ambiguous otherwise.
        /// </summary>
        private void BarQuickGraphViewerControlModel_NewItemSelected(object sender, NewItemSelectedEventArgs e)
        {
            try
            {
                SuspendLayout();

                //If the call to NewItemSelected is called and NewItemSelectedEventArgs
                //is null it is because the model updated the selection without going through
                //the route of SetSelectedIDsElementTypeIDs()
                if( e == null )
                    return;
                //Model was NULL and now isn't.  This is the first time this user control is being called with a real model, because prior to 
                //NewFile being fired the model was null.
                if( barQuickGraphViewerControl.GraphModel == null )
                {
                    barQuickGraphViewerControl.AmbiguousSelection();
                    barQuickGraphViewerControl.BringToFront();
                }
                else if( barQuickGraphViewerControl.GraphModel.GraphElement != null )
                {
                    // If view is the steady state system performance view, show the graph immediately
                    if(QuickGraphViewerDockingControlModel.IsSteadyState( ))
                    {
                        barQuickGraphViewerControl.NoAmbiguousSelection();
                        barQuickGraphViewerControl.BringToFront();
                    }
                    else
                    {
                        barQuickGraphViewerControl.AmbiguousSelection();
                    }
                }
            }
            finally
            {
                if(QuickGraphViewerDockingControlModel.IsSteadyState( ))
                    barQuickGraphViewerControl.NoAmbiguousSelection();
                else
                    lineQuickGraphViewerControl.NoAmbiguousSelection();

                ResumeLayout( true );
            }
        }

        /// <summary>
        /// Builds one viewer. It fills this control and forwards its titles, and it is loaded with
        /// a new control model and a new graph element together with the shared scenario options
        /// model and event channels. It is then seeded with the form's current selection and given
        /// the valid element types and factories.
        /// </summary>
        private QuickGraphViewerControl InitializeQuickViewGraphControl(ChartType chartType)
        {
            QuickGraphViewerControl independentQuickGraphUserControl = new QuickGraphViewerControl( chartType );
            independentQuickGraphUserControl.Dock = DockStyle.Fill;
			independentQuickGraphUserControl.TitleUpdateRequested += quickGraphViewerControl_TitleUpdateRequested;

            independentQuickGraphUserControl.LoadUserControl(
                QuickGraphViewerFormModel.NewQuickGraphViewerControlModel(chartType),
                QuickGraphViewerDockingControlModel.NewGraphElement(),
				QuickGraphViewerDockingControlModel.ScenarioAnimationOptionsControlModel,
				QuickGraphViewerDockingControlModel.ScenarioEventChannel,
				QuickGraphViewerDockingControlModel.SupportEventChannel,
				false,
				false);

            // Seeds the viewer with the form model's current selected element IDs; the other two
            // arguments are passed as null.
            independentQuickGraphUserControl.Update(
                this.QuickGraphViewerFormModel.SelectedElementIDsElementTypeIDs, null, null);

            independentQuickGraphUserControl.CanAdd = false;
            independentQuickGraphUserControl.DomainElementTypeIDs = QuickGraphViewerDockingControlModel.ParentFormUIModel.GetValidGraphElementTypeIDs();
            independentQuickGraphUserControl.GraphicalActionFactory = this.QuickGraphViewerFormModel.GetActionFactory<GraphicalActionFactory>();
			independentQuickGraphUserControl.NewScenarioAnimationOptionsControlModelDelegate = QuickGraphViewerDockingControlModel.NewScenarioAnimationOptionsControlModelDelegate;
			independentQuickGraphUserControl.NewGraphViewerFormModelDelegate = QuickGraphViewerDockingControlModel.QuickGraphViewerFormModelDelegate;
            independentQuickGraphUserControl.LoadFieldOptionsButton();

            // GraphElement is cleared before GraphModel because clearing GraphModel first would
            // make this access fail. The viewer then starts with no model, which is the GraphModel
            // == null state the selection and scenario handlers test for.
            independentQuickGraphUserControl.GraphModel.GraphElement    = null;
            independentQuickGraphUserControl.GraphModel                 = null;
            independentQuickGraphUserControl.ChartGraphModel            = null;

            // Because every viewer fills the control, only the order of the child controls decides
            // which one is visible, so the rest of this class calls BringToFront to switch between
            // them.
            Controls.Add( independentQuickGraphUserControl );

            return independentQuickGraphUserControl;
        }

		private void quickGraphViewerControl_TitleUpdateRequested( object sender, TitleUpdateRequestedEventArgs e )
		{
			// Requests from a sender that is not a viewer, or from a viewer without a created
			// handle, are dropped.
			if( sender is QuickGraphViewerControl && ((QuickGraphViewerControl)sender).IsHandleCreated )
			{
				// The null check avoids a NullReferenceException when nothing is subscribed.
				if( TitleUpdateRequested != null )
					TitleUpdateRequested( this, e );
			}
		}
        #endregion

        #region Private Members

        private QuickGraphViewerDockingControlModel QuickGraphViewerDockingControlModel
        {
            // The as cast returns null when the model is of another type, and callers use the
            // result without checking it.
            get { return DockingUserControlModel as QuickGraphViewerDockingControlModel; }
        }

        private QuickGraphViewerFormModelBase QuickGraphViewerFormModel
        {
            get { return QuickGraphViewerDockingControlModel.QuickGraphViewerFormModel; }
        }

        /// <summary>
        /// Set to true only at the very end of InitializeQuickGraph and never reset in this class,
        /// so the scenario handlers return early until the viewers exist.
        /// </summary>
        private bool QuickViewGraphControlsInitialized
        {
            get;
            set;
        }

        /// <summary>
        /// The same handler is attached to each viewer's KeyUp, so F1 also opens the
        /// table-of-contents help when focus is inside a viewer.
        /// </summary>
        private void QuickGraphViewerDockingControl_KeyUp( object sender, KeyEventArgs e )
        {
            // Pressing the "F1" key.
            if( e.KeyCode == System.Windows.Forms.Keys.F1 )
            {
                HtmlHelp.ShowHelp(
                    this,
                    Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TOC,
                    81250 );

                e.Handled = true;
            }
        }

        private void QuickGraphViewerDockingControl_HelpRequested( object sender, System.Windows.Forms.HelpEventArgs hlpevent )
        {
            ShowHelp();
            hlpevent.Handled = true;
        }

        /// <summary>
        /// When the control is hidden, all three viewers become ambiguous and the method continues.
        /// When it is visible but the DockableWindow two parents up is not open, only the viewers
        /// with no model, or with an element that has no selected IDs, become ambiguous, and the
        /// method returns.
        /// </summary>
        void ScenarioEventChannel_ScenarioChanged( object sender, ScenarioChangedEventArgs e )
        {
            if(!QuickViewGraphControlsInitialized)
                return;

            if(!Visible)
            {
                lineQuickGraphViewerControl.AmbiguousSelection();
                barQuickGraphViewerControl.AmbiguousSelection();
                scatterQuickGraphViewerControl.AmbiguousSelection();
            }
            else
            {
                // Check if the tab is hidden
                if(Parent != null)
                    if(Parent.Parent != null)
                        if(Parent.Parent is DockableWindow)
                            if(!((DockableWindow)Parent.Parent).IsOpen)
                            {
                                // A viewer whose model exists but whose GraphElement is null is
                                // left unchanged by this nested check.
                                if(lineQuickGraphViewerControl.GraphModel == null)
                                    lineQuickGraphViewerControl.AmbiguousSelection();
                                else
                                    if(lineQuickGraphViewerControl.GraphModel.GraphElement != null)
                                        if(lineQuickGraphViewerControl.GraphModel.GraphElement.SelectedElementIDsElementTypeIDs.Count == 0)
                                            lineQuickGraphViewerControl.AmbiguousSelection();

                                if(barQuickGraphViewerControl.GraphModel == null)
                                    barQuickGraphViewerControl.AmbiguousSelection();
                                else
                                    if(barQuickGraphViewerControl.GraphModel.GraphElement != null)
                                        if(barQuickGraphViewerControl.GraphModel.GraphElement.SelectedElementIDsElementTypeIDs.Count == 0)
                                            barQuickGraphViewerControl.AmbiguousSelection();

                                if(scatterQuickGraphViewerControl.GraphModel == null)
                                    scatterQuickGraphViewerControl.AmbiguousSelection();
                                else
                                    if(scatterQuickGraphViewerControl.GraphModel.GraphElement != null)
                                        if(scatterQuickGraphViewerControl.GraphModel.GraphElement.SelectedElementIDsElementTypeIDs.Count == 0)
                                            scatterQuickGraphViewerControl.AmbiguousSelection();

                                return;
                            }
            }

            // Only index, time-step and steady-state output time-step changes continue past this
            // point; every other change type returns.
            switch(e.ScenarioChangeType)
            {
                case ScenarioChangeType.Index:
                case ScenarioChangeType.TimeStepChanged:
                case ScenarioChangeType.SteadyStateHydraulicModelOutputDataTimeStep:
                    break;
                default:
                    return;
            }

            if(lineQuickGraphViewerControl.TimeStepTimes == null)
            {
                lineQuickGraphViewerControl.AmbiguousSelection();
                // This step depends on line graph having a TimeStepTime value and that they must have been
                // updated at the same time.  This might not be the case.  If line graph doesn't have a
                // TimeStepTime value then there is no way to continue because the rest of the code expects
                // it.
            }

            if(barQuickGraphViewerControl.TimeStepTimes == null)
                barQuickGraphViewerControl.AmbiguousSelection();

            // The line viewer's TimeStepTimes controls whether the method continues: when it is
            // null the method returns even if the bar viewer has values.
            if(lineQuickGraphViewerControl.TimeStepTimes == null)
                return;

            // If view is the steady state system performance view, update the bar graph
            // instead of the line graph.
            if(QuickGraphViewerDockingControlModel.IsSteadyState( ))
            {
                if(barQuickGraphViewerControl.GraphModel != null)
                {
                    barQuickGraphViewerControl.NoAmbiguousSelection();
                    barQuickGraphViewerControl.BringToFront();
                }
                else
                    barQuickGraphViewerControl.AmbiguousSelection();
            }
            else
            {
                if(lineQuickGraphViewerControl.GraphModel != null)
                {
                    lineQuickGraphViewerControl.NoAmbiguousSelection();
                    lineQuickGraphViewerControl.BringToFront();
                }
                else
                    lineQuickGraphViewerControl.AmbiguousSelection();
            }
        }

        /// <summary>
        /// Refreshes the lead viewer's model after a qualifying scenario change. It requires
        /// initialization, line-viewer time steps, and non-null models on both the line and bar
        /// viewers. The scatter viewer is never updated here.
        /// </summary>
        void ScenarioEventChannel_AfterScenarioChanged( object sender, AfterScenarioChangedEventArgs e )
        {
            if(!QuickViewGraphControlsInitialized)
                return;

            if(lineQuickGraphViewerControl.TimeStepTimes == null)
                return;

            if(lineQuickGraphViewerControl.GraphModel == null)
                return;

            if(barQuickGraphViewerControl.GraphModel == null)
                return;

            switch(e.ScenarioChangeType)
            {
                case ScenarioChangeType.Index:
                case ScenarioChangeType.TimeStepChanged:
                case ScenarioChangeType.SteadyStateHydraulicModelOutputDataTimeStep:
                    break;
                default:
                    return;
            }

            // If view is the steady state system performance view, update the bar graph
            // instead of the line graph.
            if(QuickGraphViewerDockingControlModel.IsSteadyState( ))
                barQuickGraphViewerControl.GraphModel.Update();
            else
                lineQuickGraphViewerControl.GraphModel.Update();
        }

        protected override void HandleProjectEventChannel_ProjectOpened( object sender, ProjectEventArgs e )
        {
            // The model handles the open first; viewer creation reads the event channels, form
            // model and delegates from this model.
            QuickGraphViewerDockingControlModel.HandleProjectOpened( e );
            InitializeQuickGraph();
            // Gives the project to the viewers right after their creation; on later opens the
            // viewers already exist and only this call and the model update take effect.
            UpdateQuickGraph( e );

            base.HandleProjectEventChannel_ProjectOpened( sender, e );
        }

        /// <summary>
        /// Returns without action when there is no project or the project is not open. Each viewer
        /// is null-checked because a change event can arrive before ProjectOpened has created the
        /// viewers.
        /// </summary>
        private void UpdateQuickGraph( ProjectEventArgs e )
        {
            if( e.Project == null || 
               (e.Project != null && !e.Project.IsOpen) )
            {
                //project is null.
                return;
            }

            if( lineQuickGraphViewerControl != null)
                lineQuickGraphViewerControl.HandleProjectChanged( e );

            if( barQuickGraphViewerControl != null )
                barQuickGraphViewerControl.HandleProjectChanged( e );

            if ( scatterQuickGraphViewerControl != null )
                scatterQuickGraphViewerControl.HandleProjectChanged( e );
        }

        protected override void HandleProjectEventChannel_ProjectChanged( object sender, ProjectEventArgs e )
        {
            // On a change the viewers are updated before the model, the reverse of the order used
            // on open.
            UpdateQuickGraph( e );

            QuickGraphViewerDockingControlModel.HandleProjectChanged( e );
            base.HandleProjectEventChannel_ProjectChanged( sender, e );
        }

        protected override void HandleProjectEventChannel_ProjectClosed( object sender, ProjectEventArgs e )
        {
            // Closing only informs the model; the viewers and the initialized flag are kept for
            // the next open.
            QuickGraphViewerDockingControlModel.HandleProjectClosed( e );
            base.HandleProjectEventChannel_ProjectClosed(sender, e);
        }
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the designer container is disposed here; the viewers are child controls in
            // Controls.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "QuickGraphViewerDockingControl";
            this.Size = new System.Drawing.Size(271, 276);

            this.ResumeLayout(false);
        }
        #endregion
    }
}
