// TEMPORARY placeholders so that the whole cycle compiles past the declaration phase; each owner replaces its own and deletes its lines.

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
namespace Syrofen.Water.Forms.Forms.Alternatives { class ZZ { } }
