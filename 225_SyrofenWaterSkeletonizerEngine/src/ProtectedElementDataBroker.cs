/*
 * Sorts the elements of the protected-elements selection set into node, pipe and valve ID
 * collections. CreateProtectedElementIds must run before the three getters, which otherwise return
 * null. It always starts with fresh empty collections, so a selection set ID of 0 or a selection
 * set that does not exist leaves all three empty. Each ID is classified by the data set's element
 * type ID.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
   public partial class ProtectedElementDataBroker
   {
      private IDomainDataSet dataSet;
      private ISupportElementManager skeGroupMan;
      private IField selectionSetIdField;

      private HmIDCollection protectedNodes;
      private HmIDCollection protectedPipes;
      private HmIDCollection protectedValves;

      public ProtectedElementDataBroker(IDomainDataSet dataSet)
      {
         this.dataSet = dataSet;
         ISupportElementManager mngr = dataSet.SupportElementManager("SkelebratorGroup");
         skeGroupMan = mngr;
         selectionSetIdField = mngr.SupportElementField("SkelebratorGroup_ProtectedElementsSelectionSetId");
      }

      public void CreateProtectedElementIds()
      {
         protectedNodes = new HmIDCollection();
         protectedPipes = new HmIDCollection();
         protectedValves = new HmIDCollection();

         int selectionSetId = GetSelectionSetId();
         if (selectionSetId == 0)
         {
            return;
         }
         
         HmIDCollection ids = GetProtectedElementIds(selectionSetId);
         
         if (ids == null)
         {
            return;
         }

         int typeID;
         foreach (int id in ids)
         {
            // Type ID 69 goes to pipes, 61, 62 and 66 to valves, and every other type to nodes, so
            // an unrecognized element type is treated as a node.
            typeID = dataSet.DomainElementTypeID(id);
            switch (typeID)
            {
               case 69:
                  protectedPipes.Add(id);
                  break;
               case 61:
               case 62:
               case 66:
                  protectedValves.Add(id);
                  break;
               default:
                  protectedNodes.Add(id);
                  break;
            }
         }
      }

      public HmIDCollection GetProtectedNodes()
      {
         return protectedNodes;
      }

      public HmIDCollection GetProtectedPipes()
      {
         return protectedPipes;
      }

      public HmIDCollection GetProtectedValves()
      {
         return protectedValves;
      }

      /// <summary>
      /// Returns null when the selection set does not exist or its element ID field does not hold
      /// an HmIDCollection.
      /// </summary>
      private HmIDCollection GetProtectedElementIds(int selectionSetId)
      {
         ISelectionSetManager ssMan = dataSet.SelectionSetManager;
         if (!ssMan.Exists(selectionSetId))
         {
            return null;
         }

         return ssMan.ModelingElementField("SelectionSetElementIDs").GetValue(selectionSetId) as HmIDCollection;
      }
   }
}
