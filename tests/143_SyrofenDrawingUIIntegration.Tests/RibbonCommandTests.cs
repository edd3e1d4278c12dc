/*
 * Runs ribbon commands against a played parent form UI model. One test lays out a conduit with the
 * layout tool on a mocked drawing control, shows a real drawing control in a form, runs Zoom
 * Extents and checks the rendered pixels. The other test toggles the application's compute state
 * and watches File > Open's CanExecute and CanExecuteChanged. The constructor gives each test its
 * own temporary folder for the application model and installs a new command library through a
 * static setter. Dispose removes the folder.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Moq;
using Syrofen.Drawing.Control.Tests;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Domain.Tests;
using Syrofen.Drawing.UI.Integration.Support.Commands;
using Syrofen.Drawing.UI.Integration.Support.Commands.Drawing;
using Syrofen.Drawing.UI.Integration.Support.Commands.File;
using Syrofen.Drawing.UI.Integration.Support.Commands.Library;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Drawing.UI.Integration.Tests
{
    /// <summary>
    /// The ribbon's commands as the ribbon command factory makes them (with the parent form's UI
    /// model and the drawing control delegate it is given). The factory's RibbonUICommand wrapper
    /// and the ribbon are WPF, which Mono cannot load, so the commands are run directly, as the
    /// wrapper runs them. The product's parent form UI model (204/057) is played.
    /// </summary>
    public class RibbonCommandTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance through a new GUID, so no two tests share the folder.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "143-ribbon-" + Guid.NewGuid().ToString("N"));

        public RibbonCommandTests()
        {
            Directory.CreateDirectory(m_folder);
            // A new library for each test keeps one test's command state out of the next.
            CommandLibrary.SetCommandLibrary(new CommandLibrary());
        }

        public void Dispose()
        {
            // An IOException from files still in use is swallowed, so clean-up never fails a test.
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        /// <summary>
        /// Parent form UI model with only what the commands here use. It holds the application
        /// model it was given, reports lazy initialization as done, ignores the COM interface and
        /// makes no docking models.
        /// </summary>
        private sealed class PlayedParentFormUIModel : SyrofenParentFormUIModelBase
        {
            private readonly IProjectApplicationModel m_applicationModel;

            public PlayedParentFormUIModel(SyrofenParentFormModel formModel, IProjectApplicationModel applicationModel)
                : base(formModel)
            {
                m_applicationModel = applicationModel;
            }

            public override IProjectApplicationModel ApplicationModel { get { return m_applicationModel; } }
            public override bool DoLazyInitialization() { return true; }
            public override void SetCOMUserInterface(IUserInterface aiui) { }
            protected override SyrofenDockingUserControlModel NewDockingUserControlModel(DockingManagerType atypeDockingManager) { return null; }
        }

        /// <summary>
        /// View > Zoom Extents on the drawing window's control: the laid-out network (off the
        /// origin) is brought into view and drawn across the middle of the control.
        /// </summary>
        [Fact]
        public void ZoomExtentsCommandZoomsTheDrawingControlToTheNetwork()
        {
            using (StormSewerDrawing model = new StormSewerDrawing())
            {
                Mock<IDrawingControl> clicks = new Mock<IDrawingControl>();
                clicks.Setup(c => c.Drawing).Returns(model.Drawing);
                // World and device coordinates are made identical, so the click positions below
                // are world positions. The network therefore lies around (5000, 3000) to (5100,
                // 3000), far from the origin.
                clicks.Setup(c => c.DeviceToWorld(It.IsAny<GeometryPoint>())).Returns((GeometryPoint p) => p);
                clicks.Setup(c => c.WorldToDevice(It.IsAny<GeometryPoint>())).Returns((GeometryPoint p) => p);
                IDrawingInteraction interaction = null;
                // Captures the interaction the layout tool pushes on the first click. The second
                // click is sent to that interaction, so the test depends on the push happening.
                clicks.Setup(c => c.PushInteraction(It.IsAny<IDrawingInteraction>(), false, false)).Callback((IDrawingInteraction pushed, bool restorable, bool cancel) => interaction = pushed);
                NodeTool manholes = new NodeTool("Manhole", StormSewerDrawing.Manhole, model.Domain, Cursors.Cross);
                LinkTool conduits = new LinkTool("Conduit", StormSewerDrawing.Conduit, model.Domain);
                // The hashtable pairs the conduit tool with the manhole tool it works with during
                // layout.
                LayoutTool layout = new LayoutTool("Layout", new ArrayList { conduits }, new Hashtable { { conduits, new ArrayList { manholes } } }, model.Domain);
                layout.Activate();
                layout.HandleMouseDown(clicks.Object, new MouseEventArgs(MouseButtons.Left, 1, 5000, 3000, 0), Keys.None);
                interaction.HandleMouseDown(clicks.Object, new MouseEventArgs(MouseButtons.Left, 1, 5100, 3000, 0), Keys.None);
                // Escape ends the layout after the second click.
                layout.HandleKeyDown(clicks.Object, new KeyEventArgs(Keys.Escape));
                model.Draw();

                // The project reports itself open, and the application mock returns mocks for any
                // member that is not set up, so the command and the control get objects instead of
                // null.
                model.Project.Setup(p => p.IsOpen).Returns(true);
                model.Application.DefaultValue = DefaultValue.Mock;
                DrawingApplicationModel product = new DrawingApplicationModel(m_folder);
                PlayedParentFormUIModel uiModel = new PlayedParentFormUIModel(new SyrofenParentFormModel(product), model.Application.Object);

                using (Form window = new Form())
                {
                    window.ClientSize = new Size(400, 300);
                    GLDrawingControl control = new GLDrawingControl(window);
                    control.LoadUserControl(new DrawingControlModel(product));
                    control.Dock = DockStyle.Fill;
                    window.Controls.Add(control);
                    // The drawing control reads the network through the mocked project, viewed as
                    // an IGraphicalProject.
                    control.GraphicalProject = model.Project.As<IGraphicalProject>().Object;
                    window.Show();
                    // Lets the form process its pending messages, so the control is created and
                    // shown before the command runs.
                    System.Windows.Forms.Application.DoEvents();

                    // The command gets the control through a delegate, the way the ribbon factory
                    // hands it the drawing control.
                    ZoomExtentsCommand command = new ZoomExtentsCommand(uiModel, () => control);
                    Assert.True(command.CanExecute(null));
                    command.Execute(null);
                    control.Refresh();
                    System.Windows.Forms.Application.DoEvents();

                    using (Bitmap shot = new Bitmap(control.Width, control.Height))
                    {
                        control.DrawToBitmap(shot, new Rectangle(0, 0, shot.Width, shot.Height));
                        int drawn = 0;
                        // Scans the middle half of the width on rows within 3 pixels of the centre
                        // line. A column counts once if any of its 7 pixels is darker than
                        // brightness 0.9. For a 400-pixel-wide control, columns 100 to 299 are
                        // scanned and more than 100 must count, so the conduit has to cover more
                        // than half of that band.
                        int row = shot.Height / 2;
                        for (int x = shot.Width / 4; x < shot.Width * 3 / 4; x++)
                            for (int y = row - 3; y <= row + 3; y++)
                                if (shot.GetPixel(x, y).GetBrightness() < 0.9f) { drawn++; break; }
                        Assert.True(drawn > shot.Width / 4, "conduit pixels across the middle: " + drawn);
                    }
                }
            }
        }

        /// <summary>
        /// A command follows the application lock of the parent form's model: a compute locks
        /// File > Open (the command library lets no command run then) and tells the ribbon to
        /// ask again; the end of the compute frees it.
        /// </summary>
        [Fact]
        public void CommandsFollowTheApplicationLock()
        {
            DrawingApplicationModel product = new DrawingApplicationModel(m_folder);
            SyrofenParentFormModel formModel = new SyrofenParentFormModel(product);
            PlayedParentFormUIModel uiModel = new PlayedParentFormUIModel(formModel, product);
            FileOpenCommand open = new FileOpenCommand(uiModel, uiModel);
            // Counts each CanExecuteChanged event the command raises.
            int changes = 0;
            open.CanExecuteChanged += (sender, e) => changes++;

            Assert.True(open.CanExecute(null));
            // The same product object serves as the form model's product and as the application
            // model, so its event channel drives the lock the command follows.
            product.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartCompute);
            Assert.False(open.CanExecute(null));
            product.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndCompute);
            Assert.True(open.CanExecute(null));
            // One change for the start of the compute and one for its end.
            Assert.Equal(2, changes);
        }
    }
}
