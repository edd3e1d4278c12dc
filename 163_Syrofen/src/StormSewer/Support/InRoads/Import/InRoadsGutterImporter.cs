/*
 * Imports bypass gutters from GutterMap, whose entries the inlet importer adds for on-grade inlets
 * with a second ID, so gutters exist only after inlet import has run. IsValid drops any gutter
 * whose downstream label resolves to no node and files a warning for it. Each remaining gutter
 * gets start and stop node IDs, a straight two-point geometry and a cross slope.
 */
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework;

using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.Support.User;

using Syrofen.Domain;

namespace Syrofen.StormSewer.Support.InRoads.Import
{
    public class InRoadsGutterImporter : InRoadsDomainElementImporter
	{
		public InRoadsGutterImporter(InRoadsImportProject pProj, InRoadsElementProcessor processorData): 
            base(pProj, processorData, DomainElementType.GutterLinkElementManager)
        {						 
        }

		protected override void SetData(InRoadsElement pElement)
		{
            base.SetData(pElement);

            InRoadsGutter pGutter = pElement as InRoadsGutter;
            // The inlet importer set only DownstreamID, so the downstream element is resolved here
            // by label; IsValid makes the same lookup to decide validity.
            pGutter.DownstreamElement = ImportProject.GetNodeForLabel(pGutter.DownstreamID);

            // Topology refers to the HMId held on each end element, not to the element names.
            SetValue("HMITopologyStartNodeID", CurrentId, pGutter.UpstreamElement.HMId);
            SetValue("HMITopologyStopNodeID", CurrentId, pGutter.DownstreamElement.HMId);
            SetValue("HMIGeometry", CurrentId, GetGutterPoints(pGutter));

            //Designate gutter cross slope, but only if upstream is inlet
            double gutterSlope = 0;
            // Cross slope is the upstream inlet's side slope; any other kind of upstream element
            // leaves it at 0.
            InRoadsInlet inlet = pGutter.UpstreamElement as InRoadsInlet;
            if (inlet != null)
            {
                gutterSlope = inlet.SideSlope;
            }
                      
            SetValue("Physical_GutterCrossSlope", CurrentId, gutterSlope);               
            // Every imported gutter is marked as not depressed.
            SetValue("Physical_DepressedGutter", CurrentId, false);
        }

        /// <summary>
        /// For the call above: a bypass gutter runs straight from its
        /// upstream inlet's point to its downstream node's point.
        /// </summary>
        protected Syrofen.Support.Support.GeometryPoint[] GetGutterPoints(InRoadsGutter pGutter)
        {
            InRoadsNode upstream = pGutter.UpstreamElement as InRoadsNode;
            InRoadsNode downstream = pGutter.DownstreamElement as InRoadsNode;
            return new Syrofen.Support.Support.GeometryPoint[]
            {
                (Syrofen.Support.Support.GeometryPoint)upstream.Point,
                (Syrofen.Support.Support.GeometryPoint)downstream.Point
            };
        }

        protected override IDictionaryEnumerator GetEnumerator()
        {
            return ImportProject.GutterMap.GetEnumerator();
        }


        protected override bool IsValid(InRoadsElement element)
        {
            InRoadsGutter pGutter = element as InRoadsGutter;
            if (ImportProject.GetNodeForLabel(pGutter.DownstreamID) != null)
            {
                return true;
            }

            // The gutter is recorded so RemoveInvalidElements can take it out of GutterMap. The
            // warning is filed against the upstream element's HMId and carries the unresolved
            // downstream label as its argument.
            InvalidElements.Add(pGutter);
            ImportProject.AddNotification((int)DomainElementType.GutterLinkElementManager, 
                pGutter.UpstreamElement.HMId,
                NotificationLevel.Warning,
                "InRoadsInvalidBypassID",
                "InRoads", 
                new object[] { pGutter.DownstreamID });

            return false;
        }

        protected override void RemoveInvalidElements()
        {
            // Removal goes by Name, the same key the inlet importer used when adding the gutter,
            // such as "A1-b2".
            for (int index = 0; index < InvalidElements.Count; index++)
            {
                InRoadsElement pElement = InvalidElements[index];
                ImportProject.GutterMap.Remove(pElement.Name);
            }
        }   

        private double GetGutterCrossSlope(InRoadsGutter pGutter)
        {
            double gutterCrossSlope = 0;
            InRoadsInlet pInlet;
            pInlet = (pGutter.UpstreamElement as InRoadsInlet);
            if (pInlet != null)
            {
                gutterCrossSlope = pInlet.SideSlope;
            }
            return gutterCrossSlope;
        }    

        private void SetCompositeGutterProperties(InRoadsGutter pGutter)
        {
            SetValue("Physical_DepressedGutter", CurrentId, false);
        }       
    }
}
