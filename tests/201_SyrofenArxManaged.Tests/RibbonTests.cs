/*
 * Builds small ribbons by hand, sets each one as the static ComponentManager.Ribbon and runs the
 * ribbon commands through CadHost.RunCommand. The tests then check what the commands put on the
 * ribbon and what command text the handlers print to the captured console. Tabs and panels are
 * found by the alias collection kept in their Tag. Each command runs while another tab is active,
 * and the checks follow a switch to the target tab. The constructor sets the product name and
 * redirects the console; Dispose undoes both and clears the ribbon.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Autodesk.Windows;
using Syrofen.Arx.Managed.Loader.Application;
using Xunit;

namespace Syrofen.Arx.Managed.Tests
{
    /// <summary>
    /// The ribbon commands that PRELOAD queues, run as the host runs them on its ribbon, with the
    /// product's COM servers stand-ins (nobody signed in, change logging off).
    /// </summary>
    public class RibbonTests : IDisposable
    {
        /// <summary>
        /// The console writer to put back; for the test's life, the constructor replaces it with
        /// m_commandLine.
        /// </summary>
        private readonly TextWriter m_out = Console.Out;
        private readonly StringWriter m_commandLine = new StringWriter();
        /// <summary>
        /// A field initializer, so the host's registry keys and runtime exist before the
        /// constructor body runs. It uses the same id as the loader test's host that keeps its
        /// profile.
        /// </summary>
        private readonly CadHost m_host = new CadHost("78101-001", "<<Unnamed Profile>>");

        public RibbonTests()
        {
            // A static value shared with the loader classes. The last test here changes it, so
            // every test sets it again.
            ACADLibrary.ProductName = "StormCAD";
            Console.SetOut(m_commandLine);
        }

        public void Dispose()
        {
            Console.SetOut(m_out);
            // Clears the static ribbon, so the next test does not see this test's tabs.
            ComponentManager.Ribbon = null;
            m_host.Dispose();
        }

        /// <summary>
        /// The Tag shape used to look up tabs and panels: a dictionary whose "Alias" entry is a
        /// collection holding the one alias given.
        /// </summary>
        private static Dictionary<string, object> Alias(string alias)
        {
            return new Dictionary<string, object> { { "Alias", new Collection<string> { alias } } };
        }

        [Fact]
        public void TrackChangesAddsTheCheckBoxToTheReviewPanelShowingLoggingOffAndSendsTheProductCommand()
        {
            RibbonControl ribbon = new RibbonControl();
            RibbonTab home = new RibbonTab { Name = "Home" };
            RibbonTab review = new RibbonTab { Name = "Review", Tag = Alias("StormCAD_RIBBON_TABS_REVIEW") };
            // The Review panel starts as a button followed by a break. The check box row is
            // expected between them: at index 1, with the break pushed to index 2.
            RibbonPanel panel = new RibbonPanel { Source = new RibbonPanelSource { Tag = Alias("StormCAD_RIBBON_PANELS_REVIEW_REVIEW") } };
            panel.Source.Items.Add(new RibbonButton { Id = "Markup" });
            panel.Source.Items.Add(new RibbonPanelBreak());
            review.Panels.Add(panel);
            ribbon.Tabs.Add(home);
            ribbon.Tabs.Add(review);
            ComponentManager.Ribbon = ribbon;
            ribbon.ActiveTab = home;

            // Runs while Home is active; the Review panel is checked only after Review becomes the
            // active tab.
            CadHost.RunCommand("STMCInitializeTrackChangesButton");
            ribbon.ActiveTab = review;

            RibbonRowPanel row = Assert.IsType<RibbonRowPanel>(panel.Source.Items[1]);
            // Single throws unless the row holds exactly one item, and IsType checks that the item
            // is the check box.
            RibbonCheckBox checkBox = Assert.IsType<RibbonCheckBox>(Assert.Single(row.Items));
            Assert.Equal("Track Changes", checkBox.Text);
            Assert.False(checkBox.IsChecked);
            Assert.IsType<RibbonPanelBreak>(panel.Source.Items[2]);

            // Running the handler echoes the host command it sends on the captured command line.
            checkBox.CommandHandler.Execute(checkBox);
            Assert.Contains("Command: _stmcTrackChanges", m_commandLine.ToString());

            // A workspace switch rebuilds the ribbon: the check box goes onto the new Review panel.
            RibbonTab newReview = new RibbonTab { Name = "Review", Tag = Alias("StormCAD_RIBBON_TABS_REVIEW") };
            RibbonPanel newPanel = new RibbonPanel { Source = new RibbonPanelSource { Tag = Alias("StormCAD_RIBBON_PANELS_REVIEW_REVIEW") } };
            newPanel.Source.Items.Add(new RibbonPanelBreak());
            newReview.Panels.Add(newPanel);
            // A new RibbonControl with a fresh Review panel plays the rebuilt ribbon. This panel
            // holds only a break, so the row is expected at index 0.
            RibbonControl rebuilt = new RibbonControl();
            rebuilt.Tabs.Add(newReview);
            ComponentManager.Ribbon = rebuilt;
            // Setting WSCURRENT is the workspace switch; activating the new Review tab afterwards
            // is what must bring the check box back.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.SetSystemVariable("WSCURRENT", "3D Modeling");
            rebuilt.ActiveTab = newReview;
            Assert.IsType<RibbonCheckBox>(Assert.Single(Assert.IsType<RibbonRowPanel>(newPanel.Source.Items[0]).Items));
        }

        [Fact]
        public void SignInAsksTheCONNECTClientAndAddsTheSignInPanelToTheProductTab()
        {
            RibbonControl ribbon = new RibbonControl();
            RibbonTab home = new RibbonTab { Name = "Home" };
            RibbonTab product = new RibbonTab { Name = "StormCAD" };
            // Two panels, so the sign-in panel's place between them can be checked: inserted at
            // index 1, with Help moved to index 2.
            product.Panels.Add(new RibbonPanel { UID = "Layout", Source = new RibbonPanelSource() });
            product.Panels.Add(new RibbonPanel { UID = "Help", Source = new RibbonPanelSource() });
            ribbon.Tabs.Add(home);
            ribbon.Tabs.Add(product);
            ComponentManager.Ribbon = ribbon;
            ribbon.ActiveTab = home;

            CadHost.RunCommand("InitializeCONNECTClientRibbonSignIn");
            // Activating the tab asks the product's CONNECT client (nobody is signed in) and draws
            // the panel for that state.
            Exception drawing = Record.Exception(() => ribbon.ActiveTab = product);

            RibbonPanel panel = product.Panels[1];
            Assert.Equal("StormCAD_CONNECTCLIENT_PANEL_UID", panel.UID);
            Assert.Equal("Help", product.Panels[2].UID);
            // With no exception, the panel's source is the sign-in one, since nobody is signed in.
            if (drawing == null)
            {
                Assert.Equal("StormCAD_CONNECTCLIENT_SIGNIN_SOURCE_PANEL_UID", panel.Source.Id);
            }
            else
            {
                // Mono has no WPF: the sign-in button's images (BitmapImage) and orientation do not
                // load, so the panel is added but its sign-in source is not built.
                Assert.NotNull(Type.GetType("Mono.Runtime"));
                Assert.IsType<TypeLoadException>(drawing);
                Assert.Null(panel.Source);
            }

            // The handler is created directly; the button's Id decides which command is sent.
            new CONNECTClientRibbonButton.RibbonCommandHandler().Execute(new RibbonButton { Id = "SYROFEN_CONNECTCLIENT_BUTTON_SIGNIN" });
            Assert.Contains("Command: _stmcCONNECTSignIn", m_commandLine.ToString());
        }

        [Fact]
        public void CONNECTButtonsSendTheCommandsOfTheLoadedProduct()
        {
            // Set after the constructor's value, so the handler must follow the current product
            // name: the command gets the _csdw prefix rather than the _stmc of the other tests.
            ACADLibrary.ProductName = "CivilStorm";
            new CONNECTClientRibbonButton.RibbonCommandHandler().Execute(new RibbonMenuItem { Id = "SYROFEN_CONNECTCLIENT_BUTTON_SIGNOUT" });
            Assert.Contains("Command: _csdwCONNECTSignout", m_commandLine.ToString());
        }
    }
}
