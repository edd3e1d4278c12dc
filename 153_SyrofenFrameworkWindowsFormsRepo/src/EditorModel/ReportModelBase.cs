/*
 * Shared base for report models: it holds the project, page settings and measuring delegate, and
 * it reports progress through the IProcessInProgress events. Subclasses implement RunReport,
 * RegenerateReport, control building and layout, and call StartProgress, UpdateProgress and
 * StopProgress, which set ProgressValue and ProgressDescription and then raise the matching event.
 * An optional animation window shows while work runs, and CancelProcess sets IsCanceled for
 * subclasses to poll. GetStringForValue turns stored choice values into display text and caches
 * each result per field definition.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.Win32Api;
using ProcessAnimationForm = Syrofen.Framework.Windows.Forms.Forms.ProcessAnimationForm;

namespace Syrofen.Framework.Windows.Forms.Reporting.EditorModel
{
    public abstract class ReportModelBase : IReportModel, IProcessInProgress, INamable, ILabeled, IDisposable
    {
        private IProject m_project;
        private bool m_boolSupportsSortedCategories;
        private MeasureStringDelegate m_measureStringDelegate;
        private PageSettings m_settingsPage;

        /// <summary>
        /// Lazily created map from a choice field definition to a Hashtable of value to display
        /// text; reach it only through ChoiceFields.
        /// </summary>
        private IDictionary m_choiceFields;

        private bool m_boolIsCanceled;
        private bool m_boolUsePageBreak;
        /// <summary>
        /// Holds the animation window while it is shown; null means no window is up.
        /// </summary>
        private ProcessAnimationForm m_processanimationform;
        private int m_intProgressValue;
        private string m_stringProgressDescription;
        private string m_stringReportName;

        #region Abstract

        /// <summary>
        /// Runs the report.
        /// </summary>
        public abstract bool RunReport();

        public abstract bool RegenerateReport();

        protected abstract void BuildControls();
        protected abstract void LayoutControls();

        protected abstract float EffectivePageWidth
        {
            get;
        }

        protected abstract float EffectivePageHeight
        {
            get;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Page breaks are on unless a caller turns them off; a null project is accepted, and the
        /// project-based properties then return null or empty text.
        /// </summary>
        public ReportModelBase(IProject project)
        {
            m_project = project;
            //By default, ReportModel objects shall use PageBreak
            this.UsePageBreak = true;
        }
        #endregion

        #region Public Members

        public virtual void RunAndOpenReport(params object[] args)
        {
            throw new ApplicationException("Must override");
        }

        /// <summary>
        /// Matches the EventHandler signature so it can be wired to a cancel button; it raises
        /// ProcessFailed with null event args instead of an exception.
        /// </summary>
        public virtual void CancelProcess(Object sender, EventArgs e)
        {
            this.IsCanceled = true;
            if (ProcessFailed != null)
            {
                this.ProcessFailed(this, null);
            }
            
        }
       

        public virtual void Dispose()
        {
        }

        public virtual void OpenReport(params object[] args)
        {
        }

        public virtual void PrintReport(params object[] args)
        {
        }

        /// <summary>
        /// Delegate to measure strings in graphics context.
        /// </summary>
        public MeasureStringDelegate MeasureStringDelegate
        {
            get { return m_measureStringDelegate; }
            set { m_measureStringDelegate = value; }
        }

        public bool SupportsSortedCategories
        {
            get { return m_boolSupportsSortedCategories; }
            set { m_boolSupportsSortedCategories = value; }
        }

        public IApplicationDescription ApplicationDescription
        {
            get
            {
                if (m_project != null)
                {
                    return m_project.ProjectManager.ApplicationModel.Description;
                }

                return null;
            }
            // The setter discards the value; the getter always reads the description from the
            // project's application model.
            set
            {
                
            }
        }
	
        public string ReportName
        {
            get { return m_stringReportName; }
            set { m_stringReportName = value; }
        }

        public virtual bool AllowCancel
        {
            get { return false; }
        }
	#endregion

		#region IProcessInProgress Members
		
		public event ExceptionEventHandler ProcessFailed;

		public event EventHandler ProcessStarted;

		public event EventHandler ProcessUpdated;

		public event EventHandler ProcessFinished;

		public int ProgressValue
		{
			get { return m_intProgressValue; }
			set { m_intProgressValue = value; }
		}

		public string ProgressDescription
		{
			get { return m_stringProgressDescription; }
			set { m_stringProgressDescription = value; }
		}

		#endregion
		
		#region ILabeled Members

		/// <summary>
		/// Always the localized "generatingReport" text, whatever report runs.
		/// </summary>
		public string Label
		{
			get { return TextManager.Current["generatingReport"]; }
		}

		#endregion

		#region INamable Members

		public virtual string Name
		{
			get { return string.Empty; }
		}

		#endregion

		#region IReportModel Members

		public string ProjectTitle
		{
			get
			{
				if (Project != null)
				{
					return Project.Options.Title;
				}
				return string.Empty;
			}
		}

		public string ProjectEngineer
		{
			get
			{
				if (Project != null)
				{
					return Project.Options.Engineer;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Shortens the project's full path to about 25 characters via CompactPath and doubles any
		/// ampersands.
		/// </summary>
		public string Filename
		{
			get
			{
				if (Project != null)
				{
					return CompactPath(Project.FullPath);
				}
				return string.Empty;
			}
		}

		#endregion

        /// <summary>
        /// Gets or sets a value indicating if the report should contain a page break at the end of the report.
        /// </summary>
        /// <value><c>true</c> if a page break should be included; otherwise, <c>false</c>.</value>
        public bool UsePageBreak
        {
            get 
            { 
                return m_boolUsePageBreak; 
            }
            set 
            { 
                m_boolUsePageBreak = value; 
            }
        }

		/// <summary>
		/// Builds a string of count 'w' characters, for example 3 gives "www".
		/// </summary>
		protected string GetString(int count)
		{
			return new string('w', count);
		}

		#region Event Methods

		protected void OnProcessFailed(ExceptionEventArgs e)
		{
			if (ProcessFailed != null)
			{
				ProcessFailed(this, e);
			}
		}

		protected void OnProcessStarted()
		{
			if (ProcessStarted != null)
			{
				ProcessStarted(this, EventArgs.Empty);
			}
		}

		protected void OnProcessUpdated()
		{
			if (ProcessUpdated != null)
			{
				ProcessUpdated(this, EventArgs.Empty);
			}
		}

		protected void OnProcessFinished()
		{
			if (ProcessFinished != null)
			{
				ProcessFinished(this, EventArgs.Empty);
			}
		}
		#endregion
		
		#region Handling Progress

		protected void StartProgress(string aprocessDescription)
		{
			ProgressValue = 0;
			ProgressDescription = aprocessDescription;

			if (ProcessStarted != null)
			{
				ProcessStarted(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Pumps pending window messages first so the UI can repaint, then forces the value back to
		/// 0, ignoring the increase-only rule in UpdateProgress.
		/// </summary>
		protected void ResetProgress()
		{
			System.Windows.Forms.Application.DoEvents();

			ProgressValue = 0;
			if (ProcessUpdated != null)
			{
				ProcessUpdated(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Clamps the value to 0..100 and only lets it rise: with ProgressValue at 40, a call with
		/// 30 keeps 40 and a call with 150 sets 100. int.MinValue leaves the value alone and only
		/// raises ProcessUpdated.
		/// </summary>
		protected void UpdateProgress(int aprogress)
		{
			if ((aprogress != int.MinValue) && (aprogress < 0))
			{
				aprogress = 0;
			}
			if ((aprogress != int.MinValue) && (aprogress > 100))
			{
				aprogress = 100;
			}
			if ((aprogress != int.MinValue) && (aprogress >= ProgressValue))
			{
				(ProgressValue) = aprogress;
			}
			if (ProcessUpdated != null)
			{
				ProcessUpdated(this, EventArgs.Empty);
			}
		}

		protected void StopProgress()
		{
			if (ProcessFinished != null)
			{
				ProcessFinished(this, EventArgs.Empty);
			}
		}
		#endregion

		/// <summary>
		/// Gets the (approximate) width of a control based upon the supplied
		/// width in measurement units (character space).  This function 
		/// calculates the average character width of the sample
		/// string, and uses that value along with the number of spaces to
		/// produce the width.  This control is not intended to produce perfect
		/// results, simply to approximate the final width of a control in a
		/// free-flowing situation (variable width fonts and font 
		/// characteristics being a root cause of un-perfect results).
		/// </summary>
		/// <param name="pixelWidth">Width in pixels of the available space.</param>
		/// <param name="awidthInCharacters">Width of a control measured in spaces.</param>
		/// <param name="afont">Font instance to use when measuring the string.</param>
		/// <returns></returns>
		protected virtual float GetControlWidth(int pixelWidth, int awidthInCharacters, Font afont)
		{
			// MeasureStringDelegate must be set before this runs. The measured sample width
			// divided by its length gives an average character width; for example 80 pixels over
			// 10 characters gives 8, so 15 characters give 120.
			string str = TextManager.Current["hfwfda.ReportModelSampleStringForDeterminingAverageLength"];
			System.Drawing.SizeF sz = MeasureStringDelegate(str, afont);
			float width = sz.Width / str.Length;
			return (awidthInCharacters) * width;
		}

		/// <summary>
		/// Checks the per-field cache first. A null value always yields the localized "none" text,
		/// but only when the field already has a cache entry; a value missing from the cache falls
		/// through to the full scan below.
		/// </summary>
		protected virtual string GetStringForValue(object value, IChoiceFieldDefinition aicfd, int aintPosition)
		{
			if (ChoiceFields.Contains(aicfd))
			{
				Hashtable ht = (Hashtable)ChoiceFields[aicfd];
				if (value != null)
				{
					if (ht.ContainsKey(value))
					{
						return ht[value].ToString();
					}
				}
				else
				{
					return TextManager.Current["noneWithBrackets"];
				}
			}
			
			IList ilistChoices = aicfd.GetChoicesAt(aintPosition);
			foreach (object o in ilistChoices)
			{
				// Reads the member named by ChoiceValueMember through reflection, as either a
				// property or a method, so choice items of any type work.
				object onewValue = o.GetType().InvokeMember(aicfd.ChoiceValueMember, BindingFlags.InvokeMethod | BindingFlags.GetProperty, null, o, new object[] { }, CultureInfo.InvariantCulture);
				if (onewValue.Equals(value))
				{
					object onewDisplay = o.GetType().InvokeMember(aicfd.ChoiceDisplayMember, BindingFlags.InvokeMethod | BindingFlags.GetProperty, null, o, new object[] { }, CultureInfo.InvariantCulture);

					// Caches the display text only once a match is found, so values with no match
					// are scanned again on every call.
					if (!ChoiceFields.Contains(aicfd))
					{
						ChoiceFields.Add(aicfd, new Hashtable());
					}
					
					Hashtable ht = (Hashtable)ChoiceFields[aicfd];
					if (!ht.ContainsKey(value))
					{
						ht.Add(value, onewDisplay.ToString());
					}
					return onewDisplay.ToString();
				}
			}
			// Reached when no choice matches the value, or when the value is null and the field
			// has no cache yet.
			return TextManager.Current["noneWithBrackets"];
		}

		#region Static Methods

		protected string CompactPath(string astringPath)
		{
			return CompactPath(astringPath, 25);
		}

		/// <summary>
		/// Paths of maxLength characters or fewer are kept whole; longer ones are shortened in
		/// place by the Windows shell path-compacting call.
		/// </summary>
		protected string CompactPath(string astringPath, int maxLength)
		{
			StringBuilder sb = new StringBuilder(astringPath);

			if (astringPath.Length > maxLength)
			{
				ShlwapiDll.PathCompactPathExW(sb, astringPath, (uint)maxLength, 0);
			}

            // Embedded ampersand is causing lost data other problems no space.
			sb.Replace("&", "&&");

			return sb.ToString();
		}
		#endregion

		#region Handling Animation

		/// <summary>
		/// Creates at most one window; while one is shown, later calls do nothing and the task text
		/// is not updated.
		/// </summary>
		protected virtual void StartAnimation(string currentTask)
		{
			if (m_processanimationform == null)
			{

				m_processanimationform = new ProcessAnimationForm(null, currentTask);
				m_processanimationform.StartPosition = FormStartPosition.CenterScreen;
				ShowAnimationForm();

				m_processanimationform.Cursor = Cursors.WaitCursor;
				System.Windows.Forms.Application.DoEvents();
				Cursor.Current = Cursors.WaitCursor;
			}
		}

		/// <summary>
		/// Virtual so subclasses can show the window in another way.
		/// </summary>
		protected virtual void ShowAnimationForm()
		{
			FormLibrary.Show(m_processanimationform, this);
		}

		protected void UpdateAnimationTask(string newTask)
		{
			if (m_processanimationform != null)
			{
				m_processanimationform.CurrentTask = newTask;
			}
		}

		/// <summary>
		/// Clearing the field lets the next StartAnimation create a new window.
		/// </summary>
		protected virtual void StopAnimation()
		{
			if (m_processanimationform != null)
			{
				m_processanimationform.Close();
				Cursor.Current = Cursors.Default;
				System.Windows.Forms.Application.DoEvents();

				m_processanimationform = null;
			}
		}
		#endregion

		#region Protected Properties

		protected IProject Project
		{
			get { return m_project; }
		}

		/// <summary>
		/// Casts the project to IDomainProject, so this throws if the project is of another kind.
		/// </summary>
		protected IDomainDataSet DomainDataSet
		{
			get { return ((IDomainProject)m_project).DomainDataSet; }
		}

		protected IApplicationModel ApplicationModel
		{
			get { return m_project.ProjectManager.ApplicationModel; }
		}

		public PageSettings PageSettings
		{
			get { return m_settingsPage; }
			set { m_settingsPage = value; }
		}

		protected bool IsCanceled
		{
			get { return m_boolIsCanceled; }
			set { m_boolIsCanceled = value; }
		}

		/// <summary>
		/// Created on first use and kept for the model's lifetime, so cached display texts are
		/// never refreshed.
		/// </summary>
		private IDictionary ChoiceFields
		{
			get
			{
				if (m_choiceFields == null)
				{
					m_choiceFields = new Hashtable();
				}
				return m_choiceFields;
			}
		}
		#endregion
    }
}
