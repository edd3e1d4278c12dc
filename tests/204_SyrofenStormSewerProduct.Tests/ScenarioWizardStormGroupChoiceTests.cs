/*
 * Starts the product in its normal start order with a new storm project and adds two storm event
 * groups with different labels and kinds. It then builds the scenario wizard editor model on that
 * project's data set and checks that the wizard's storm event group choice lists both labels. The
 * project is closed in a finally block. The temp folder is removed by Dispose, which ignores an
 * IOException.
 */
using System;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The scenario wizard's storm event group choice (ScenarioWizardEditorModel's StormEventGroupID list) on a storm
    // project started in Main's order: a group of a kind the wizard goes on to handle (an IDF polynomial one, which
    // ScenarioWizardControlModelBase reads) is offered beside an IDF table one.
    [Collection("Application descriptions")]
    public class ScenarioWizardStormGroupChoiceTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "204-groups-" + Guid.NewGuid().ToString("N"));

        public ScenarioWizardStormGroupChoiceTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        [Fact]
        public void TheGroupChoiceOffersAPolynomialIdfGroup()
        {
            IApplicationModel applicationModel;
            IApplicationDescription description;
            StormProductStartTests.StartInMainsOrder(out applicationModel, out description);
            IProjectManager manager = ((IProjectApplicationModel)applicationModel).ProjectManager;
            manager.CreateProject(Path.Combine(m_folder, "storm." + description.LeadFileExtension));
            IDomainProject project = (IDomainProject)manager.CurrentProject;
            try
            {
                IDomainDataSet dataSet = project.DomainDataSet;
                ISupportElementManager groups = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
                // One group is of the calculated table kind and one of the polynomial log kind;
                // each is labelled with the tuple's first item, so the offered choices can be
                // matched by label.
                foreach (var kind in new[] { Tuple.Create("Table", StormEventGroupTypeEnum.Calculated), Tuple.Create("Polynomial", StormEventGroupTypeEnum.IdfPolynomialLogType) })
                {
                    // Label is looked up as a modeling element field and StormEventGroupType as a
                    // support element field, so the two values on the same new row are set through
                    // different field lookups.
                    int group = groups.Add();
                    ((IEditField)groups.ModelingElementField("Label")).SetValue(group, kind.Item1);
                    ((IEditField)groups.SupportElementField("StormEventGroupType")).SetValue(group, (int)kind.Item2);
                }

                ScenarioWizardEditorModel wizard = new ScenarioWizardEditorModel(applicationModel, project.NumericPresentationManager,
                    new ScenarioWizard(dataSet, project.NumericPresentationManager));
                // Each choice's key is turned into a string and compared with the labels; Contains
                // lets other choices be offered as well.
                string[] offered = ((ChoiceFieldDefinition)wizard.FieldDefinitionNamed("StormEventGroupID")).Choices
                    .Cast<DictionaryEntryEx>().Select(c => c.Key.ToString()).ToArray();

                Assert.Contains("Table", offered);
                Assert.Contains("Polynomial", offered);
            }
            finally
            {
                manager.CloseCurrentProject(ProjectProperties.Default);
            }
        }
    }
}
