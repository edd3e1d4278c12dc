/*
 * Provides the Chicago storm time interval form model, which reuses the IDF storm selector form
 * behaviour and only decides which editor model edits the selected element.
 */
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.EditorModel.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Application.StormEvents
{
    public class ChicagoStormTimeIntervalFormModel : IDFStormSelectorFormModel
    {
        public ChicagoStormTimeIntervalFormModel(IApplicationModel applicationModel, object element)
            :base(ModelNames.ChicagoStormTimeIntervalFormModel.ToString(), applicationModel, element)   
        {                     
        }

        /// <summary>
        /// Builds a time interval editor for the given element, which formats its numbers through
        /// the form's current numeric presentation manager.
        /// </summary>
        protected override SingleElementEditorModelBase NewChicagoStormEditorModel(object element)
        {
            return new ChicagoStormTimeIntervalEditorModel(CurrentNumericPresentationManager, element);
        }
    }
}
