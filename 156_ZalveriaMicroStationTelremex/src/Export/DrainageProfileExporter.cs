/*
 * Profile exporter built on DrainageElementProcessor. It finds a node's domain ID by name in the
 * project's NodeMap and reports 2 as its element reference type.
 */
using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.Domain;

using Zalveria.MicroStation.Telremex.Data;

namespace Zalveria.MicroStation.Telremex.Export
{
   public class DrainageProfileExporter 
     : DrainageElementProcessor
   {
      public DrainageProfileExporter(DrainageExporterProject pProj)
         : base(pProj)
      {
      }

      /// <summary>
      /// Scans NodeMap in order and returns the HMId of the first node whose name matches. It
      /// returns -1 when the name is null or no node matches.
      /// </summary>
      protected int NodeId(string pNodeName)
      {
         System.Collections.IDictionaryEnumerator nodeEnumerator;

         DrainageNetworkNode tempNode;

         if (pNodeName != null)
         {
            nodeEnumerator = ProjectData.NodeMap.GetEnumerator();
            while (nodeEnumerator.MoveNext() == true)
            {
               tempNode = nodeEnumerator.Value as DrainageNetworkNode;
               if (tempNode != null)
               {
                  if (tempNode.Name == pNodeName)
                  {
                     return tempNode.HMId;
                  }
               }
            }
         }
         return -1;
      }

      protected override int DomainElementRefType()
      {
         return 2;
      }
   }
}
