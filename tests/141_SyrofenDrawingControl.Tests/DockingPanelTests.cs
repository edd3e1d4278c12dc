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
        /// background layers, aerial view): each panel is laid out from its resources, its tree or
        /// view filling the panel.
        /// </summary>
        [Fact]
        public void DockingProxiesMakeTheirPanels()
        {
            SyrofenDockingUserControlProxy[] proxies = { new NamedViewControlProxy(), new QueryControlProxy("Queries"), new BackgroundLayerUserControlProxy("BackgroundLayers"), new AerialViewControlProxy() };
            foreach (SyrofenDockingUserControlProxy proxy in proxies)
            {
                proxy.DoLazyInitialization();
                UserControl panel = proxy.WrappedControl;
                Assert.Equal(DockStyle.Fill, panel.Controls[0].Dock);
            }
        }
    }
}
