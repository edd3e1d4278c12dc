/*
 * Serve a written RSS feed over HTTP on a free loopback port, set the licence and settings paths
 * on Utilities, and write the subscription file in each test. One test shows an RssReader in a
 * form and waits for its filter combos to fill. The other calls the shared RssFeedReader directly
 * and captures the items its event hands back. Dispose stops the server and resets the static
 * Utilities state so later tests do not inherit it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using MapsAndFeedServer;
using Syrofen.LicensingFacade;
using Xunit;

namespace Syrofen.RSS.Tests
{
	/// <summary>
	/// The local stand-in server serves a feed of three items, two in "News" (old code C2) and one
	/// in "Product Releases" (C1), in the regions R1 and R3; the subscription in a settings folder
	/// points at it, and the licence client is asked for the proxy as the program does. A fourth
	/// item is only for versions above 8.0, and the CAD host's stand-in reports no version.
	/// </summary>
	public class NewsPanelTests : IDisposable
	{
		private readonly string m_folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		private readonly LocalServer m_server;

		public NewsPanelTests()
		{
			Directory.CreateDirectory(m_folder);
			string feed = Path.Combine(m_folder, "feed.xml");
			File.WriteAllText(feed,
				"<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>News</title>"
				+ Item("Pipes 1", "C2,R1", "Mon, 06 Jan 2025 10:00:00 GMT")
				+ Item("Storms 2", "C2,R3", "Tue, 07 Jan 2025 10:00:00 GMT")
				+ Item("Release 3", "C1,R1", "Wed, 08 Jan 2025 10:00:00 GMT")
				+ Item("Later 4", "VG8.0", "Thu, 09 Jan 2025 10:00:00 GMT")
				+ "</channel></rss>");
			// The port is picked first so the subscription file can name it.
			m_server = new LocalServer(FreePort(), feed);
			m_server.Start();
			Utilities.License = License.Default(new ProductRelease(1, "10.0"));
			Utilities.SetPaths(m_folder + Path.DirectorySeparatorChar, m_folder + Path.DirectorySeparatorChar);
		}

		public void Dispose()
		{
			m_server.Stop();
			Utilities.License = null;
			Utilities.SetPaths(null, null);
			Directory.Delete(m_folder, true);
		}

		[Fact]
		public void ThePanelReadsTheFeedAndShowsItsItemsByCategoryAndRegion()
		{
			// An empty category and region subscribe to everything.
			Subscribe("", "");
			using (Form form = new Form())
			using (RssReader reader = new RssReader { Dock = DockStyle.Fill })
			{
				form.Controls.Add(reader);
				form.Show();
				reader.Initialize();

				ToolStripSplitButton filter = (ToolStripSplitButton)Find<ToolStrip>(reader).Items["filterSplitBtn"];
				ToolStripComboBox categories = (ToolStripComboBox)filter.DropDownItems["categoryFilterCombo"];
				ToolStripComboBox regions = (ToolStripComboBox)filter.DropDownItems["regionFilterCombo"];
				// Messages are pumped until the category combo holds two entries or 20 seconds
				// pass, so the checks run after the feed has been read.
				DateTime end = DateTime.Now.AddSeconds(20);
				while (categories.Items.Count < 2 && DateTime.Now < end)
				{
					Application.DoEvents();
				}

				// The counts follow the feed: two items in C2 and one in C1, and two in R1 and one
				// in R3.
				Assert.Equal(new[] { "News and Events  (2)", "Releases and Updates  (1)" }, categories.Items.Cast<string>());
				Assert.Equal(new[] { "Europe  (1)", "North America  (2)" }, regions.Items.Cast<string>());
				Assert.Equal("Displaying  (3/3)", filter.DropDownItems["displaying"].Text);
				form.Close();
			}
		}

		[Fact]
		public void TheReaderKeepsOnlyTheItemsOfTheSubscribedCategoryAndRegion()
		{
			// Only "Storms 2" is a News item in R3, so it alone is kept.
			Subscribe("NE", "R3");
			List<RSSItem> read = null;
			IRssFeedReader feeds = RssFeedReader.Instance;
			EventHandler<RSSEventArgs> handler = (sender, e) => read = e.ItemList;
			feeds.OnRSSFeedProcessEventHandler += handler;
			try
			{
				// The event fires during this call, so read is set once the call returns. The
				// handler is removed in finally so the shared reader does not keep it.
				feeds.ProcessRSSFeeds();
			}
			finally
			{
				feeds.OnRSSFeedProcessEventHandler -= handler;
			}

			Assert.Equal(new[] { "Storms 2" }, read.Select(item => item.title));
		}

		private void Subscribe(string category, string region)
		{
			File.WriteAllText(Path.Combine(m_folder, Utilities.SUBSCRIBED_FEEDS_FILE_NAME),
				"<opml version=\"1.0\"><body><outline text=\"News\" type=\"rss\" xmlUrl=\"http://127.0.0.1:" + m_server.Port
				+ "/feed.xml\" category=\"" + category + "\" region=\"" + region + "\" /></body></opml>");
		}

		private static string Item(string title, string category, string date)
		{
			return "<item><title>" + title + "</title><link>http://news.test/items/" + title.Replace(' ', '-')
				+ "</link><description>About " + title + "</description><category>" + category
				+ "</category><pubDate>" + date + "</pubDate></item>";
		}

		private static T Find<T>(Control parent) where T : Control
		{
			// The search is depth-first: each child is tested before its own children, and the
			// first match wins.
			foreach (Control child in parent.Controls)
			{
				T found = child as T ?? Find<T>(child);
				if (found != null)
					return found;
			}
			return null;
		}

		private static int FreePort()
		{
			// Port 0 lets the system choose a free port, and the listener is stopped so the server
			// can bind that port.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}
	}
}
