using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Bentley.Collaboration.RealTime.Models;
using Xunit;

namespace Bentley.Collaboration.RealTime.Tests
{
    // An audio call (RealTimeProvider.InitiateAudioCall): local audio starts, then the signalling
    // makes the audio link, which asks the XirSys TURN service for its ICE servers. The XirSys
    // client is a stand-in in which nobody is signed in, so no offer is sent.
    public class AudioCallTests
    {
        private class Recorder : TraceListener
        {
            private readonly List<string> m_lines = new List<string>();
            public override void Write(string message) { lock (m_lines) m_lines.Add(message); }
            public override void WriteLine(string message) { lock (m_lines) m_lines.Add(message); }
            public string All { get { lock (m_lines) return string.Join("\n", m_lines); } }
        }

        [Fact(Skip = "open: Mono has no PresentationFramework, so RealTimeProvider can't be created: MediaProvider's field " +
            "m_videoCanvas is a WPF Canvas (TypeLoadException); the panel's call (009's ConversationControl) is still out, " +
            "waiting on RealTimeManager; runs where WPF is present")]
        public async Task AnAudioCallReachesTheXirSysServiceWhichSaysNobodyIsSignedIn()
        {
            var recorder = new Recorder();
            Trace.Listeners.Add(recorder);
            SessionInfo offer = null;
            try
            {
                var provider = new RealTimeProvider();
                provider.OnSessionInfoEvent += (s, e) => offer = e;
                await provider.InitiateAudioCall("colleague@collaboration.example");
                provider.Dispose();
            }
            finally
            {
                Trace.Listeners.Remove(recorder);
            }

            Assert.Null(offer);
            Assert.Contains("XirSys: nobody is signed in", recorder.All);
        }
    }
}
