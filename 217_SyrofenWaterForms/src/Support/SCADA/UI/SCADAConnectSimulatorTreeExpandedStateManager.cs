using System;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.SCADA.UI
{
    /// <summary>
    /// Encapsulates storage and retrieval of the node expanded state for the tree view
    /// in the SCADAConnectSimulatorForm.
    /// </summary>
    public class SCADAConnectSimulatorTreeExpandedStateManager : IStorageElement
    {
        private IDictionary<object, bool> m_nodeStates;
        private static readonly string EXPANDED_STATE_ELEMENT_NAME = "Node";

        public SCADAConnectSimulatorTreeExpandedStateManager()
            : base()
        { }

        #region IStorageElement Members

        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;

            // Count is read back as the number of Node elements to expect.
            stream.WriteAttribute("Count", this.Nodes.Count);

            foreach (KeyValuePair<object, bool> nodeExpandedState in this.Nodes)
            {
                stream.WriteStartElement(EXPANDED_STATE_ELEMENT_NAME);
                    // Store the type because GUIDs must be explicitly converted to strings.
                    // Ints will be written as ints, which is fine.
                if (nodeExpandedState.Key is int)
                {
                    stream.WriteAttribute("Identifier", (int)(nodeExpandedState.Key));
                }
                else
                {
                    stream.WriteAttribute("Identifier", nodeExpandedState.Key.ToString());
                }
                stream.WriteAttribute("Expanded", nodeExpandedState.Value);

                // The type flags let Read turn the text identifier back into a Guid, an int or a
                // plain string.
                stream.WriteAttribute("IsGuid", (nodeExpandedState.Key is Guid));
                stream.WriteAttribute("IsInt", (nodeExpandedState.Key is int));
                stream.WriteEndElement(); // expanded state element
            }
        }

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            // Clearing happens before the version check, so data written by a newer version leaves
            // an empty state rather than a stale one.
            this.Nodes.Clear();

            if (aiVersion > this.Version)
            {
                return;
            }

            IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;

            int numItems = stream.ReadIntAttribute("Count", 0);

            for (int i = 0; i < numItems; i++)
            {
                // When fewer Node elements exist than Count says, the loop just ends without
                // reporting it.
                if (stream.NextContentNode()) // read element
                {
                    // Any unexpected element stops reading; the nodes read up to that point are
                    // kept.
                    if (stream.Name != EXPANDED_STATE_ELEMENT_NAME)
                    {
                        // didn't find the node element, corrupt??
                        return;
                    }

                    // Missing attributes default to expanded, not a Guid, and an int.
                    bool nodeExpandedState = stream.ReadBooleanAttribute("Expanded", true);
                    bool isGuid = stream.ReadBooleanAttribute("IsGuid", false);
                    if (isGuid)
                    {
                        // A malformed Guid string throws here and is not caught.
                        Guid nodeIdGuid = new Guid(stream.ReadStringAttribute("Identifier"));

                        this.SetExpanded(nodeIdGuid, nodeExpandedState);
                    }
                    else // it's an int or a string
                    {
                        object id = stream.ReadStringAttribute("Identifier", String.Empty);
                        bool isInt = stream.ReadBooleanAttribute("IsInt", true);
                        if (isInt)
                        {
                            try
                            {
                                // When an identifier flagged as int does not parse, it falls back
                                // to being stored as a string key.
                                int nodeIdInt = int.Parse((string)id, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
                                this.SetExpanded(nodeIdInt, nodeExpandedState);
                            }
                            catch
                            {
                                this.SetExpanded(id, nodeExpandedState);
                            }
                        }
                        else
                        {
                            this.SetExpanded(id, nodeExpandedState);
                        }
                    }
                }
            }
        }

        public void PostRead()
        { }

        #endregion

        #region Utility Methods
        /// <summary>
        /// Gets the expanded state for the specified node. The internal structures are constructed lazily,
        /// and the node's initial expanded state is stored when the node is not yet known.
        /// </summary>
        /// <param name="node">The node to get the expanded state of.</param>
        /// <returns>The expanded state of the specified node; if not found, the node's initial expanded state is 
        /// returned and placed in the internal collection.</returns>
        public bool GetExpanded(TreeNodeModelBaseEx node)
        {
            // An unknown node is seeded with its own initial state, so later lookups stay stable
            // even if that default changes.
            if (!this.Nodes.ContainsKey(node.Identifier))
            {
                this.Nodes.Add(node.Identifier, node.InitiallyExpanded);
            }

            return this.Nodes[node.Identifier];
        }

        /// <summary>
        /// Sets the specified node to the specified expanded state - lazily constructs internal structures if nec.
        /// </summary>
        /// <param name="node">The node to set the expanded state of.</param>
        /// <param name="expanded">The new expanded state.</param>
        public void SetExpanded(TreeNodeModelBaseEx node, bool expanded)
        {
            if (!this.Nodes.ContainsKey(node.Identifier))
            {
                this.Nodes.Add(node.Identifier, node.InitiallyExpanded);
            }

            this.Nodes[node.Identifier] = expanded;
        }

        /// <summary>
        /// Gets the expanded state for the specified node identifier. The internal structures are constructed lazily.
        /// </summary>
        /// <param name="identifier">The identifier of the node to get the expanded state of.</param>
        /// <returns>The expanded state of the specified node, if not found "expanded == true" is 
        /// returned and placed in the internal collection.</returns>
        public bool GetExpanded(object identifier)
        {
            // Unlike the node overload, an unknown identifier defaults to expanded because no
            // initial state is known.
            if (!this.Nodes.ContainsKey(identifier))
            {
                this.Nodes.Add(identifier, true);
            }

            return this.Nodes[identifier];
        }

        /// <summary>
        /// Sets the specified node to the specified expanded state - lazily constructs internal structures if nec.
        /// </summary>
        /// <param name="identifier">The identifier of the node to set the expanded state of.</param>
        /// <param name="expanded">The new expanded state.</param>
        public void SetExpanded(object identifier, bool expanded)
        {
            if (!this.Nodes.ContainsKey(identifier))
            {
                this.Nodes.Add(identifier, true);
            }

            this.Nodes[identifier] = expanded;
        }
        #endregion

        #region Member Variables/Properties
        public string Name
        {
            get
            {
                return "SCADAConnectSimulatorTreeExpandedStateManager";
            }
        }

        public int Id
        {
            get
            {
                // Storage element id; it must stay unique among storage elements and unchanged, or
                // saved state will not be found again.
                return 62;
            }
        }

        public bool LazyRead
        {
            get
            {
                return false;
            }
        }

        public int Version
        {
            get
            {
                // Read gives up on anything written with a higher version, so raise this when the
                // format changes.
                return 1;
            }
        }

        /// <summary>
        /// Keys are boxed ints, Guids or strings; an int and a string holding the same digits are
        /// different keys.
        /// </summary>
        private IDictionary<object, bool> Nodes
        {
            get
            {
                if (m_nodeStates == null)
                {
                    m_nodeStates = new Dictionary<object, bool>();
                }
                return m_nodeStates;
            }
        }
        #endregion
    }
}
