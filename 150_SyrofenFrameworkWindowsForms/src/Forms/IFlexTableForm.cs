namespace Syrofen.Framework.Windows.Forms.Forms
{
    using Syrofen.Support.Support;
    using Syrofen.Framework.Windows.Forms.Support;

    /// <summary>
    /// A FlexTable window that the FlexTable manager can update after it is opened: it passes a
    /// new element selection and the sparkline renderer for the grid.
    /// </summary>
    public interface IFlexTableForm
    {
        /// <summary>Limits or refreshes the table to the given element ids (null for all).</summary>
        void UpdateOnSelection(HmIDCollection selectedIds);

        /// <summary>Renderer for sparkline cells, or null when none is offered.</summary>
        ISparklineRenderer SparklineRenderer { get; set; }
    }
}
