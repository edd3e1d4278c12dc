using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Bentley.Collaboration.Core;
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.UI.Managers;
using Xunit;

namespace Bentley.Collaboration.UI.Tests
{
    // The panel's contact sync (ExpertAdvisorControl.SyncServerContacts) first asks the
    // collaboration server for its items through DiscoManager, on the panel's client, and only
    // syncs with the "Collaboration" item it finds. The XMPP SDK is a stand-in in which nobody is
    // ever signed in: its answer is the client's own not-authorized error, so no item comes back.
    public class CollaborationSyncTests
    {
        private class Recorder : TraceListener
        {
            private readonly List<string> m_lines = new List<string>();
            public override void Write(string message) { lock (m_lines) m_lines.Add(message); }
            public override void WriteLine(string message) { lock (m_lines) m_lines.Add(message); }
            public string All { get { lock (m_lines) return string.Join("\n", m_lines); } }
        }

        [Fact]
        public async Task DiscoveryOfTheCollaborationServerFindsNoItemsWhenNobodyIsSignedIn()
        {
            var recorder = new Recorder();
            Trace.Listeners.Add(recorder);
            try
            {
                ExpertAdvisorInformation.CurrentClient = new ClientManager("engineer", "token", "collaboration.example", "panel", false);
                DiscoManager.DeInitialize();

                var items = await DiscoManager.DiscoverItems(new JidItem { Server = "collaboration.example" });

                Assert.Null(items);
                // The refusal is an answer, not a failure: the manager logs no error.
                Assert.DoesNotContain("ERROR", recorder.All);
            }
            finally
            {
                Trace.Listeners.Remove(recorder);
                DiscoManager.DeInitialize();
            }
        }
    }
}
