/*
 * Gathers the state of one labelled run. The constructor creates the statistics and report
 * managers from the label, creates a message manager, and records the creation time. Messages and
 * statistics are tagged with the current task label from the progress indicator and passed through
 * TextManager templates before they are stored. The progress indicator and its Task must be set
 * before any Add method or IncrementStatistics is called.
 */
using System;
using System.Globalization;
using Syrofen.Support.Support;

namespace Syrofen.Support.User
{
	public class StatusManager : IStatusManager
	{
		string m_description;
	    IProgressIndicator m_progress;
	    StatusMessageManager m_messagemgr;
	    StatisticsManager m_statsmgr;
		ReportManager m_rptmgr;
		DateTime m_dateStamp;

		public StatusManager(string alabel, string adescription, IProgressIndicator aprogress)
		{
			m_statsmgr = new StatisticsManager(alabel);
			m_rptmgr = new ReportManager(alabel);
			m_description = adescription;
			m_progress = aprogress;
			m_messagemgr = new StatusMessageManager();
			// Taken once at construction, so DateStamp marks when the manager was created, not
			// when anything was last added.
			m_dateStamp = System.DateTime.Now;
		}

		#region IStatusManager Members
								
		public string Description
		{
			get
			{
				return m_description;
			}
			set
			{
				m_description = value;
			}
		}
		
		public DateTime DateStamp
		{
			get{return m_dateStamp;}
		}

		public string ElapsedTimeMessage
		{
			get
			{
			    // The progress indicator owns the timing. Days, hours, minutes and seconds are
			    // passed as separate components, so 1 day 2 h 3 min 4 s becomes "1", "2", "3", "4"
			    // for the template.
			    TimeSpan time1 = this.ProgressIndicator.ElapsedTime;
                return TextManager.Current["hsuElapsedTimeMessage", new string[] { time1.Days.ToString(CultureInfo.CurrentCulture), time1.Hours.ToString(CultureInfo.CurrentCulture),
                    time1.Minutes.ToString(CultureInfo.CurrentCulture), time1.Seconds.ToString(CultureInfo.CurrentCulture) }];
            }
		}

	    /// <summary>
	    /// The label given to the constructor, held only by the statistics manager.
	    /// </summary>
	    public string Label
		{
			get{return StatisticsManager.Label;}
		}
	
		public IProgressIndicator ProgressIndicator
		{
			get{return m_progress;}
		}

		public StatisticsManager StatisticsManager
		{
			get{return m_statsmgr;}
		}

		public ReportManager ReportManager
		{
			get{return m_rptmgr;}
		}

	    public StatusMessageManager MessageManager
		{
			get{return m_messagemgr;}
		}

        /// <summary>
        /// The stored text is the template result built from the task label and amessage, not
        /// amessage on its own.
        /// </summary>
        public StatusMessageItem AddMessage(int anid, string amessage)
		{
			return MessageManager.AddMessage(anid,
                TextManager.Current["hsuStatusMessage_AddMessage", new string[] { ProgressIndicator.Task.Label, amessage }]); 
		}

        public StatusMessageItem AddInfoMessage(int anid, string amessage)
		{
			return MessageManager.AddInfoMessage(anid, 
                TextManager.Current["hsuStatusMessage_AddInfoMessage", new string[] { ProgressIndicator.Task.Label, amessage }]); 
		}

		
        public StatusMessageItem AddErrorMessage(int anid, string amessage)
		{
			return MessageManager.AddErrorMessage(anid, 
                TextManager.Current["hsuStatusMessage_AddErrorMessage", new string[] { ProgressIndicator.Task.Label, amessage }]); 
		}

		
        public StatusMessageItem AddWarningMessage(int anid, string amessage)
		{
			return MessageManager.AddWarningMessage(anid, 
                TextManager.Current["hsuStatusMessage_AddWarningMessage", new string[] { ProgressIndicator.Task.Label, amessage }]); 
		}

		
        public void IncrementStatistics(string alabel)
		{
			IncrementStatistics(alabel, 1);
		}

		
        public void IncrementStatistics(string alabel, int incrementAmount)
		{
            // The section is chosen by a label derived from the current task. Increments made
            // while different tasks run go into different sections, while repeated calls during
            // the same task accumulate in one section.
            StatisticsSection section1 = this.StatisticsManager.GetSection(
                TextManager.Current["hsuStatusMessage_IncrementStatistics", new string[] { ProgressIndicator.Task.Label }]);
			section1.IncrementItem(alabel, incrementAmount);
		}
		
		#endregion
	}
}
