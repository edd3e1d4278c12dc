/*
 * Wraps a scenario chooser tree over one data set for a form. The tree model is built once, in the
 * constructor, and is kept for the life of this model.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;

namespace Syrofen.Reporting.Presentation.Forms.Application
{
    /// <summary>
    /// The data set's scenarios as a tree, under their parents.
    /// </summary>
    public class ScenarioTreeViewUserControlModel
    {
        public ScenarioTreeViewUserControlModel(IDomainDataSet domainDataSet)
        {
            ScenarioTreeModel = new ScenarioChooserTreeEditorModel(domainDataSet, false, new TreeExpandedStateManager(0), new TreeExpandedStateManager(0));
        }

        public ScenarioChooserTreeEditorModel ScenarioTreeModel { get; private set; }
    }
}
