/*
 * Adds a report entry point to the evaporation rainfall-runoff alternative editor model for a
 * single element. The constructor stores the given id in an id collection that
 * InitializeElementIds creates empty. NewReportGenerator builds a report for the active scenario
 * from the fields that the base class's ReportFieldDefinitions chooses for the current evaporation
 * type.
 */
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Alternatives
{
    public class EvaporationRainfallRunoffReportEditorModel : EvaporationRainfallRunoffSystemAlternativeEditorModel, Syrofen.Framework.Adapting.IReportEditorModelEx
    {
        #region Constructors

        public EvaporationRainfallRunoffReportEditorModel(int id, Syrofen.Domain.IModelingElementManager amanagerModeling, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, Syrofen.Domain.IAlternative aalternative, Framework.Application.IApplicationModel aapplicationmodel, int aintPosition)
            : base("EvaporationRainfallRunoffReportEditorModel", amanagerModeling, anpm, achannel, aundomanager, aalternative, aapplicationmodel, aintPosition)
        {
            // ElementIds starts empty from InitializeElementIds, so after this call it holds just
            // this one id.
            this.ElementIds.Add(id);
            InitializePosition();
        }

        #endregion //Constructors

        #region Methods

        public override Syrofen.Framework.Support.IReportGenerator NewReportGenerator(int elementId)
        {
            // The title is the ReportTitle text filled with the localized editor name and the
            // alternative's label. The scenario is read when the report is created, so it is the
            // scenario active at that moment.
            return XtraReportGenerator.NewReportGenerator(Name, TextManager.Current["ReportTitle", TextManager.Current[Name], ElementLabel], this.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID, elementId, this.ReportFieldDefinitions(), true);
        }

        protected override void InitializeElementIds()
        {
            // The collection starts empty on purpose, and the constructor then adds the single id.
            this.ElementIds = new HmIDCollection();
        }

        #endregion //Methods
    }
}
