/*
 * Declares a void callback that receives one conduit description shape grid element, so any effect
 * of the callback must come through that element or through other shared state.
 */
#region Comments
#endregion

#region Using Directives

using Syrofen.Framework.Manager;
using Syrofen.StormSewer.Manager.ConduitDescription;
using Syrofen.Framework.Windows.Forms;
using System.Windows.Forms;

#endregion Using Directives

namespace Syrofen.StormSewer.EditorModel.ConduitDescription
{
   public delegate void delegateExtraEditCommandDescriptionPreview(
      ConduitDescriptionOptionsShapeGridElement ashapeGridElement
      );
}
