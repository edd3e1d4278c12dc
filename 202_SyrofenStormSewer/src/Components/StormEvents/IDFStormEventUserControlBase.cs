/*
 * A Windows Forms base control for storm-event editors. Derived controls override Refresh, Commit,
 * Compute, Import and the Active* properties. This class holds shared flags, raises events to the
 * host through the protected On* helpers, and runs a modal-looking progress form. StartAnimation
 * creates one ProcessAnimationForm and UpdateAnimationTask changes its text. StopAnimation closes
 * it and clears the state, so each Start should be paired with a Stop. IsLoaded and ForceReload
 * depend on the inherited UserControlModel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Components.StormEvents 
{

    public class IDFStormEventUserControlBase : SyrofenUserControl 
	{
        #region Events

        public event EventHandler UIRefreshed;
        public event GraphRefreshedDelegate GraphRefreshed;
        public event ReturnEventAddedDelegate ReturnEventAdded;
        public event EventHandler ReturnEventRemoved;

        #endregion

        #region Class Data

        /// <summary>
        /// Of the flags here, only CommitData starts as true.
        /// </summary>
        private bool m_boolCommitData = true; 
        private bool m_boolForceFullRefrsh;
        /// <summary>
        /// Dispose releases this container only when it is non-null.
        /// </summary>
        private  Container components;
        private int m_intStormEventGroupID;
        private bool m_boolRefreshNode;
        private bool m_boolRefreshing;
        private ProcessAnimationForm m_processanimationform;
        private bool m_boolIsAnimating;

        #endregion

        #region Constructor

        public IDFStormEventUserControlBase()
		{
			InitializeComponent();
		}
        #endregion

        #region Component Designer generated code
        
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// IDFStormEventUserControlBase
			// 
			this.Name = "IDFStormEventUserControlBase";
			this.ResumeLayout(false);
		}
		#endregion
        
        /// <summary>
        /// Unlike the other virtual methods, this one throws instead of doing nothing, so every
        /// derived control must override Refresh and must not call base.Refresh(id).
        /// </summary>
        public virtual void Refresh(int id)
        {
            throw new ApplicationException("Must override this method in base clasee.  DO NOT call base method.");
        }

        public virtual void RefreshGraph()
        { }

        public virtual void Commit()
        { }

        /// <summary>
        /// The cast throws InvalidCastException if the model is of another type, and a null model
        /// makes the ForceReload call throw NullReferenceException.
        /// </summary>
        public virtual void ForceReload()
        {
            ((IDFStormEventUserControlModelBase)UserControlModel).ForceReload();
        }

        public virtual bool Import(string fileName)
        {
            // The base reports no import for any file name.
            return false;    
        }

        public virtual void Compute()
        {
        }

        public virtual void Unfocus()
        {
        }

        #region Properties

        public bool IsLoaded
        {
            get
            {
                // Loaded means only that the inherited model reference is non-null.
                return (UserControlModel == null) ? false : true;
            }

        }

        public bool ForceFullRefresh
        {
            get { return m_boolForceFullRefrsh; }
            set { m_boolForceFullRefrsh = value; }
        }

        public bool CommitData
        {
            get { return m_boolCommitData; }
            set { m_boolCommitData = value; }
        }

        public bool RefreshNode
        {
            get { return m_boolRefreshNode; }
            set { m_boolRefreshNode = value; }
        }

        /// <summary>
        /// Each user control I'm sure could have a seperate notion on what this property
        /// really is...(IDF vs NRCS vs Partial Duration etc).  All examples of this user
        /// control will return some type IDF collection.  But graphs are another story.
        /// </summary>
        public virtual IIDFCollectionFieldListManager ActiveIDFCollection
        {
            // Callers must handle null here when a derived control does not override this
            // property, and the same holds for the two table-model properties below.
            get { return null; }
        }

        public virtual ITableEditorModel ActiveTableEditorModel
        {
            get { return null; }
        }

        public virtual ITableEditorModel ActiveInputTableModel
        {
            get { return null; }
        }

        protected int StormEventGroupID
        {
            get { return m_intStormEventGroupID; }
            set { m_intStormEventGroupID = value; }
        }

        protected bool Refreshing
        {
            get { return m_boolRefreshing; }
            set { m_boolRefreshing = value; }
        }

        /// <summary>
        /// An override returning false makes StartAnimation and UpdateAnimationTask do nothing.
        /// </summary>
        protected virtual bool ShouldAnimate
        {
            get { return true; }
        }

        protected bool IsAnimating
        {
            get { return m_boolIsAnimating; }
        }

        #endregion

        #region Event Handling

        #region Firing events

        /// <summary>
        /// Both overloads copy the current RefreshNode value into the event args, so set
        /// RefreshNode before raising the event.
        /// </summary>
        protected void OnGraphRefreshed(IIDFCollectionFieldListManager idfCollection, UnitConversionManager.UnitIndex durationUnitIndex,
            UnitConversionManager.UnitIndex intensityUnitIndex)
        {
            if (GraphRefreshed != null)
                GraphRefreshed(this, new GraphRefreshedEventArgs(idfCollection, RefreshNode, durationUnitIndex, intensityUnitIndex));
        }

        protected void OnGraphRefreshed(IGraphModel graphModel)
        {
            if (GraphRefreshed != null)
                GraphRefreshed(this, new GraphRefreshedEventArgs(graphModel, RefreshNode));
        }

        protected void OnUIRefreshed()
        {
            if (UIRefreshed != null)
                UIRefreshed(this, EventArgs.Empty);
        }

        /// <summary>
        /// With several handlers attached, C# returns the Guid from the last one invoked, and with
        /// none it returns Guid.Empty.
        /// </summary>
        protected Guid OnReturnEventAdded(string returnEvent)
        {
            if (ReturnEventAdded != null)
                return ReturnEventAdded(returnEvent);

            return Guid.Empty;
        }

        protected void OnReturnEventRemoved()
        {
            if (ReturnEventRemoved != null)
                ReturnEventRemoved(this, EventArgs.Empty);
        }

        #endregion

        #endregion

        #region Helper Methods

        #region Animating

        protected virtual void StartAnimation(string currentTask)
        {
            // While a form already exists, a nested StartAnimation call does nothing, so at most
            // one progress form is open and the first task text stays until UpdateAnimationTask
            // changes it.
            if (m_processanimationform == null && ShouldAnimate)
            {
                m_processanimationform = new ProcessAnimationForm(this, currentTask);
                m_processanimationform.StartPosition = FormStartPosition.CenterScreen;
                m_boolIsAnimating = true; 

                // The form is shown before the cursors are set. DoEvents then pumps pending
                // messages so the form can paint before the caller's long work blocks the UI
                // thread.
                ShowAnimationForm();
                m_processanimationform.Cursor = Cursors.WaitCursor;
                System.Windows.Forms.Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
            }
        }

        protected virtual void ShowAnimationForm()
        {
            FormLibrary.Show(m_processanimationform, this);
        }
        protected void UpdateAnimationTask(string newTask)
        {
            // Without a form this is a no-op, so updates outside a Start/Stop pair are dropped.
            if (m_processanimationform != null && ShouldAnimate)
            {
                m_processanimationform.CurrentTask = newTask;
            }
        }

        protected virtual void StopAnimation()
        {
            // ShouldAnimate is not checked here, so an open form is closed even if that property
            // has since changed.
            if (m_processanimationform != null)
            {
                m_processanimationform.Close();
                Cursor.Current = Cursors.Default;
                System.Windows.Forms.Application.DoEvents();
                // Clearing the reference lets the next StartAnimation create a fresh form.
                m_processanimationform = null;
                m_boolIsAnimating = false;
            }
        }

        #endregion

        #endregion

    }
}
