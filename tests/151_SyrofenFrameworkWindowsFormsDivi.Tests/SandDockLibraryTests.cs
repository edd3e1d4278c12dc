/*
 * Saves a docking layout to a temporary XML file and loads it back onto a form built like the
 * designer's docked parent forms. Each test builds a DockingForm, saves or reads its manager's
 * layout, changes the docking, then checks what a load does. One test confirms that a layout is
 * restored and that later changes are undone. Another confirms that saving leaves the thread
 * culture as it was. The rest confirm that a file naming a window the form cannot place, a missing
 * file, or text that is not a layout is refused and leaves the docking unchanged.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Divil.Library;
using Syrofen.Framework.Windows.Forms.Divil.Support;
using TD.SandDock;
using Xunit;

namespace Syrofen.Framework.Windows.Forms.Divil.Tests
{
	public class SandDockLibraryTests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so the Guid gives every test its own file
		/// and parallel runs never share one.
		/// </summary>
		readonly string m_path = Path.Combine(Path.GetTempPath(), "DockLayout" + Guid.NewGuid().ToString("N") + ".xml");

		public void Dispose()
		{
			// Dispose runs after each test, and this check keeps cleanup from throwing when the
			// test ended before anything was written.
			if (File.Exists(m_path))
				File.Delete(m_path);
		}

		/// <summary>A form docked the way the designer docks the parent forms.</summary>
		class DockingForm : Form
		{
			public readonly SandDockManager Manager = new SandDockManager();
			public readonly DockContainer Left = new DockContainer();
			public readonly DockContainer Bottom = new DockContainer();
			/// <summary>
			/// The Guids are fixed, so every DockingForm builds windows with the same identities,
			/// and a layout saved from one form can be loaded into another.
			/// </summary>
			public readonly DockableWindow Scenarios = Window("5a1c7c49-0b43-4d7e-9a51-8a1a44e3f0a1", "Scenarios");
			public readonly DockableWindow Alternatives = Window("8e0f1b72-56d1-4b2a-b1e3-3c6f2a9d7b02", "Alternatives");
			public readonly DockableWindow Properties = Window("c3d9e4a5-7f26-4e18-8d4c-1b2e3f4a5c03", "Properties");

			/// <summary>
			/// With withProperties false, Bottom gets an empty split layout, so Properties is
			/// placed in no container at all.
			/// </summary>
			public DockingForm(bool withProperties = true)
			{
				Manager.DockSystemContainer = this;
				Manager.OwnerForm = this;
				Left.Dock = DockStyle.Left;
				Left.ContentSize = 245;
				// Scenarios and Alternatives share one ControlLayoutSystem, so they are tabbed
				// together, and the third argument makes Scenarios the tab shown. The restore test
				// checks exactly this.
				Left.LayoutSystem = new SplitLayoutSystem(new SizeF(250F, 400F), Orientation.Horizontal, new LayoutSystemBase[] {
					new ControlLayoutSystem(new SizeF(250F, 400F), new DockControl[] { Scenarios, Alternatives }, Scenarios) });
				Left.Manager = Manager;
				Bottom.Dock = DockStyle.Bottom;
				Bottom.ContentSize = 190;
				Bottom.LayoutSystem = withProperties
					? new SplitLayoutSystem(new SizeF(250F, 400F), Orientation.Vertical, new LayoutSystemBase[] {
						new ControlLayoutSystem(new SizeF(250F, 400F), new DockControl[] { Properties }, Properties) })
					: new SplitLayoutSystem();
				Bottom.Manager = Manager;
				Controls.Add(Left);
				Controls.Add(Bottom);
			}

			static DockableWindow Window(string guid, string text)
			{
				DockableWindow window = new DockableWindow();
				window.Guid = new Guid(guid);
				window.Text = text;
				return window;
			}
		}

		[Fact]
		public void SavedLayoutIsRestoredFromTheFile()
		{
			using (DockingForm form = new DockingForm())
			{
				// Only this test shows the form, so the bounds, visibility and heights compared
				// after the load come from a form that has been laid out.
				form.Show();
				SandDockLibrary.SaveLayoutToFile(form.Manager, m_path);

				// The user closes a window, widens the left side and moves Properties beside the others.
				form.Alternatives.Close();
				form.Left.ContentSize = 320;
				form.Properties.Close();
				form.Left.LayoutSystem = new SplitLayoutSystem(new SizeF(250F, 400F), Orientation.Horizontal, new LayoutSystemBase[] {
					new ControlLayoutSystem(new SizeF(250F, 400F), new DockControl[] { form.Scenarios, form.Properties }, form.Properties) });
				// Closing Properties leaves the bottom container empty and at zero height, which
				// is the state the load has to undo.
				Assert.Equal(0, form.Bottom.Height);

				// The load reports true when the file was read and applied.
				Assert.True(SandDockLibrary.LoadLayoutFromFile(form.Manager, m_path));

				// Back as saved: Scenarios and Alternatives tabbed on the left with Scenarios shown,
				// Properties alone at the bottom.
				Assert.Equal(DockSituation.Docked, form.Alternatives.DockSituation);
				Assert.Same(form.Left, form.Alternatives.Parent);
				Assert.Equal(form.Scenarios.Bounds, form.Alternatives.Bounds);
				Assert.True(form.Scenarios.Visible);
				Assert.False(form.Alternatives.Visible);
				Assert.Same(form.Bottom, form.Properties.Parent);
				// This is the ContentSize the constructor set, so the widening to 320 has been
				// reverted.
				Assert.Equal(245, form.Left.ContentSize);
				Assert.Equal(194, form.Bottom.Height);
			}
		}

		[Fact]
		public void SavingTheLayoutLeavesTheUsersCulture()
		{
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			try
			{
				// German uses a comma as the decimal separator. The assertion after the save only
				// checks that the thread culture is still de-DE.
				Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
				using (DockingForm form = new DockingForm())
				{
					SandDockLibrary.SaveLayoutToFile(form.Manager, m_path);
				}

				Assert.Equal("de-DE", Thread.CurrentThread.CurrentCulture.Name);
			}
			finally
			{
				// Restoring the culture in finally keeps later tests on this thread from running
				// under de-DE, even when an assertion fails.
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void LayoutNamingAnUnknownWindowIsNotApplied()
		{
			using (DockingForm saving = new DockingForm())
			{
				saving.Properties.Close();
				SandDockLibrary.SaveLayoutToFile(saving.Manager, m_path);
			}

			using (DockingForm form = new DockingForm(false))
			{
				// Scenarios is closed first, so an applied load would show up as Scenarios being
				// reopened. The final IsOpen check proves that nothing was applied.
				form.Scenarios.Close();

				// The verifier and the loader both reject this file for the target manager.
				Assert.False(new SandDockXMLVerifier(m_path, form.Manager).IsValid());
				Assert.False(SandDockLibrary.LoadLayoutFromFile(form.Manager, m_path));
				Assert.False(form.Scenarios.IsOpen);

				// A path that does not exist also makes the load return false rather than throw.
				Assert.False(SandDockLibrary.LoadLayoutFromFile(form.Manager, m_path + ".missing"));
			}
		}

		[Fact]
		public void TextThatIsNoLayoutIsIgnored()
		{
			using (DockingForm form = new DockingForm())
			{
				// The current layout is kept as text so it can be loaded back at the end.
				string layout = form.Manager.GetLayout();
				form.Alternatives.Close();

				// "wide" is not a number, so the whole text is ignored. Alternatives stays closed
				// and Left keeps its 245.
				SandDockLibrary.LoadLayout(form.Manager, "<Layout><Container Dock=\"Left\" ContentSize=\"wide\"/></Layout>");
				Assert.False(form.Alternatives.IsOpen);
				Assert.Equal(245, form.Left.ContentSize);

				SandDockLibrary.LoadLayout(form.Manager, layout);
				Assert.True(form.Alternatives.IsOpen);
			}
		}
	}
}
