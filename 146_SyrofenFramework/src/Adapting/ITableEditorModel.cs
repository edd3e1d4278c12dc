using System;
using System.Collections;
using System.ComponentModel;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Represents a model for elements that support tabular browsing and edit.
    /// </summary>
    public interface ITableEditorModel : IEditorModel, IEditableObject
    {
        #region Signature

        //	Properties

        /// <summary>
        /// Gets a boolean value that indicates whether this editor model supports sorting.
        /// </summary>
        /// <value>True if this editor model supports sorting; otherwise false.</value>
        bool SupportsSorting { get; }

        /// <summary>
        /// Gets a boolean value that indicates whether this editor model supports rearranging column order.
        /// </summary>
        /// <value>True if this editor model supports rearranging column order; otherwise false.</value>
        bool SupportsColumnReordering { get; }

        /// <summary>
        /// Gets a boolean value that indicates whether this editor model supports rearranging row order.
        /// </summary>
        /// <value>True if this editor model supports rearranging row order; otherwise false.</value>
        bool SupportsRowReordering { get; }

        /// <summary>
        /// Gets a boolean value that indicates whether this editor model supports resizing of row height.
        /// </summary>
        /// <value>True if this editor model supports resizing of row height; otherwise false.</value>
        bool SupportsRowHeightResizing { get; }

        /// <summary>
        /// Gets a boolean value that indicates whether this editor model supports editing column labels
        /// (header).
        /// </summary>
        /// <value>True if this editor model supports editing column labels (header); otherwise false.</value>
        bool SupportsColumnLabelEditing { get; }

        /// <summary>
        /// Gets a boolean value that indicates whether this editor model supports resizing of column width.
        /// </summary>
        /// <value>True if this editor model supports resizing of column width; otherwise false.</value>
        bool SupportsColumnWidthResizing { get; }

        /// <summary>
        /// Gets a list of the column definitions.
        /// </summary>
        IList ColumnDefinitions { get; }

        /// <summary>
        /// Gets the label for the row indicated by index.
        /// </summary>
        /// <param name="aindex">Index of the desired row.</param>
        /// <returns>The label for the row indicated by index.</returns>
        string GetRowLabelAt(int aindex);

        #endregion
    }
}
