/*
 * A node-drawing tool that creates a node attached to a pond polygon by handing the element type,
 * polygon id, world point and current project to the storm-sewer domain manager.
 */
using System.Windows.Forms;
using Syrofen.Drawing;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.Drawing
{
   public class PondOutletEntranceNodeTool : NodeTool
   {
      public PondOutletEntranceNodeTool(string name, int elementTypeID, IDomainManager domainManager, Cursor cursor, string applicationLabel)
         : base(name, elementTypeID, domainManager, cursor, applicationLabel)
      {
      }

      /// <summary>
      /// Returns whatever id the domain manager's CreateNodeAttachedToPond produces and does no
      /// work of its own.
      /// </summary>
      public int CreateNodeAttachedToPolygon(int nodeElementType, int polygonId, GeometryPoint worldPoint)
      {

         return StormSewerDomainManager.CreateNodeAttachedToPond(nodeElementType, polygonId, worldPoint, DomainManager.CurrentProject);
      }

      /// <summary>
      /// Casts the manager passed to the constructor, so any call throws InvalidCastException when
      /// that manager is not a StormSewerDomainManagerBase.
      /// </summary>
      private StormSewerDomainManagerBase StormSewerDomainManager
      {
         get
         {
            return (StormSewerDomainManagerBase)DomainManager;
         }
      }
   }
}
