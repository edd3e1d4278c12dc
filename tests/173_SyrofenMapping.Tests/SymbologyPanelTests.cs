using System.Collections;
using System.Windows.Forms;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Forms.Components;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Mapping.Tests
{
    public class SymbologyPanelTests
    {
        /// <summary>
        /// The program loads the element symbology panel at its start, before any project is open:
        /// there is no symbology manager collection then, and the definitions combo keeps its one
        /// blank choice (no project, nothing to show).
        /// </summary>
        [Fact]
        public void ThePanelLoadedBeforeAnyProjectShowsNoSymbologyDefinition()
        {
            using (MappingModel model = new MappingModel())
            {
                MappingApplication application = new MappingApplication(model, null);
                application.Projects.Returns("get_CurrentProject", null);
                // The mapping application's event channels that the panel and its model subscribe to.
                application.Application.Returns("get_ViewAssociationsEventChannel", new ViewAssociationsEventChannel())
                    .Returns("get_SymbologyDefinitionEventChannel", new SymbologyDefinitionEventChannel());
                MappingSymbologyModel symbologyModel = new MappingSymbologyModel(application.Model, new HmIDCollection(new[] { model.Pipes.DomainElementType().Id }));
                Assert.Null(symbologyModel.ElementSymbologyManagerCollection);

                using (Form window = new Form())
                using (ElementSymbologyUserControl panel = new ElementSymbologyUserControl())
                {
                    window.Controls.Add(panel);
                    panel.LoadUserControl(symbologyModel);
                    window.Show();
                    System.Windows.Forms.Application.DoEvents();

                    ComboBox definitions = (ComboBox)panel.Controls.Find("comboBoxSymbologyDefinitions", true)[0];
                    IList choices = (IList)definitions.DataSource;
                    Assert.Single(choices);
                    Assert.Equal(-1, ((DictionaryEntryEx)choices[0]).Value);
                    Assert.Equal(string.Empty, ((DictionaryEntryEx)choices[0]).Key);
                    window.Close();
                }
            }
        }
    }
}
