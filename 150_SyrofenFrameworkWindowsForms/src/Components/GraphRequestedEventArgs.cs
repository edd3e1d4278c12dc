namespace Syrofen.Framework.Windows.Forms.Components
{
    using System;
    using System.Collections;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Manager;

    /// <summary>
    /// Asks for a graph: of the given elements (element id to element type id), of a kind of
    /// chart, or of a saved graph element.
    /// </summary>
    public class GraphRequestedEventArgs : EventArgs
    {
        private IDictionary m_selectedElementIDsElementTypeIDs;
        private readonly ChartType m_chartType = ChartType.Auto;
        private readonly GraphElement m_graphElement;

        public GraphRequestedEventArgs()
            : this(new Hashtable())
        {
        }

        public GraphRequestedEventArgs(IDictionary selectedElementIDsElementTypeIDs)
        {
            m_selectedElementIDsElementTypeIDs = selectedElementIDsElementTypeIDs ?? new Hashtable();
        }

        public GraphRequestedEventArgs(IDictionary selectedElementIDsElementTypeIDs, ChartType chartType)
            : this(selectedElementIDsElementTypeIDs)
        {
            m_chartType = chartType;
        }

        public GraphRequestedEventArgs(ChartType chartType)
            : this(new Hashtable(), chartType)
        {
        }

        /// <summary>A request for a saved graph; its elements are those of the graph.</summary>
        public GraphRequestedEventArgs(GraphElement graphElement)
            : this(graphElement == null ? null : graphElement.SelectedElementIDsElementTypeIDs)
        {
            m_graphElement = graphElement;
        }

        /// <summary>Element id to element type id of the elements to graph.</summary>
        public IDictionary SelectedElementIDsElementTypeIDs
        {
            get { return m_selectedElementIDsElementTypeIDs; }
            set { m_selectedElementIDsElementTypeIDs = value ?? new Hashtable(); }
        }

        public ChartType ChartType
        {
            get { return m_chartType; }
        }

        /// <summary>Set by a handler that turns the request down (the new graph is not kept).</summary>
        public bool Cancel { get; set; }

        /// <summary>The saved graph asked for, or null.</summary>
        public GraphElement GraphElement
        {
            get { return m_graphElement; }
        }
    }

    public delegate void GraphRequestedEventHandler(object sender, GraphRequestedEventArgs e);
}
