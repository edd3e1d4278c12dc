using System;
using System.Collections.Generic;
using Bentley.Collaboration.Core;
using Bentley.Collaboration.Core.EventModels;
using Xunit;

namespace Bentley.Collaboration.UI.Tests
{
    // The panel's sign-in (ExpertAdvisorControl.Initialize): a new ClientManager for the user,
    // its session events attached, then Connect and SetKeepAliveInterval. The contact sync
    // (SyncServerContacts) starts only from the bind event. The XMPP stand-in has no server and
    // nobody signed in: the client reports the error and never binds, so no sync starts.
    public class PanelSignInTests
    {
        [Fact]
        public void ConnectReportsThatNobodyIsSignedInAndNeverBinds()
        {
            var client = new ClientManager("engineer", "token", "collaboration.example", "panel", false);
            var errors = new List<Exception>();
            bool bound = false;
            client.OnErrorEvent += (sender, e) => errors.Add(e.Exception);
            client.OnBindEvent += (sender, e) => bound = true;

            client.Connect();
            client.SetKeepAliveInterval(30);

            Assert.Single(errors);
            Assert.Contains("Not signed in", errors[0].Message);
            Assert.Contains("collaboration.example", errors[0].Message);
            Assert.False(bound);
        }
    }
}
