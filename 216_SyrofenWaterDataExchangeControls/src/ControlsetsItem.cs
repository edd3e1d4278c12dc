/*
 * Holds one control-set line, a label followed by the names of its controls, with value equality
 * so identical lines compare equal.
 */
using System;
using Syrofen.Support.Library;
using System.Text;


namespace Syrofen.Water.DataExchange.Controls
{
    public class ControlsetsItem : LogicalcontrolsItemBase
    {
        #region Public Fields
        public string Label;
        public string[] Controls; 
        #endregion

        #region Overrides

        public override Int32 GetHashCode()
        {
            // Hashes the label only. Equal items always share a label, so they hash alike.
            return ("ControlsetsItem" + Label).GetHashCode();
        }

        public override Boolean Equals(Object obj)
        {
            if (!(obj is ControlsetsItem))
                return false;

            ControlsetsItem lcItem = (ControlsetsItem)obj;
            // A null array counts as -1, so null and empty Controls are never equal.
            int paramCount = this.Controls == null ? -1 : this.Controls.Length;
            int paramCountCompared = lcItem.Controls == null ? -1 : lcItem.Controls.Length;
            if (this.Label != lcItem.Label || paramCount != paramCountCompared)
            {
                return false;
            }
            for (int x = 0; x < paramCount; ++x)
            {
                if (this.Controls[x] != lcItem.Controls[x])
                    return false;
            }
            return true;
        }



        public override string ToString()
        {
            // Expects Controls to be set. The label and the controls are joined by single spaces.
            StringBuilder sb = new StringBuilder(Label);

            foreach (string param in Controls)
            {
                sb.Append(" ");
                sb.Append(param);
            }
            return sb.ToString();
        } 
        #endregion
    }
}
