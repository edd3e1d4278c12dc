#region

using Syrofen.Support.Support;
using System.Linq;

#endregion

namespace Syrofen.Framework.Manager
{
    #region
    /// <summary>
    /// Exposes each element's label as a plain text column named "Label"; every element in the list
    /// must implement IEditLabeled or the cast throws.
    /// </summary>
    public class GraphLabelField : ElementListManagerEditFieldBase
    {

        public GraphLabelField(IElementListManager manager) : base(manager)
        {
        }

        /// <summary>
        /// Gets the data type of this field.
        /// </summary>
        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        /// <summary>
        /// Gets the unique name of this columns within the parent list table.
        /// </summary>
        public override string Name
        {
            get { return "Label"; }
        }

        /// <summary>
        /// Gets the value for an element at the given position in the
        /// element list.
        /// </summary>
        public override object GetValue(int position)
        {
            // Position indexes the manager's current element order, so it must be within the
            // list's bounds.
            return Manager.ElementAt(position).Label;
        }

        /// <summary>
        /// Sets the value for an element at the given position in the
        /// element list.
        /// </summary>
        public override void SetValue(int position, object value)
        {
            Manager.ElementAt(position).Label = value.ToString();
        }

        /// <summary>
        /// An empty string is used when a new row needs a starting label.
        /// </summary>
        public override object DefaultValue
        {
            get { return string.Empty; }
        }
    }
    #endregion
}
