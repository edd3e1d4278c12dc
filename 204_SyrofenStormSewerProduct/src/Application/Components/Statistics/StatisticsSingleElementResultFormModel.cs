/*
 * Form model for one statistics result view of a single element. It keeps the stats selection,
 * label and element passed in, and reports that label as its own. It lazily asks the product's
 * editor model factory for a StatisticsSingleElementResultEditorModel built from the selection.
 * Only the selection reaches the factory; the element is kept just to be read back through
 * CurrentElement.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.EditorModel.Components.Statistics;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics;
using Syrofen.StormSewerProduct.Application.Components.Statistics;

namespace Syrofen.StormSewerProduct.Application.Components.Statistics
{
    #region Class StatisticsSingleElementResultFormModel
    public class StatisticsSingleElementResultFormModel : SyrofenFormModel
    {
        private StatisticsSingleElementResultEditorModel m_editorModelStatisticsSingleElementResult;

        private StatsSelection m_statsSelection;

        private string m_stringLabel;

        StatisticsSingleElement m_element;

        public StatisticsSingleElementResultFormModel(IApplicationModel aapplicationModel, StatsSelection statsSelect,string label, StatisticsSingleElement aelement)
            : base("StatisticsSingleElementResultFormModel", aapplicationModel)
        {
            m_statsSelection = statsSelect;
            m_stringLabel = label;
            m_element = aelement;
        }

        private StatsSelection StatsSelection
        {
            get
            {
                return m_statsSelection;
            }
        }

        /// <summary>
        /// Return the tree element label.
        /// </summary>
        public override string Label
        {
            // Overrides the base label with the one passed to the constructor, which stays fixed
            // for the life of the form.
            get { return m_stringLabel; }
        }

        public StatisticsSingleElementResultEditorModel StatisticsSingleElementResultEditorModel
        {
            get
            {
                if (m_editorModelStatisticsSingleElementResult == null)
                {
                    // Created once from the stored selection and then cached. The casts require a
                    // StormSewerProductApplicationModel whose factory is a
                    // StormSewerProductEditorModelFactory, or they throw InvalidCastException.
                    m_editorModelStatisticsSingleElementResult = ((StormSewerProductEditorModelFactory)((StormSewerProductApplicationModel)DomainApplicationModel).EditorModelFactory).NewStatisticsSingleElementResultEditorModel(StatsSelection);
                }

                return m_editorModelStatisticsSingleElementResult;

            }
        }



        public StatisticsSingleElement CurrentElement 
        {
            get
            {
                // The element given to the constructor, returned as is. It plays no part in
                // building the result editor model.
                return m_element;
            }        
        }
    }

    #endregion  // Class StatisticsSingleElementResultFormModel
}
