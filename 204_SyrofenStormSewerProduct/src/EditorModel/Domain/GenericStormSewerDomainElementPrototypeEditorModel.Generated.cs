/*
 * Adapts the shared storm sewer property grid editor model so it edits a single prototype element.
 * It narrows both the field collection and the displayed field definitions through library
 * filters. UpdatePrototypeID points the model at one element ID and then rebuilds its position.
 * FilteredFieldDefinitions and the FieldCollection getter add prototype filtering on top of what
 * the base class and the manager report.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.EditorModel.Domain;

namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    public class GenericStormSewerDomainElementPrototypeEditorModel
        : GenericStormSewerDomainElementPropertyGridEditorModel, IPrototypePropertyGridEditorModel
    {
        public GenericStormSewerDomainElementPrototypeEditorModel(int id, string name, int elementTypeID, IModelingElementManager manager, 
            NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undomanager, IDomainProject project, 
            IGraphicalParentFormUIModel parentFormUIModel, ModelingElementEventChannel modelingElementEventChannel, ScenarioEventChannel scenarioEventChannel)
            : base(id, name, elementTypeID, manager, npm, channel, undomanager, project, parentFormUIModel, modelingElementEventChannel,
                scenarioEventChannel)
        {
        }

        public void UpdatePrototypeID(int id)
        {
            // Position is set to -1 before the ID list is replaced, and InitializePosition is
            // called only after the list holds just the new ID.
            Position = -1;

            if (ElementIds == null)
            {
                ElementIds = new HmIDCollection();
            }
            
            // Clearing first keeps the list at exactly one entry, so repeated calls with the same
            // or different IDs never accumulate.
            ElementIds.Clear();
            ElementIds.Add(id);
            
            this.InitializePosition();
        }

        public override IList FilteredFieldDefinitions()
        {
            // The base result is copied into a new ArrayList, so the in-place filtering below
            // changes this copy and not the list the base returned.
            IList returnValue = new ArrayList(base.FilteredFieldDefinitions());

            PrototypePropertyGridLibrary.FilterPrototypeFieldDefinitions(this, returnValue);
            
            return returnValue;
        }

        private FieldCollection m_fields;
        protected override FieldCollection FieldCollection
        {
            get
            {
                if (m_fields == null)
                {
                    // The result is built once and cached in m_fields. While a test unit is
                    // running, the manager's supported fields are used without prototype
                    // filtering.
                    if (!TestUnitPermission.IsTestUnitRunning())
                    {
                        m_fields = FieldLibrary.FilterFieldsForPrototypes(Manager.SupportedFields());
                    }
                    else
                    {
                        m_fields = Manager.SupportedFields();
                    }
                }
                return m_fields;
            }
        }
    }
}
