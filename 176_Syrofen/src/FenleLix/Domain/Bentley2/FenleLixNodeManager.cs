/*
 * Stores nodes so that different nodes sharing a label can coexist, by suffixing the label with
 * -01, -02 and so on, and finds them again by label plus position. Two nodes count as the same
 * when X and Y each differ by less than one centimetre.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.FenleLix.Domain.Bentley2
{
    public class FenleLixNodeManager<T> : FenleLixElementManager<T> where T: FenleLixNode
    {
        const Double ONE_CENTIMETER = .01;

        /// <summary>
        /// Because this overrides the base AddElement, the base class's AddRange also goes through
        /// the suffixing logic.
        /// </summary>
        public override void AddElement(T node)
        {
            AddElement(node, node.Label, 0);
        }

        /// <summary>
        /// The node's Label is rewritten before the check. A node whose position matches an
        /// existing one is not stored but keeps that label. For example, MH1 at a new position
        /// becomes MH1-01 when MH1 is already taken.
        /// </summary>
        private void AddElement(T node, String originalLabel, Int32 currentIndex)
        {
            node.Label = GetUpdatedLabel(originalLabel, currentIndex);
            if (DataMap.ContainsKey(node.Label))
            {
                T mapedNode = DataMap[node.Label];
                if (!NodesHaveSameGeometry(node, mapedNode))
                {

                    AddElement(node, originalLabel, ++currentIndex);
                }
            }
            else
            {
                DataMap.Add(node.Label, node);
            }
        }

        public IEnumerable<T> GetNodesWhere(Predicate<T> filter)
        {
            // Where is deferred, so the filter runs only when the result is enumerated, against
            // the map as it is at that time.
            return DataMap.Values.Where(node => filter(node));
        }

        public T GetNode(String label, Double x, Double y)
        {
            return GetNode(label, x, y, 0);
        }

        /// <summary>
        /// Walks the suffixed labels until one matches the position. If the chain ends without a
        /// match, DataMap throws KeyNotFoundException.
        /// </summary>
        private T GetNode(String originalLabel, Double x, Double y, Int32 index)
        {
            String label = GetUpdatedLabel(originalLabel, index);
            T node = DataMap[label];

            if (LengthCompare(node.X, x) && LengthCompare(node.Y, y))
            {
                return node;
            }
            else
            {
                return GetNode(originalLabel, x, y, ++index);
            }
        }

        public Boolean ContainsNode(String label, Double x, Double y)
        {
            return ContainsNode(label, x, y, 0);
        }

        private Boolean ContainsNode(String originalLabel, Double x, Double y, Int32 index)
        {
            String label = GetUpdatedLabel(originalLabel, index);

            if (DataMap.ContainsKey(label))
            {
                T node = DataMap[label];

                if (LengthCompare(x, node.X) && LengthCompare(y, node.Y))
                {
                    return true;
                }
                else
                {
                    return ContainsNode(originalLabel, x, y, ++index);
                }
            }
            return false;
        }

        private String GetUpdatedLabel(String label, Int32 index)
        {
            if (index == 0)
            {
                return label;
            }

            // D2 pads the index to two digits: index 3 gives MH1-03, while index 100 gives
            // MH1-100.
            return String.Format("{0}-{1}", label, index.ToString("D2"));
        }

        private Boolean NodesHaveSameGeometry(T node1, T node2)
        {
            return LengthCompare(node1.X, node2.X) && LengthCompare(node1.Y, node2.Y);
        }

        private Boolean LengthCompare(Double val1, Double val2)
        {
            return Math.Abs(val1 - val2) < ONE_CENTIMETER;
        }
    }
}
