/*
 * Carries event data about merging a sub data set type into a parent. The two IDs, the name and
 * CanBeHidden are fixed at construction. Hide is the only writable value, so a handler's change is
 * seen by anyone holding the same instance.
 */
using System;

namespace Syrofen.Domain.DataObjects
{
   public class SubDomainDataSetTypeMergeEventArgs : EventArgs
   {
      #region Fields

      private string subDomainDataSetTypeName;

      private int parentDomainDataSetTypeID;
      private int subDomainDataSetTypeID;

      private bool canBeHidden;
      private bool hide;

      #endregion


      #region Constructors

      public SubDomainDataSetTypeMergeEventArgs(int parentDomainDataSetTypeID, int subDomainDataSetTypeID, string subDomainDataSetTypeName, bool canBeHidden)
      {
         this.parentDomainDataSetTypeID = parentDomainDataSetTypeID;
         this.subDomainDataSetTypeID = subDomainDataSetTypeID;
         this.subDomainDataSetTypeName = subDomainDataSetTypeName;

         // Hide starts equal to CanBeHidden: passing canBeHidden true makes Hide true until a
         // handler sets it false.
         this.canBeHidden = hide = canBeHidden;
      }

      #endregion


      #region Properties

      public int ParentDomainDataSetTypeID
      {
         get { return parentDomainDataSetTypeID; }
      }

      public int SubDomainDataSetTypeID
      {
         get { return subDomainDataSetTypeID; }
      }

      public string SubDomainDataSetTypeName
      {
         get { return subDomainDataSetTypeName; }
      }

      public bool CanBeHidden
      {
         get { return canBeHidden; }
      }

      public bool Hide
      {
         get { return hide; }
         // Any value is stored as given, with no check against CanBeHidden.
         set { hide = value; }
      }

      #endregion

   }
}
