/*
 * Report variant of the snow pack editor model, limited to one element. The constructor replaces
 * the element id list with aintId alone and sets Position to 0 so that element is current.
 * NewElementResultsReportSection returns null for any ids, so no results section is produced.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.EditorModel.Components.SWMM
{
    public class SnowPackElementReportEditorModel : SnowPackElementEditorModel, IReportEditorModelEx
    {
        public SnowPackElementReportEditorModel(string astringName, int aintElementTypeId, IModelingElementManager amanager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, int aintId, IApplicationModel aapplicationmodel)
            : base(astringName, aintElementTypeId, amanager, npm, channel, undomanager, aapplicationmodel)
        {
            ElementIds.Clear();
            ElementIds.Add(aintId);
            Position = 0;
        }

        public override Syrofen.Framework.Support.ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
        {
            return null;
        }
    }
}
