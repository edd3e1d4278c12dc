/*
 * Supplies the field and result-field collections for a flex table over one element type, and
 * caches each one after its first build. Before either collection is first built, the product
 * filter for the current application product is applied to the manager's domain data set. Only
 * after that are the supported fields read. The constructor finishes by initializing the column
 * definitions.
 */
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewer;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Library;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.EditorModel.Domain;
using Syrofen.StormSewer.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    public class GenericStormSewerDomainElementTableEditorModel
        : GenericStormSewerDomainElementEditorModelBase, ITableEditorModel
    {
        public GenericStormSewerDomainElementTableEditorModel(string name, int elementTypeID, IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undomanager, IDomainProject project, IGraphicalParentFormUIModel parentFormUIModel, ModelingElementEventChannel modelingElementEventChannel, ScenarioEventChannel scenarioEventChannel)
            : base(name, elementTypeID, manager, npm, channel, undomanager, project, parentFormUIModel, modelingElementEventChannel, scenarioEventChannel)
        {
            InitializeColumnDefinitions();
        }

        private FieldCollection m_fields;
        protected override FieldCollection FieldCollection
        {
            get
            {
                if (m_fields == null)
                {
                    // The cast requires the application's product value to be an HmiProductBeta;
                    // any other type throws InvalidCastException here.
                    ProductFilterLibrary.ApplyProductFilter(
                        (HmiProductBeta)ApplicationModel.Description.HmiProduct,
                        Manager.DomainDataSet);
                    m_fields = Manager.SupportedFields();
                }

                return m_fields;
            }
        }

        private FieldCollection m_fieldsResults;
        protected override FieldCollection ResultFields
        {
            get
            {
                // Result fields are filtered, built and cached only when a domain element manager
                // exists and nothing is cached yet.
                if ((m_fieldsResults == null) && (DomainElementManager != null))
                {
                    ProductFilterLibrary.ApplyProductFilter(
                        (HmiProductBeta)ApplicationModel.Description.HmiProduct,
                        Manager.DomainDataSet);

                    m_fieldsResults = DomainElementManager.SupportedResultFields();
                }
                else if (DomainElementManager == null)
                {
                    // With no domain element manager, every read creates and returns a new empty
                    // collection.
                    m_fieldsResults = new FieldCollection();
                }
                return m_fieldsResults;
            }
        }
    }
}
