using System.Windows.Forms;
using Syrofen.Drawing.Control.Components;
using Syrofen.Framework.Windows.Forms.Components;
using Xunit;

namespace Syrofen.Drawing.Control.Tests
{
    public class DockingPanelTests
    {
        /// <summary>
        /// The window's docking proxies make their panels on first use (named views, queries,
        /// background layers): each panel is laid out from its resources, the tree filling the
        /// space under the toolbar.
        /// </summary>
        [Fact]
        public void DockingProxiesMakeTheirPanels()
        {
            SyrofenDockingUserControlProxy[] proxies = { new NamedViewControlProxy(), new QueryControlProxy("Queries"), new BackgroundLayerUserControlProxy("BackgroundLayers") };
            foreach (SyrofenDockingUserControlProxy proxy in proxies)
            {
                proxy.DoLazyInitialization();
                UserControl panel = proxy.WrappedControl;
                Assert.Equal(DockStyle.Fill, panel.Controls[0].Dock);
                Assert.IsAssignableFrom<ToolStrip>(panel.Controls[panel.Controls.Count - 1]);
            }
        }
    }
}
