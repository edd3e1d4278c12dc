/*
 * Describes one link for the engine input. It has two integer fields, at positions 0 and 1, for
 * the start and stop node. The labels and indexes of its end nodes are held in separate members
 * outside the field array.
 */
namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology
{
    public class SwmmLinkElement : SwmmTopologyElement
    {
        private int _StartIndex;
        private int _StopIndex;
        private string _StartNodeLabel;
        private string _StopNodeLabel;

        /// <summary>
        /// Field positions to use with SetValue and GetValue; the FieldCount of 2 must cover both.
        /// </summary>
        public const int START_NODE_INDEX = 0;
        public const int STOP_NODE_INDEX = 1;

        /// <summary>
        /// The string is stored as ElementLabel, and ElementID stays NON_ELEMENT until SetElementID
        /// is called.
        /// </summary>
        public SwmmLinkElement(string elementID)
            : base(elementID)
        {
        }

        public void SetConnectivityLabels(string startLabel, string stopLabel)
        {
            _StartNodeLabel = startLabel;
            _StopNodeLabel = stopLabel;
        }

        /// <summary>
        /// Kept apart from the field values; nothing here ties StartIndex to the value in field
        /// START_NODE_INDEX.
        /// </summary>
        public void SetBoundingIndexes(int startIndex, int stopIndex)
        {
            this._StartIndex = startIndex;
            this._StopIndex = stopIndex;
        }


        protected override void ApplyFields()
        {
            AddField(START_NODE_INDEX, "StartNode", SwmmMapFieldType.Integer);
            AddField(STOP_NODE_INDEX, "StopNode", SwmmMapFieldType.Integer);
        }

        public int StartIndex
        {
            get { return _StartIndex; }
        }

        public int StopIndex
        {
            get { return _StopIndex; }
        }

        public string StartNodeLabel
        {
            get { return _StartNodeLabel; }
        }

        public string StopNodeLabel
        {
            get { return _StopNodeLabel; }
        }

        protected override int FieldCount
        {
            get { return 2; }
        }
    }
}
