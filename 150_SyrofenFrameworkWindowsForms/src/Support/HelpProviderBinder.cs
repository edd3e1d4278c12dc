using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Support
{
	///<summary>Class that handles hooking up support for displaying help from called from the form level
	///instead of the control level</summary>
	public class HelpProviderBinder
	{
		/// <summary>
		/// Constructor for the HelpProviderBinder.
		/// </summary>
		/// <param name="helpfile">name of the CHM help file this instance will bind.</param>
		public HelpProviderBinder(string helpfile)
		{
			m_strFile = helpfile;
			m_helpprovider = new HelpProvider();
		}

		/// <summary>
		/// Binds help to a form.
		/// </summary>
		/// <param name="form">Form to bind help to.</param>
		/// <param name="ctrl">Control on the form</param>
		/// <param name="helpKeyword">keyword within the help file to bind to.</param>
		/// <param name="eventName">name of the control event that will be tied to.</param>
		public void Bind(Form form, object ctrl, string helpKeyword, string eventName)
		{
			m_helpprovider.SetHelpKeyword(form, helpKeyword);
			m_htmlhelp = new HtmlHelp(m_strFile, form, m_helpprovider);
			if (ctrl != null)
			{
				// Help is attached to the control's named event by reflection, and that event must
				// accept an EventHandler delegate. An unknown event name makes GetEvent return
				// null, so this line throws.
				ctrl.GetType().GetEvent(eventName).AddEventHandler(ctrl, new EventHandler(ShowHelp));
			}

			m_frm = form;
			m_ctrl = ctrl;
			m_eventName = eventName;

			m_frm.HelpRequested += new HelpEventHandler(ManageHelpRequested);
		}

		/// <summary>
		/// Unbinds the help from a form.
		/// </summary>
		public void UnBind()
		{
			// Removing a newly created delegate still works because delegate equality compares the
			// target and method. Bind must have been called before, or m_frm is null.
			m_frm.HelpRequested -= new HelpEventHandler(ManageHelpRequested);
			if (m_ctrl != null)
			{
				m_ctrl.GetType().GetEvent(m_eventName).RemoveEventHandler(m_ctrl, new EventHandler(ShowHelp));
			}

			m_htmlhelp = null;
			m_ctrl = null;
		}

		#region Private Members

		private HelpProvider m_helpprovider;
		private HtmlHelp m_htmlhelp;
		private Form m_frm;
		private object m_ctrl;

		private string m_strFile;
		/// <summary>
		/// name of control event that will go into ShowHelp.
		/// </summary>
		private string m_eventName;

		#endregion

		#region Private Methods

		/// <summary>
		/// event handles the event when it is being handled by the form directly.
		/// </summary>
		/// <param name="aoSender">appointed sender for the event.</param>
		/// <param name="hlpevent">help event arguments.</param>
		private void ManageHelpRequested(object aoSender, HelpEventArgs hlpevent)
		{
			// Marks the F1 request as handled, so the default HelpProvider behaviour does not also
			// run.
			m_htmlhelp.ShowHelp(m_frm, HtmlHelp.HelpWindowType.TopicOnly, m_helpprovider, hlpevent);
		}

		/// <summary>
		/// event handler to handle the event when it is fired from a control.
		/// </summary>
		/// <param name="aoSender">appointed sender for the event.</param>
		/// <param name="e">evenargs of the event.</param>
		private void ShowHelp(object aoSender, EventArgs e)
		{
			m_htmlhelp.ShowHelp(m_frm, HtmlHelp.HelpWindowType.TopicOnly, m_helpprovider);
		}

		#endregion
	}
}
