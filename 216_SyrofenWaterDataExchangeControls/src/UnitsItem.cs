/*
 * Holds one units line pairing a formatter name with a unit name; equality, hashing and the text
 * form all use both fields.
 */
using System;
using Syrofen.Support.Library;


namespace Syrofen.Water.DataExchange.Controls
{
    public class UnitsItem : LogicalcontrolsItemBase
    {
        #region Public Fields
        public string FormatterName;
        public string UnitName; 
        #endregion

        #region Overrides

        public override Int32 GetHashCode()
        {
            // Uses both fields, so items that are equal by Equals also hash alike.
            return ("UnitsItem" + FormatterName + UnitName).GetHashCode();
        }

        public override Boolean Equals(Object obj)
        {
            if (!(obj is UnitsItem))
                return false;
            UnitsItem lcItem = (UnitsItem)obj;
            return this.FormatterName == lcItem.FormatterName && this.UnitName == lcItem.UnitName;
        }

        public override string ToString()
        {
            return FormatterName + " " + UnitName;
        }
        #endregion

    }
}
