#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.CanvasLibrary.Framework.Windows.Forms;
using Syrofen.Domain.ModelingObjects;

#endregion

namespace Syrofen.StormSewer.EditorModel.Domain
{
   /// <summary>
   /// Lets an editor model carry a single read-write IsGlobalEditing flag. The interface declares
   /// no change event, so anything that must react when the flag changes has to learn of it some
   /// other way.
   /// </summary>
   public interface IGlobalEditableEditorModel
   {
      bool IsGlobalEditing
      {
         get;
         set;
      }
   }
}
