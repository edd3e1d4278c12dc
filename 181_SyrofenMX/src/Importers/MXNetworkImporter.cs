/*
 * Creates domain elements in the project importer for a network's nodes, pipes, laterals and tap
 * nodes, and hands attribute import to node and pipe importers. An HMId of zero or less marks an
 * element with no domain element yet, so repeated calls create only the missing ones. The node and
 * pipe importers are created lazily and share the same MXProjectImporter.
 */
using Syrofen.Domain;
using Syrofen.MX.Base;
using Syrofen.MX.Data;
using Syrofen.MX.Import;
using Syrofen.Support.Support;

namespace Syrofen.MX.Importers
{
    public class MXNetworkImporter
    {
        public MXNetworkImporter(MXProjectImporter pProjectData)
        {
            m_importer = pProjectData;
        }

        /// <summary>
        /// Entries that are not strings are skipped. A node id with no project node stops the loop
        /// and returns false, and the nodes created before it keep their elements.
        /// </summary>
        public bool CreateNodes(MXNetwork network)
        {
            if (network == null)
                return false;

            for (int i = 0; i < network.Nodes.Count; i++)
            {
                string id = network.Nodes[i] as string;
                if (id != null)
                {
                    MXNetworkNode node = ProjectData.Node(id);
                    if (node == null)
                        return false;

                    // The domain element type comes from the node itself, and the network name is
                    // recorded only when the element is first created.
                    if (node.HMId <= 0)
                    {
                        int eid = ProjectData.CreateDomainElement((DomainElementType)node.DomainElementType());
                        node.HMId = eid;
                        node.NetworkName = network.Name;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Works like CreateNodes over the network's links: a missing pipe returns false partway
        /// through, and pipes that already have an HMId are left unchanged.
        /// </summary>
        public bool CreatePipes(MXNetwork network)
        {
            if (network == null)
                return false;
            for (int i = 0; i < network.Links.Count; i++)
            {
                string id = network.Links[i] as string;
                if (id != null)
                {
                    MXNetworkPipe pipe = ProjectData.Pipe(id);
                    if (pipe == null)
                        return false;
                    if (pipe.HMId <= 0)
                    {
                        pipe.HMId = ProjectData.CreateDomainElement((DomainElementType)pipe.DomainElementType());
                        pipe.NetworkName = network.Name;
                    }
                }
            }
            return true;
        }

        public bool CreateLateralsAndTaps(MXNetwork network)
        {
            if (network == null)
                return false;

            for (int i = 0; i < network.LateralLinks.Count; i++)
            {
                // Unboxing requires each entry to be an int, and any other type throws. Negative
                // ids are skipped.
                int lid = (int)network.LateralLinks[i];
                if (lid >= 0)
                {
                    MXNetworkPipe lateral = ProjectData.LateralPipe(lid);
                    // Unlike missing nodes and pipes, a missing lateral is skipped without
                    // failing.
                    if (lateral != null && lateral.HMId <= 0)
                    {
                        lateral.HMId = ProjectData.CreateDomainElement((DomainElementType)lateral.DomainElementType());
                        lateral.NetworkName = network.Name;
                    }
                }
            }
            // The result of CreateTapsForLaterals is ignored, so this method returns true whenever
            // network is non-null.
            CreateTapsForLaterals(network); // Now the taps...
            return true;
        }        

        /// <summary>
        /// Walks the same lateral list again once the laterals exist. Laterals with a tap node
        /// connection get a tap node element, and the others have their link geometry updated.
        /// </summary>
        private bool CreateTapsForLaterals(MXNetwork network)
        {
            if (network == null)
                return false;

            for (int i = 0; i < network.LateralLinks.Count; i++)
            {
                int lid = (int)network.LateralLinks[i];
                if (lid >= 0)
                {
                    MXNetworkLateralPipe lateral = ProjectData.LateralPipe(lid);
                    if (lateral != null && lateral.HMId >= 0)
                    {
                        if (lateral.HasTapNodeConnection)
                        {
                            // Tap node...
                            MXNetworkTapNode tap = ProjectData.TapNode(lateral);
                            // The tap element is created, named and attached as the lateral's
                            // downstream node only once. Later passes leave an existing tap
                            // untouched.
                            if (tap.HMId <= 0)
                            {
                                tap.HMId = ProjectData.CreateDomainElement(DomainElementType.TapNodeElementManager);
                                tap.NetworkName = network.Name;
                                lateral.SetTapAsDownstreamNode(tap);
                            }
                        }
                        else
                        {
                            // Tap point...
                            lateral.UpdateLateralLinkGeometry();
                        }
                    }
                }
            }
            return true;
        }

        public void SetNodeData(MXNetwork network)
        {
            NodeImporter.SetData(network);
        }

        public void SetLinkData(MXNetwork network)
        {
            PipeImporter.SetData(network);
        }
        
        public MXProjectImporter ProjectData
        {
            get { return m_importer; }
        }

        /// <summary>
        /// Created on first use and then reused, so every call to SetNodeData shares one node
        /// importer.
        /// </summary>
        MXNodeImporter NodeImporter
        {
            get
            {
                if (m_NodeImporter == null)
                    m_NodeImporter = new MXNodeImporter(ProjectData);
                return m_NodeImporter;
            }
        }
        /// <summary>
        /// Created on first use and then reused, in the same way as NodeImporter.
        /// </summary>
        MXPipeImporter PipeImporter
        {
            get
            {
                if (m_PipeImporter == null)
                    m_PipeImporter = new MXPipeImporter(ProjectData);
                return m_PipeImporter;
            }
        }

        MXProjectImporter m_importer;
        MXNodeImporter m_NodeImporter;
        MXPipeImporter m_PipeImporter;
    }
}
