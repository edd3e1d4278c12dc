/*
 * Implements the cross-element field list manager and list manager contracts with members that do
 * nothing: queries return null or zero, and setters and mutating calls are ignored. It can be
 * supplied where a manager is required but no field list exists, so callers must handle null from
 * the collection and field lookups.
 */
namespace Syrofen.StormSewer.Support
{
   using System;

   using Syrofen.Domain;
   using Syrofen.Support.Support;

   /// <summary>
   /// NullCrossElementFieldListManager
   /// </summary>
   public class NullCrossElementFieldListManager : ICrossElementFieldListManager
   {
      #region ICrossElementFieldListManager Members

      /// <seealso cref="ICrossElementFieldListManager.Reload"/>
      public void Reload(SortContextCollection sortContexts, FilterContextCollection filterContexts)
      {

      }

      /// <seealso cref="ICrossElementFieldListManager.Field"/>
      public Syrofen.Support.Support.IField Field(string name)
      {
         // Any name, including null or empty, yields null, so the result must be checked before
         // use.
         return null;
      }
 
      /// <seealso cref="ICrossElementFieldListManager.ActiveSortContexts"/>
      public Syrofen.Support.Support.SortContextCollection ActiveSortContexts
      {
         get
         {
            return null;
         }
      }
 
      /// <seealso cref="ICrossElementFieldListManager.ActiveFilterContexts"/>
      public Syrofen.Support.Support.FilterContextCollection ActiveFilterContexts
      {
         get
         {
            return null;
         }
      }

      /// <seealso cref="ICrossElementFieldListManager.ActiveElementID"/>
      public int ActiveElementID
      {
         get
         {
            // The setter discards assignments, so this getter still reads zero right after a
            // nonzero value is set.
            return 0;
         }
         set
         {
         }
      }

      /// <seealso cref="ICrossElementFieldListManager.Clear"/>
      public void Clear()
      {
      }

      #endregion

      #region IListManager Members

      /// <seealso cref="IListManager.Insert"/>
      public int Insert(int position)
      {
         // Returns zero without creating anything; the position argument is ignored.
         return 0;
      }

      /// <seealso cref="IListManager.Delete(Int32)"/>
      public void Delete(int id)
      {
      }

      /// <seealso cref="IListManager.Delete(HmIDCollection)"/>
      public void Delete(HmIDCollection ids)
      {
      }

      /// <seealso cref="IListManager.Count"/>
      public int Count
      {
         get
         {
            // Stays zero after Insert, Add or Delete, since none of them changes any state.
            return 0;
         }
      }

      #endregion

      #region IMinimalListManager Members

      /// <seealso cref="IMinimalListManager.SupportedFields"/>
      public FieldCollection SupportedFields()
      {
         return null;
      }

      /// <seealso cref="IMinimalListManager.Add"/>
      public int Add()
      {
         return 0;
      }

      #endregion
   }
}
