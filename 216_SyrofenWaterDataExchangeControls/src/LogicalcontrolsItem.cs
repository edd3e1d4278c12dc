/*
 * Defines the item classes for logical controls lines: a base that carries the source line number,
 * and an item that holds every token of a line as parameters, with value equality and a text form.
 */
using System;
using Syrofen.Support.Library;
using System.Text;


namespace Syrofen.Water.DataExchange.Controls
{
    /// <summary>
    /// Common base for section items. ControlsFile sets LineNumber to the physical line each item
    /// came from.
    /// </summary>
    public class LogicalcontrolsItemBase : ILineInfo
    {
        private int m_lineNumber;
        #region ILineInfo Members

        public int LineNumber
        {
            get { return m_lineNumber; }
            set { m_lineNumber = value; }
        } 

        #endregion
    }

    public class LogicalcontrolsItem : LogicalcontrolsItemBase
    {
        #region Public Fields
        /// <summary>
        /// All tokens of the line, in order, because ControlsFile assigns the whole token list to
        /// this one array.
        /// </summary>
        public string[] Parameters; 
        #endregion

        #region Overrides

        /// <summary>
        /// Keyword is upper-cased, so items that differ only in the case of the first parameter
        /// still share a hash.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return ("LogicalcontrolsItem" + Keyword).GetHashCode();
        }

        public override Boolean Equals(Object obj)
        {
            if (!(obj is LogicalcontrolsItem))
                return false;
            LogicalcontrolsItem lcItem = (LogicalcontrolsItem)obj;
            int paramCount = this.Parameters == null ? -1 : this.Parameters.Length;
            int paramCountCompared = lcItem.Parameters == null ? -1 : lcItem.Parameters.Length;
            // Items are equal only when every parameter matches exactly, the first one included. A
            // null array counts as -1, so it differs from an empty one.
            if (this.Keyword != lcItem.Keyword || paramCount != paramCountCompared)
            {
                return false;
            }
            for (int x = 0; x < paramCount; ++x)
            {
                if (this.Parameters[x] != lcItem.Parameters[x])
                    return false;
            }
            return true;
        }



        /// <summary>
        /// Requires at least one parameter. Later parameters containing spaces are quoted: the
        /// parameters RULE, 1 and a b give RULE 1 "a b".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(Parameters[0]);

            for (int x = 1; x < Parameters.Length; ++x)
            {
                sb.Append(" ");
                if (Parameters[x].Contains(" "))
                {
                    sb.Append("\"");
                    sb.Append(Parameters[x]);
                    sb.Append("\"");
                }
                else
                {
                    sb.Append(Parameters[x]);
                }
            }
            return sb.ToString();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the first parameter in upper case, so Parameters must hold at least one element.
        /// </summary>
        public String Keyword
        {
            get
            {
                return Parameters[0].ToUpper();
            }
        }
        #endregion
    }
}
