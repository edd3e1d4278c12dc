#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.StormSewer.Forms;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.StormSewer.EditorModel.Components.CatalogConduitClasses
{
   /// <summary>
   /// Names three editor kinds for conduit catalog classes, numbered 0 to 2, with Welcome at 0 as
   /// the default. CatalogConduitClass is 1 here but 0 in CatalogConduitClassNodeType, so
   /// converting between the two enums by number mismatches them.
   /// </summary>
   public enum CatalogConduitClassEditorType
   {
      Welcome,
      CatalogConduitClass,
      ClassSize
   }

}
