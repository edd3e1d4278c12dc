/*
 * Wraps another enumerated field and passes every field and edit member straight through to it.
 * The one exception is the enumerated member list, which drops the positions given at
 * construction. Reads, labels, notes and value writes all go to the wrapped field, so the
 * wrapper's only state of its own is the removal list. The editing members cast the wrapped field
 * to IEditField on each call.
 */
namespace Syrofen.StormSewer.Support
{
   using System;
   using Syrofen.Domain;
   using Syrofen.Support.Support;

   /// <summary>
   /// this class is to allow the roughness field to be a subset of the overland field's enumerated field
   /// </summary>
   public class RoughnessTypeEnumeratedField : IEnumeratedField
   {
      private IEnumeratedField m_fieldEnumerated;
      /// <summary>
      /// Zero-based positions in the wrapped field's member array that are hidden. The caller's
      /// array is kept by reference and is sorted in place on each member request.
      /// </summary>
      private int[] m_intRemovalList;

      /// <summary>
      /// Constructor
      /// </summary>
      public RoughnessTypeEnumeratedField(IEnumeratedField afieldEnumerated, int[] aintRemovalList)
      {
         this.m_fieldEnumerated = afieldEnumerated;
         this.m_intRemovalList = aintRemovalList;
      }

      #region IEnumeratedField Members

      /// <see cref="IEnumeratedField.GetEnumeratedMembers"/>
      public IEnumeratedMember[] GetEnumeratedMembers()
      {
         // Filters again on every call, so changes to the wrapped field's members show up here.
         return ModifiedMembers(EnumeratedField.GetEnumeratedMembers());
      }

      #endregion

      #region IField Members

      /// <see cref="IField.GetValue"/>
      public object GetValue(int id)
      {
         return EnumeratedField.GetValue(id);
      }


      /// <see cref="IField.Id"/>
      public int Id
      {
         get
         {
            return EnumeratedField.Id;
         }
      }


      /// <see cref="IField.Notes"/>
      public string Notes
      {
         get
         {
            return EnumeratedField.Notes;
         }
         set
         {
            EnumeratedField.Notes = value;
         }
      }


      /// <see cref="IField.GetValues"/>
      public System.Collections.IDictionary GetValues(HmIDCollection ids)
      {
         return EnumeratedField.GetValues(ids);
      }

      /// <see cref="IField.GetValues"/>
      public System.Collections.IDictionary GetValues()
      {
         return EnumeratedField.GetValues();
      }


      /// <see cref="IField.Name"/>
      public string Name
      {
         get
         {
            return EnumeratedField.Name;
         }
      }


      /// <see cref="IField.FieldDataType"/>
      public FieldDataType FieldDataType
      {
         get
         {
            return EnumeratedField.FieldDataType;
         }
      }


      /// <see cref="IField.Label"/>
      public string Label
      {
         get
         {
            return EnumeratedField.Label;
         }
         set
         {
            EnumeratedField.Label = value;
         }
      }


      /// <see cref="IField.Category"/>
      public string Category
      {
         get
         {
            return EnumeratedField.Category;
         }
         set
         {
            EnumeratedField.Category = value;
         }
      }

      #endregion

      #region IEditField Members

      /// <see cref="IEditField.SetValues"/>
      public void SetValues(SetValuesOperation operation, object value)
      {
         EditField.SetValues(operation, value);
      }

      /// <see cref="IEditField.SetValue"/>
      public void SetValue(int id, object value)
      {
         EditField.SetValue(id, value);
      }

      /// <see cref="IEditField.DefaultValue"/>
      public object DefaultValue
      {
         get
         {
            return EditField.DefaultValue;
         }
      }

      #endregion

      /// <summary>
      /// Copies each member whose index is not in the removal list, keeping the original order.
      /// Example: five members with removal list {3, 1} sort to {1, 3}, so the result has 5 - 2 = 3
      /// slots and receives members 0, 2 and 4. The slot count assumes every entry is distinct and
      /// a valid index. Otherwise fewer members are copied than slots allocated and trailing
      /// entries stay null, or the count goes negative and the allocation throws.
      /// </summary>
      private IEnumeratedMember[] ModifiedMembers(IEnumeratedMember[] amembers)
      {
         Array.Sort(RemovalList);
         IEnumeratedMember[] tempMembers = new IEnumeratedMember[amembers.Length - RemovalList.Length];
         bool boolExcludeArrayValue = false;
         int index = 0;
         for (int i = 0; i < amembers.Length; i++)
         {
            // Scans the whole removal list for each member, so the cost grows with members times
            // removals.
            for (int j = 0; j < RemovalList.Length; j++)
            {
               if (RemovalList[j] == i)
               {
                  boolExcludeArrayValue = true;
                  break;
               }
            }
            if (!boolExcludeArrayValue)
            {
               tempMembers[index] = amembers[i];
               index++;
            }
            // Reset so that one excluded index does not carry over to the next member.
            boolExcludeArrayValue = false;
         }

         return tempMembers;
      }


      #region Properties

      private int[] RemovalList
      {
         get
         {
            return this.m_intRemovalList;
         }
      }

      private IEditField EditField
      {
         get
         {
            // If the wrapped field does not implement IEditField, this cast throws
            // InvalidCastException, so only the edit members fail while reads still work.
            return (IEditField)EnumeratedField;
         }
      }

      private IEnumeratedField EnumeratedField
      {
         get
         {
            return this.m_fieldEnumerated;
         }
      }

      #endregion
   }
}
