/*
 * Builds a flex table editor model that spans multiple elements. It passes a fixed model name,
 * together with the numeric presentation manager, event channel and project, to the
 * multiple-elements base class.
 */
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.Domain;
using Syrofen.StormSewer.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Library;
using Syrofen.Framework.Application;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer;

namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    public class MultiElementsTableEditorModel : StormSewerMultipleElementsEditorModelBase, ITableEditorModel
    {
        public MultiElementsTableEditorModel(
            NumericPresentationManager npm,
            DomainElementEventChannel achannel,
            IDomainProject project
           )
            : base("MultiElementsFlexTableEditorModel", npm, achannel, project)
        {
            // Column definitions are set up as the last step of construction, after the base
            // constructor has finished.
            InitializeColumnDefinitions();
        }
    }
}
