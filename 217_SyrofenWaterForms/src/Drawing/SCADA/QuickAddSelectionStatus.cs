/*
 * Holds a flag, shared between a quick-add helper and its caller, that says whether a pick has
 * succeeded.
 */
#region Using Directives


#endregion

namespace Syrofen.Water.Forms.Drawing.SCADA
{
   public class QuickAddSelectionStatus
   {
      #region Constructors

      public QuickAddSelectionStatus()
      { }

      #endregion


      #region Public Methods

      /// <summary>
      /// Overwrites the flag with the argument, so passing false clears any earlier success.
      /// </summary>
      public void OnSelectionMade(bool selectionMade)
      {
         if (selectionMade == true)
         {
            WasSelectionMade = true;
         }
         else
         {
            WasSelectionMade = false;
         }
      }
      #endregion

      #region Properties

      public bool WasSelectionMade
      {
         get;
         private set;
      }
      #endregion

   }
}
