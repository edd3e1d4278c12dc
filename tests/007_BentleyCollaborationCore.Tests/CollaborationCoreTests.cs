/*
 * Runs each collaboration provider against a fresh ClientManager and checks how it reports a
 * missing answer. Sync reports through its error event, search raises nothing, and discovery gives
 * null. A file send comes back Pending while its failure event carries the same session id. A
 * whiteboard send without a stream goes to Trace and does not throw. The ICE candidate test calls
 * the non-public ToMatrix conversion by reflection.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Bentley.Collaboration.Core;
using Bentley.Collaboration.Core.EventModels;
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.Core.Providers;
using Xunit;

namespace Bentley.Collaboration.Core.Tests
{
    // The XMPP SDK is a stand-in in which nobody is ever signed in and no server answers: a
    // request with a reply handler comes back as the client's own not-authorized error.
    public class CollaborationCoreTests
    {
        /// <summary>
        /// Gathers all Trace output while it is added to Trace.Listeners; the lock keeps writes
        /// from other threads from changing the list while All joins it.
        /// </summary>
        private class Recorder : TraceListener
        {
            private readonly List<string> m_lines = new List<string>();
            public override void Write(string message) { lock (m_lines) m_lines.Add(message); }
            public override void WriteLine(string message) { lock (m_lines) m_lines.Add(message); }
            public string All { get { lock (m_lines) return string.Join("\n", m_lines); } }
        }

        private static ClientManager NewClient()
        {
            return new ClientManager("user", "secret", "collaboration.example", "test", false);
        }

        private static JidItem Jid(string user, string server)
        {
            return new JidItem { User = user, Server = server };
        }

        [Fact]
        public void SyncReportsThatNobodyIsSignedIn()
        {
            // With a null User the address is the server itself.
            var provider = new CollaborationProvider(NewClient(), Jid(null, "collaboration.example"));
            ErrorItem error = null;
            string result = null;
            provider.OnCollaborationErrorEvent += (s, e) => error = e;
            provider.OnCollaborationResultEvent += (s, e) => result = e;

            // Sync returns true because it sent a request, but the only answer is the
            // NotAuthorized/Auth error event, with no result event.
            Assert.True(provider.Sync("project-guid", "user-guid", "token"));

            Assert.Null(result);
            Assert.NotNull(error);
            Assert.Equal(ErrorItemCondition.NotAuthorized, error.Condition);
            Assert.Equal(ErrorItemType.Auth, error.Type);
        }

        [Fact]
        public void SyncWithoutTokenSendsNothing()
        {
            var provider = new CollaborationProvider(NewClient(), Jid(null, "collaboration.example"));
            bool answered = false;
            provider.OnCollaborationErrorEvent += (s, e) => answered = true;
            provider.OnCollaborationResultEvent += (s, e) => answered = true;

            // An empty token makes Sync return false at once and raise neither event.
            Assert.False(provider.Sync("project-guid", "user-guid", ""));
            Assert.False(answered);
        }

        [Fact]
        public async System.Threading.Tasks.Task DirectorySearchAndDiscoveryGetNoAnswer()
        {
            var client = NewClient();
            var search = new SearchProvider(client, "search.collaboration.example");
            bool found = false;
            search.OnSearchResultsEvent += (s, e) => found = true;
            search.Search("smith");
            // A search that gets no answer raises no result event, and the client reports no
            // error.
            Assert.False(found);

            using (var disco = new DiscoProvider(client))
            {
                // With no answer, both discovery calls complete with null instead of throwing.
                Assert.Null(await disco.DiscoverInformation(Jid(null, "collaboration.example")));
                Assert.Null(await disco.DiscoverItems(Jid(null, "collaboration.example")));
            }
        }

        [Fact]
        public void FileSendIsReportedAsFailedWithItsSession()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(path, "drawing");
            try
            {
                var provider = new FileTransferProvider(NewClient());
                FileTransferItemExceptionEventArgs failure = null;
                provider.OnErrorEvent += (s, e) => failure = e;

                var sent = provider.Send(Jid("colleague", "collaboration.example"), new FileInfo(path));

                // Send returns at once with the transfer still Pending; its size is 7, the bytes
                // of "drawing".
                Assert.Equal(FileTransferStatus.Pending, sent.Status);
                Assert.Equal(Path.GetFileName(path), sent.FileName);
                Assert.Equal(7L, sent.FileSize);
                Assert.Equal("colleague@collaboration.example", sent.Jid.Bare);
                Assert.False(string.IsNullOrEmpty(sent.Sid));
                Assert.NotNull(failure);
                // The failure carries the same session id as the returned item, which is how a
                // listener matches it to its transfer.
                Assert.Equal(sent.Sid, failure.Sid);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void WhiteboardSendWithoutStreamIsLoggedNotThrown()
        {
            var recorder = new Recorder();
            Trace.Listeners.Add(recorder);
            try
            {
                using (var provider = new WhiteboardProvider(NewClient()))
                {
                    // There is no open stream, so Send records "execute Send () in
                    // WhiteboardProvider" through Trace instead of throwing.
                    provider.Send("stroke", Jid("colleague", "collaboration.example"), WhiteboardItemType.CreateStroke);
                }
            }
            finally
            {
                // Trace.Listeners is process-wide, so the recorder is removed even when the send
                // fails.
                Trace.Listeners.Remove(recorder);
            }
            Assert.Contains("execute Send () in WhiteboardProvider", recorder.All);
        }

        [Fact]
        public void IceCandidateSendsTheAddressAndPortSetOnIt()
        {
            var item = new Bentley.Collaboration.Core.Models.JingleModels.CandidateIceUdpItem();
            item.IPAddress = System.Net.IPAddress.Parse("192.168.1.20");
            item.Port = 5000;
            item.Component = 1;

            // ToMatrix is a non-public instance method that turns the item into the XMPP SDK's
            // candidate, so it is reached by reflection.
            var sent = (Matrix.Xmpp.Jingle.Candidates.CandidateIceUdp)item.GetType()
                .GetMethod("ToMatrix", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(item, null);

            Assert.Equal("192.168.1.20", sent.IPAddress.ToString());
            Assert.Equal(5000, sent.Port);
            Assert.Equal(1, sent.Component);
            // The address, port, component and Id set on the item all carry over to the SDK's
            // candidate.
            Assert.Equal(item.Id, sent.Id);
        }
    }
}
