using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using MapsAndFeedServer;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.LicensingFacade;
using Syrofen.RSS;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Library;
using Xunit;

namespace Syrofen.Drawing.Control.Tests
{
    /// <summary>
    /// The storm window's news panel (188's reader in 141's RssReaderDockingControl), made by the
    /// window's own lazy initialization as the program does before its first project: the UI model
    /// makes the panel's proxy, the window docks it, and the UI model loads the docking control on
    /// its RssReaderDockingControlModel, which hands the reader the product's settings folders.
    /// The feed's address is the subscription in the user settings folder, pointed at the local
    /// feed server; its feed holds three items in two categories (old codes C2 and C1). The panels
    /// are made without the test-unit permission, under which the UI model makes no news panel.
    /// </summary>
    public class StormWindowNewsPanelTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly LocalServer m_server;
        private string m_subscription;
        private string m_savedSubscription;

        public StormWindowNewsPanelTests()
        {
            Directory.CreateDirectory(m_folder);
            string feed = Path.Combine(m_folder, "feed.xml");
            File.WriteAllText(feed,
                "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>News</title>"
                + Item("Pipes 1", "C2,R1", "Mon, 06 Jan 2025 10:00:00 GMT")
                + Item("Storms 2", "C2,R3", "Tue, 07 Jan 2025 10:00:00 GMT")
                + Item("Release 3", "C1,R1", "Wed, 08 Jan 2025 10:00:00 GMT")
                + "</channel></rss>");
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            m_server = new LocalServer(port, feed);
            m_server.Start();
        }

        public void Dispose()
        {
            m_server.Stop();
            if (m_subscription != null)
            {
                if (m_savedSubscription != null)
                    File.WriteAllText(m_subscription, m_savedSubscription);
                else
                    File.Delete(m_subscription);
            }
            Directory.Delete(m_folder, true);
        }

        [Fact]
        public void TheWindowsNewsPanelShowsTheSubscribedFeedsItems()
        {
            // The program's start (227's Starter.Main) up to the window.
            Version version = typeof(StormSewerProductApplicationModel).Assembly.GetName().Version;
            IApplicationDescription description = ProductizationLibrary.NewStormCADApplicationDescription(
                version, LicensePlatformType.StandaloneWithBentleyAccountSupport, version.ToString());
            IApplicationModel applicationModel = new StormSewerProductApplicationModel(new string[0], description);
            StormSewerProductParentFormModel parentFormModel = new StormSewerProductParentFormModel(applicationModel);
            StormSewerProductParentFormUIModel uiModel = new StormSewerProductParentFormUIModel(parentFormModel, false);
            uiModel.InitializeOnStartUp();
            uiModel.SetIsManagingRecentFiles(false);
            uiModel.SetIsManagingRecentDocuments(true);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);

            // The user's subscription, where the panel reads it: the product's user settings folder.
            m_subscription = Path.Combine(description.LocalUserSettingsDirectory, Utilities.SUBSCRIBED_FEEDS_FILE_NAME);
            if (File.Exists(m_subscription))
                m_savedSubscription = File.ReadAllText(m_subscription);
            File.WriteAllText(m_subscription,
                "<opml version=\"1.0\"><body><outline text=\"News\" type=\"rss\" xmlUrl=\"" + m_server.Address
                + "feed.xml\" category=\"\" region=\"\" /></body></opml>");

            // The user closes the welcome page; the window's first File > New or File > Open then
            // makes its panels (the window's lazy initialization).
            Timer closeWelcome = new Timer { Interval = 200 };
            closeWelcome.Tick += (sender, e) =>
            {
                foreach (Form open in System.Windows.Forms.Application.OpenForms)
                {
                    if (open is WelcomeForm && open.Visible)
                    {
                        closeWelcome.Stop();
                        open.Close();
                        return;
                    }
                }
            };
            closeWelcome.Start();

            using (NewsWindow window = new NewsWindow(uiModel))
            {
                try
                {
                    window.Show();
                    DateTime until = DateTime.Now.AddSeconds(60);
                    while (closeWelcome.Enabled && DateTime.Now < until)
                        System.Windows.Forms.Application.DoEvents();
                }
                finally
                {
                    closeWelcome.Dispose();
                }

                window.MakePanels();
                // The user opens the panel (the ribbon's view command asks the window through the
                // application's docking channel).
                parentFormModel.ShowDockingManagerRequestedEventChannel.NotifyShowDockingManagerRequested(null, DockingManagerType.RssFeeds, 0);

                RssReader reader = Find<RssReader>(uiModel.RssReaderProxy);
                Assert.NotNull(reader);
                Assert.Same(window, reader.FindForm());
                Assert.True(reader.Visible);
                ToolStripSplitButton filter = (ToolStripSplitButton)Find<ToolStrip>(reader).Items["filterSplitBtn"];
                ToolStripComboBox categories = (ToolStripComboBox)filter.DropDownItems["categoryFilterCombo"];
                DateTime end = DateTime.Now.AddSeconds(20);
                while (categories.Items.Count < 2 && DateTime.Now < end)
                    System.Windows.Forms.Application.DoEvents();

                Assert.Equal(new[] { "News and Events  (2)", "Releases and Updates  (1)" }, categories.Items.Cast<string>());
                Assert.Equal("Displaying  (3/3)", filter.DropDownItems["displaying"].Text);
            }
        }

        /// <summary>
        /// The storm window, whose lazy initialization (run by its first File > New or File >
        /// Open) the test starts. Its docking containers are placed in an application UI container
        /// filling the window, as the program's ribbon window (143's GraphicalDrawingRibbonParentForm,
        /// which Mono cannot show: WPF) places them below its ribbon; the plain window places them
        /// nowhere.
        /// </summary>
        private class NewsWindow : GraphicalDrawingParentForm
        {
            private UserControl m_applicationUI;

            public NewsWindow(GraphicalParentFormUIModelBase uiModel)
                : base(uiModel)
            {
                Controls.Add(ApplicationUIContainer);
            }

            protected override UserControl ApplicationUIContainer
            {
                get
                {
                    if (m_applicationUI == null)
                        m_applicationUI = new UserControl { Dock = DockStyle.Fill };
                    return m_applicationUI;
                }
            }

            public void MakePanels()
            {
                DoLazyInitialization(true);
            }
        }

        private static string Item(string title, string category, string date)
        {
            return "<item><title>" + title + "</title><link>http://news.test/items/" + title.Replace(' ', '-')
                + "</link><description>About " + title + "</description><category>" + category
                + "</category><pubDate>" + date + "</pubDate></item>";
        }

        private static T Find<T>(System.Windows.Forms.Control parent) where T : System.Windows.Forms.Control
        {
            foreach (System.Windows.Forms.Control child in parent.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
