using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewerProduct.Application.Components.Breaklines;
using Syrofen.StormSewerProduct.UserControls.Components.Breaklines;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The 2-D breaklines docking panel as its proxy makes it (DoLazyInitialization, BreaklinesControlProxy.NewWrappedControl)
    // and loads it with the breaklines panel model: with no project open the panel lists no breaklines
    // and offers its toolbar (new, import, help) to the user.
    public class BreaklinesPanelTests
    {
        [Fact]
        public void TheProxyCreatesTheBreaklinesPanelAndLoadsItsModel()
        {
            Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel> { DefaultValue = DefaultValue.Mock };
            Mock<IProjectManager> projects = new Mock<IProjectManager> { DefaultValue = DefaultValue.Mock };
            projects.Setup(p => p.CurrentProject).Returns((IProject)null);
            application.Setup(a => a.ProjectManager).Returns(projects.Object);
            application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());

            using (Form window = new Form())
            using (BreaklineUserControlModel model = new BreaklineUserControlModel(application.Object))
            {
                BreaklinesControlProxy proxy = new BreaklinesControlProxy("BreaklinesControlProxy");
                proxy.Dock = DockStyle.Fill;
                window.Controls.Add(proxy);
                // As the parent form does when the panel is first shown: the proxy makes its panel.
                proxy.DoLazyInitialization();
                proxy.LoadUserControl(model);
                window.Show();
                System.Windows.Forms.Application.DoEvents();

                BreaklinesDockingUserControl panel = Assert.IsType<BreaklinesDockingUserControl>(proxy.WrappedControl);
                Assert.Same(panel, proxy.WrappedControl);
                ListView list = Descendants(panel).OfType<ListView>().Single();
                Assert.Empty(list.Items);
                ToolStrip toolbar = Descendants(panel).OfType<ToolStrip>().Single(t => t.Name == "toolStripBreaklines");
                Assert.Contains(toolbar.Items.Cast<ToolStripItem>(), i => i.Name == "toolStripButtonNew");
                window.Close();
            }
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                    yield return grandChild;
            }
        }
    }
}
