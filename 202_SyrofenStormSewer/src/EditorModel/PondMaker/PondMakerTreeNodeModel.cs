#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Domain;

using Syrofen.Framework.Manager;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Library;

#endregion

namespace Syrofen.StormSewer.EditorModel.PondMaker
{
   /// <summary>
   /// Numbers the nodes of a pond maker tree explicitly from 0 to 8, placing the six step nodes in
   /// order after the welcome, cannot-be-visited and worksheet nodes. The file also declares an
   /// interface through which a node reports its kind. Because the values are explicit and
   /// consecutive, code can compare steps by number. For example, Step2_StorageEstimate (4) is
   /// greater than Step1_DesignScenarios (3), and Step6_Completed (8) is the highest.
   /// </summary>
   public enum PondMakerTreeNodeModelType
   {  
      Welcome             = 0,
      CannotBeVisited     = 1,
      Worksheet           = 2, 
      Step1_DesignScenarios = 3,
      Step2_StorageEstimate = 4,
      Step3_PondDimensions  = 5,
      Step4_OutletDesign    = 6,
      Step5_Routing         = 7,
      Step6_Completed       = 8
   }

   public interface IPondMakerTreeNodeModel
   {
         PondMakerTreeNodeModelType NodeModelType
         {
            get ;           
         }
   }
}
