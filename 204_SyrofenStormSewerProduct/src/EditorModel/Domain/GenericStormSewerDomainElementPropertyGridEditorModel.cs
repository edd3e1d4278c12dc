using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    /// <summary>
    /// Property grid over one element of one element type, as StormSewerProductEditorModelFactory
    /// builds it for the property grid and the element report; the prototype grid
    /// (GenericStormSewerDomainElementPrototypeEditorModel) narrows it to the prototype fields.
    /// </summary>
    public class GenericStormSewerDomainElementPropertyGridEditorModel : GenericStormSewerDomainElementEditorModelBase, IPropertyGridEditorModel
    {
        public GenericStormSewerDomainElementPropertyGridEditorModel(int id, string name, int elementTypeID, IModelingElementManager manager,
            NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undomanager, IDomainProject project,
            IGraphicalParentFormUIModel parentFormUIModel, ModelingElementEventChannel modelingElementEventChannel, ScenarioEventChannel scenarioEventChannel)
            : base(name, elementTypeID, manager, npm, channel, undomanager, project, parentFormUIModel, modelingElementEventChannel, scenarioEventChannel)
        {
            UpdateElementID(id);
        }

        /// <summary>
        /// The grid shows exactly one element: the ids are reset to that one and the position set
        /// to it.
        /// </summary>
        public override void UpdateElementID(int id)
        {
            Position = -1;
            if (ElementIds == null)
            {
                ElementIds = new HmIDCollection();
            }
            ElementIds.Clear();
            ElementIds.Add(id);
            InitializePosition();
        }

        protected override void InitializeElementIds()
        {
            // A property grid holds a single element id, set by UpdateElementID.
            ElementIds = new HmIDCollection(1);
        }
    }
}
