/*
 * Delays pushing a tree selection into the node model when the click that caused it also gave the
 * tree focus. The click handler sets m_justActivated and records when it happened. AfterSelect
 * then starts a short timer instead of updating at once, and the timer's tick performs the update
 * and clears the flag.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Framework.Windows.Forms.Components
{
    public class TreeViewControlEx : TreeViewControl
    {
        /// <summary>
        /// Set when a selection is deferred; each tick measures elapsed time from this value.
        /// </summary>
        protected DateTime m_selectedIndexChangedTimeStamp;

        private Timer m_timer = new Timer();

        private DateTime m_activatedTimeStamp = DateTime.MinValue;

        public TreeViewControlEx()
        {
            // At 50 ms, a deferred update normally runs on the first tick, about 50 ms after the
            // selection.
            m_timer.Interval = 50;
            m_timer.Tick += new EventHandler(HandleTimer_Tick);
        }

        protected override void m_treeView_Click(object sender, EventArgs e)
        {
            // A click while the tree lacks focus counts as the activating click.
            m_justActivated = !TreeView.Focused;
            if (m_justActivated)
            {
                m_activatedTimeStamp = DateTime.Now;
            }

            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "m_treeView_Click: " + m_justActivated.ToString(CultureInfo.InvariantCulture));
        }

        protected override void m_treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Cancels any pending deferred update before this selection is handled.
            m_timer.Stop();

            if (Clearing) return;

            if (TreeModel.Label != null)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "m_treeView_AfterSelect", TreeModel.Label.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "m_treeView_AfterSelect", TreeModel.ToString());
            }

            // A selection 40 ms after an activating click is deferred, while one at 150 ms updates
            // immediately.
            if (m_justActivated && DateTime.Now.Subtract(m_activatedTimeStamp).TotalMilliseconds <= 100)
            {
                m_selectedIndexChangedTimeStamp = DateTime.Now;
                m_timer.Start();
                return;
            }
            
            UpdateSelectedNodeModel();
        }

        private void HandleTimer_Tick(object sender, EventArgs e)
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "HandleTimer_Tick: (" + TreeView.Focused.ToString(CultureInfo.InvariantCulture) + ")");

            TimeSpan timeSpan = DateTime.Now - m_selectedIndexChangedTimeStamp;
            // Stops ticking once 300 ms have passed since the deferral.
            if (timeSpan.TotalMilliseconds > 300)
            {
                m_timer.Stop();
            }
            
            if( m_justActivated )
            {
                UpdateSelectedNodeModel();
                m_timer.Stop();
            }

            // Cleared on every tick, so a later tick on a running timer skips the update.
            m_justActivated = false;
        }
    }
}
