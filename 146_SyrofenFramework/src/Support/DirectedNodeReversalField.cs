/*
 * Fixed field definition of Boolean type with no per-element data. GetValue returns the same
 * localized text for any id, and both GetValues overloads return a new empty Hashtable. Label,
 * Notes and Category are looked up in TextManager.Current on each read, and their setters ignore
 * the value.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
   public class DirectedNodeReversalField : IField, Syrofen.Framework.Manager.IAttributeDefinition
   {
       #region IField implementation

       public object GetValue(int id)
       {
           return TextManager.Current["DirectedNodeReversalFieldValue", new string[0]];
       }

       public IDictionary GetValues()
       {
           return new Hashtable();
       }

       public IDictionary GetValues(HmIDCollection ids)
       {
           return new Hashtable();
       }

       public int Id
       {
           get { return 888; }
       }

       public string Notes
       {
           get
           {
               return TextManager.Current["DirectedNodeReversalFieldNotes", new string[0]];
           }
           set { }
       }

       public string Name
       {
           get { return "DirectedNodeReversalField"; }
       }

       public FieldDataType FieldDataType
       {
           get { return FieldDataType.Boolean; }
       }
       #endregion

       #region IAttributeDefinition implementation

       public string Label
       {
           get
           {
               // The field's Name is used as the text key for the label.
               return TextManager.Current[Name, new string[0]];
           }
           set { }
       }

       public string Category
       {
           get
           {
               return TextManager.Current["StandardFieldsCategory", new string[0]];
           }
           set { }
       }

       #endregion

       #region IUnitConvertable implmentation

       public Syrofen.Support.Units.Unit StorageUnit
       {
           // Values carry no unit, so no conversion applies.
           get { return Syrofen.Support.Units.Unit.None; }
       }

       #endregion

       #region ITypeCategorized implementation

       public string TypeCategory
       {
           get
           {
               // Returns the same localized text as Category.
               return Category;
           }
       }
       #endregion

       #region ITypedField implementation

        public object DefaultValue
        {
            get { return 0; }
        }
        public IChoiceValidater Validater
        {
            // No choice validation is offered for this field.
            get { return null; }
        }

        public Type Type
        {
            get
            {
                return (typeof (Delegate));
            }
        }
       #endregion
   }
}
