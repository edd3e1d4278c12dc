/*
 * Drive the ProjectWise facade against a server kept as folders on disk. The constructor points
 * the server-root environment variable at a temporary tree and gives the manager a work directory.
 * Most tests open the "Storm" datasource before they create, check out or copy documents. Results
 * are checked through the facade and also by reading the server folder directly. Dispose
 * uninitializes the manager, clears the variable and deletes the tree. The last three tests show
 * the datasource and save-as forms, find their controls by name and click OK.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Syrofen.ProjectWiseFacade;
using Xunit;

namespace Syrofen.ProjectWiseFacade.Tests
{
	/// <summary>
	/// Each test gets a fresh server folder, named by the setting the stand-in reads, with one
	/// datasource "Storm".
	/// </summary>
	public class DocumentServerTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own GUID-named tree for
		/// server and work files.
		/// </summary>
		private readonly string m_root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		private readonly ProjectWiseManager m_manager = new ProjectWiseManager("Tests");

		public DocumentServerTests()
		{
			Directory.CreateDirectory(Path.Combine(m_root, "server", "Storm"));
			Directory.CreateDirectory(Path.Combine(m_root, "work"));
			// This is set before any manager call in a test, so datasource lookups see the
			// temporary server folder.
			Environment.SetEnvironmentVariable(aaApi.ServerRootVariable, Path.Combine(m_root, "server"));
			m_manager.SetTempDirectory(Path.Combine(m_root, "work"));
		}

		public void Dispose()
		{
			// The manager is released before the tree is deleted, and the variable is cleared so
			// it no longer names a removed folder.
			m_manager.Uninitialize();
			Environment.SetEnvironmentVariable(aaApi.ServerRootVariable, null);
			Directory.Delete(m_root, true);
		}

		[Fact]
		public void DocumentSavedToAFolderIsFoundAndOpened()
		{
			Assert.True(m_manager.IsProjectWiseAvailable);
			Assert.True(m_manager.DatasourceNamed("Storm").EnsureIsOpen());

			Document saved = m_manager.NewDocument("Storm");
			saved.Create(Properties("Projects\\Network", LocalFile("model.stsw", "network"), false));

			// Create copied the local file into the datasource folder under Projects\Network, so
			// both the facade and the raw file see it.
			Assert.True(m_manager.Exists("Storm", "Projects\\Network", "model.stsw"));
			Assert.Equal("network", File.ReadAllText(Path.Combine(m_root, "server", "Storm", "Projects", "Network", "model.stsw")));

			// A pw path reads as datasource, then Documents, then folder and file, so this one
			// names server/Storm/Projects/Network/model.stsw. The factory returns a ProjectWise
			// proxy whose local copy sits under the work directory.
			IFileProxy opened = FileProxyFactory.CreateAndDeserialize("pw:\\\\Storm\\Documents\\Projects\\Network\\model.stsw");
			Assert.IsType<ProjectWiseFileProxy>(opened);
			Assert.StartsWith(Path.Combine(m_root, "work"), opened.LocalFileName);
			Assert.Equal("network", File.ReadAllText(opened.LocalFileName));
		}

		[Fact]
		public void CheckedInChangeReachesTheServerAndOtherCopies()
		{
			m_manager.DatasourceNamed("Storm").EnsureIsOpen();
			m_manager.NewDocument("Storm").Create(Properties("Projects", LocalFile("model.stsw", "first"), false));

			Document checkedOut = m_manager.NewDocument("Storm");
			Assert.True(checkedOut.CheckOut("Projects", "model.stsw"));
			Assert.True(checkedOut.IsCheckedOut);
			File.WriteAllText(checkedOut.LocalPath, "second");
			// Check-in writes the edited local copy back and ends the check-out.
			checkedOut.CheckIn();

			Assert.False(checkedOut.IsCheckedOut);
			Assert.Equal("second", File.ReadAllText(Path.Combine(m_root, "server", "Storm", "Projects", "model.stsw")));
			// A new Document refreshed from the server sees "second", so the change reached the
			// server and not only the checked-out copy.
			Document copy = m_manager.NewDocument("Storm");
			Assert.True(copy.InitializeAndRefreshFile("Projects", "model.stsw"));
			Assert.Equal("second", File.ReadAllText(copy.LocalPath));
		}

		[Fact]
		public void ProjectSetComesBackWithItsFiles()
		{
			m_manager.DatasourceNamed("Storm").EnsureIsOpen();
			string master = LocalFile("model.stsw", "master");
			string sibling = LocalFile("model.stsw.sqlite", "data");
			string reference = LocalFile("background.dxf", "drawing");
			m_manager.NewClientProject("Storm").Create("Projects", master, new string[] { sibling }, new string[] { reference }, false);

			ClientProject project = m_manager.NewClientProject("Storm");
			Assert.True(project.CheckOut("Projects", "model.stsw"));

			// The set has three documents: the master and its sibling are owned, and the reference
			// is shared. Because project[1] is the sibling, the master comes first.
			Assert.Equal(3, project.Count);
			Assert.True(project.IsCheckedOutToMe(true));
			Assert.Equal(2, project.OwnedDocuments.Count);
			Assert.Equal("background.dxf", ((Document)project.SharedDocuments[0]).Name);
			Assert.Equal("data", File.ReadAllText(project[1].LocalPath));
			project.CheckIn();
			Assert.False(project.IsCheckedOutToMe(true));
		}

		[Fact]
		public void DatasourceThatDoesNotExistIsRefused()
		{
			Assert.Null(m_manager.DatasourceNamed("Nowhere"));
			// An unknown datasource gives null and false from the lookups, but NewDocument throws
			// for it.
			Assert.False(m_manager.Exists("Nowhere", "Projects", "model.stsw"));
			Assert.Throws<ProjectWiseException>(() => m_manager.NewDocument("Nowhere"));
		}

		[Fact]
		public void FailedServerCallThrowsWithTheServersMessage()
		{
			m_manager.DatasourceNamed("Storm").EnsureIsOpen();
			Document document = m_manager.NewDocument("Storm");

			// No folder named Projects was created, so the copy fails and the exception carries
			// the file name and the server's message.
			ProjectWiseException exception = Assert.Throws<ProjectWiseException>(() => document.CopyOut("Projects", "missing.stsw"));
			Assert.Equal("missing.stsw", exception.ProjectWiseFileName);
			Assert.Contains("There is no folder Projects", exception.FriendlyMessage);
		}

		[Fact]
		public void DatasourceFormListsTheServersDatasources()
		{
			Directory.CreateDirectory(Path.Combine(m_root, "server", "Water"));
			m_manager.DatasourceNamed("Storm");
			using (ChooseDatasourceForm form = new ChooseDatasourceForm("Water"))
			{
				form.Show();
				ComboBox combo = (ComboBox)form.Controls["comboBoxDatasource"];
				// The combo lists every datasource folder, including one added after the
				// constructor ran, and preselects the name given to the form.
				Assert.Equal(new object[] { "Storm", "Water" }, new ArrayList(combo.Items).ToArray());
				Assert.Equal("Water", combo.SelectedItem);
				((Button)form.Controls["buttonOk"]).PerformClick();
				Assert.Equal("Water", form.SelectedDatasource);
			}
		}

		[Fact]
		public void SaveAsFormOffersTheFormatsAndReturnsTheChosenOne()
		{
			// Extensions and descriptions are parallel lists, and each item reads
			// description(*.extension). So "Text" and "txt" give "Text(*.txt)", which the "txt"
			// argument preselects.
			using (SaveAsForm form = new SaveAsForm(new ArrayList { "stsw", "txt" }, new ArrayList { "Model", "Text" }, "txt"))
			{
				form.Show();
				ComboBox combo = (ComboBox)form.Controls["comboBoxFormats"];
				Assert.Equal("Text(*.txt)", combo.SelectedItem);
				Assert.Equal(new System.Drawing.Size(75, 23), form.Controls["buttonOk"].Size);
				combo.SelectedIndex = 0;
				((Button)form.Controls["buttonOk"]).PerformClick();
				Assert.Equal("stsw", form.SelectedExtension);
			}
		}

		[Fact]
		public void SaveAsFormKeepsAnExtensionItDoesNotOffer()
		{
			using (SaveAsForm form = new SaveAsForm(new ArrayList { "stsw", "txt" }, new ArrayList { "Model", "Text" }, "bak"))
			{
				form.Show();
				// "bak" is not offered, so nothing is selected, and OK leaves the extension that
				// was passed in.
				Assert.Equal(-1, ((ComboBox)form.Controls["comboBoxFormats"]).SelectedIndex);
				((Button)form.Controls["buttonOk"]).PerformClick();
				Assert.Equal("bak", form.SelectedExtension);
			}
		}

		private string LocalFile(string name, string contents)
		{
			// The file is written beside the server and work folders, not inside them, so it is a
			// plain local source file.
			string path = Path.Combine(m_root, name);
			File.WriteAllText(path, contents);
			return path;
		}

		private static DocumentCreationProperties Properties(string folder, string localPath, bool checkOut)
		{
			DocumentCreationProperties properties = new DocumentCreationProperties();
			properties.FolderNamePath = folder;
			properties.LocalDocumentPath = localPath;
			properties.CheckOut = checkOut;
			return properties;
		}
	}
}
