// TEMPORARY placeholders so that the whole cycle compiles past the declaration phase; each owner replaces its own and deletes its lines.
public class DTMSettingElementManager { }
public class MeshRoughnessSubAreaManager { }
public class MeshRoughnessSubAreaPointsManager { }
public class BreaklinesManager { }
public class BreaklinePolyline3DElement { }
public class SubnetworkElementManager { }
public class SubnetworkElement { }
public class NodeInfo { }
public class LinkInfo { }
public class ScalableMeshWrapper { }
public class ScalableMeshQuery { }
public class SwmmReportFile { }
public class GenericStormSewerDomainElementPropertyGridEditorModel { }
public class OpenEnergyPricingEditorActionBase { }
public class ScenarioPropertyEditorModel { }
public interface ICanvasProfileStorageFile { }
namespace Syrofen.Domain { public class DomainObject { } }
namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM { class ZZ { } }
namespace Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines { class ZZ { } }
namespace Syrofen.StormSewerProduct.Support.Network { class ZZ { } }
namespace Syrofen.StormSewer.Calculations { class ZZ { } }
namespace Syrofen.Calculations.SWMM5.Domain { class ZZ { } }
namespace Syrofen.Calculations.StormSewer.Domain.Library { class ZZ { } }
namespace Syrofen.StormSewer.Support.Components.Graph { class Resources { } }
namespace Syrofen.Drawing.Control.Reports { class ZZ { } }
// 217's left-out files (the 217 group brings them into 217 and deletes these)
namespace Syrofen.Water.Forms.Application.Scenarios { public class PressureCalculationResultsSummaryUserControlModel { } public class PressureCalculationResultsSummaryGraphViewFormModel { } }
namespace Syrofen.Water.Forms.EditorModel.Scenarios { public class PressureCalculationResultsSummaryListViewEditorModel { } public class CalculationResultsInfoMessagesListViewEditorModel { } public class CalculationResultsStatusMessagesListViewEditorModel { } public class TrialsListViewEditorModel { } public class PressureCalculationResultsSummaryGraphModel { } }
namespace Syrofen.Water.Forms.Application.Components { public class PipeInventoryFormModel { } public class LateralInventoryFormModel { } public class EPSResultsFormModel { } }
namespace Syrofen.Water.Forms.Support.Actions.Reports { public class CustomReportActionBase { } }
namespace Syrofen.Water.Forms.EditorModel.Alternatives { class ZZ { } }
namespace Syrofen.Water.Forms.Forms.Alternatives { class ZZ { } }
namespace Syrofen.Water.Forms.UserControls.Scenarios { class ZZ { } }
