#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;

#endregion

namespace Syrofen.StormSewer.EditorModel.InflowControlCenter
{
   /// <summary>
   /// Exposes a single call, NewReport, that returns a ReportGeneratorCollection. Whether repeated
   /// calls give a fresh instance or a shared one is decided by the implementation.
   /// </summary>
   public interface IControlCenterReportEditorModel
   {
      ReportGeneratorCollection NewReport();
   }
}
