/*
 * Imports pumps, which arrive as manhole records that carry a reference pump. CreateAllElements
 * makes one domain element for each entry of the project's pump map and stores its id on both the
 * node and the pump. SetData then writes label, geometry, notes, invert and user-defined fields,
 * and UpdateData links each pump to the link that leaves it. UpdateData reads the ids that
 * CreateAllElements sets, so it must run after it.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Import;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.InRoads.Import
{
    public class SyrofenInRoadsPumpImporter : SyrofenInRoadsManholeImporter
    {
        // InRoadsImporter builds this one with the import
        // project and its pump processor.
        public SyrofenInRoadsPumpImporter(InRoadsImportProject pProj, Syrofen.StormSewer.Support.InRoads.InRoadsElementProcessor processorData)
            : base(pProj, processorData)
        {
        }

        /// <summary>
        /// Returns false only when there is no pump map enumerator, and the bool is marshalled as
        /// one byte. For each pump, every link in the link map is scanned, and any link whose
        /// upstream id matches the pump node's name becomes the pump's downstream link. When
        /// several links match, the last one scanned wins.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool UpdateData()
        {
            IDictionaryEnumerator manholeMapEnumerator;

            IDictionaryEnumerator enumerator = GetEnumerator();

            if (enumerator == null)
            {
                return false;
            }

            if (enumerator.MoveNext() == true)
            {
                do
                {
                    manholeMapEnumerator = ImportProject.LinkMap.GetEnumerator();

                    InRoadsLink pLink;
                    var pNode = enumerator.Value as InRoadsManhole;
                    CurrentId = pNode.ReferencePump.HMId;

                    if (manholeMapEnumerator != null && manholeMapEnumerator.MoveNext() == true)
                    {
                        do
                        {
                            pLink = manholeMapEnumerator.Value as InRoadsLink;
                            if (pLink != null)
                            {
                                if (pLink.UpstreamID.CompareTo(pNode.Name) == 0)
                                {
                                    SetValue("HMITopologyDownstreamLinkID", CurrentId, pLink.HMId);
                                }
                            }
                        } while (manholeMapEnumerator.MoveNext() == true);
                    }
                } while (enumerator.MoveNext() == true);
            }
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool CreateAllElements()
        {
            InRoadsManhole pNode;

            IDictionaryEnumerator enumerator = GetEnumerator();

            if (enumerator == null)
            {
                return false;
            }

            if (enumerator.MoveNext() == true)
            {
                do
                {
                    pNode = enumerator.Value as InRoadsManhole;
                    if (pNode != null)
                    {
                        // The element type comes from the reference pump. The new id is kept on
                        // both objects because UpdateData finds pumps through ReferencePump.HMId.
                        int pumpModType = ImportProject.CreateDomainElement((DomainElementType)pNode.ReferencePump.DomainElementType());
                        pNode.HMId = pumpModType;
                        pNode.ReferencePump.HMId = pumpModType;
                    }
                } while (enumerator.MoveNext() == true);
            }
            return (true);
        }

        /// <summary>
        /// base.SetData is not called, so the manhole headloss and injection-flow steps do not run
        /// for pumps. The user-defined fields are read from the pump, not from the node.
        /// </summary>
        protected override void SetData(InRoadsElement pElement)
        {
            InRoadsManhole pNode = pElement as InRoadsManhole;
            InRoadsPump pPump = pNode.ReferencePump;

            SetValue("Label", CurrentId, pPump.Name);

            SetValue("HMIActiveTopologyIsActive", CurrentId, true);

            SetGeometryData(pNode);

            SetValue("Notes", CurrentId, TextManager.Current["InRoadsImportedPump", new string[0]]);

            // The lower invert is used. With InvertIn 10.2 and InvertOut 9.8 the elevation is 9.8,
            // and when the two are equal InvertIn is used.
            if (pNode.InvertIn > pNode.InvertOut)
            {
                SetValue("Physical_InvertElevation", CurrentId, pNode.InvertOut);
            }
            else
            {
                SetValue("Physical_InvertElevation", CurrentId, pNode.InvertIn);
            }

            ImportUDXFields(pPump);
        }

        protected override IDictionaryEnumerator GetEnumerator()
        {
            return (ImportProject.PumpMap.GetEnumerator());
        }

        /// <summary>
        /// Virtual so a subclass can write geometry differently; this version stores the node's
        /// point.
        /// </summary>
        protected virtual void SetGeometryData(InRoadsNode pNode)
        {
            SetValue("HMIGeometry", CurrentId, pNode.Point);
        }
    }
}
