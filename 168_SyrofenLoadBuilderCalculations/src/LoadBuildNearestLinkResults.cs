/*
 * Result of a nearest-link search: a map from node ID to the ID of its nearest link. The map is
 * created empty on first read, so HasResults never meets null; NearestLinkEngine replaces it
 * through the setter. The success flag changes only in MakeRunSuccessful, and Begin and End do
 * nothing.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.LoadBuilder.Calculations
{
   #region LoadBuildNearestLinkResults
   public class LoadBuildNearestLinkResults : LoadBuildResult, ILoadBuildNearestLinkResults
   {
      private IDictionary<int, int> m_nodeIDToNearestLinkIDMap;
      private bool m_IsRunSuccessful;

      public override void MakeRunSuccessful()
      {
         m_IsRunSuccessful = true;
      }
      public override void Begin()
      {
      }

      public override void End()
      {
      }

      public virtual IDictionary<int, int> NodeIDToNearestLinkIDMap
      {
         get
         {
            if (null == m_nodeIDToNearestLinkIDMap)
            {
               m_nodeIDToNearestLinkIDMap = new Dictionary<int, int>();
            }
            return m_nodeIDToNearestLinkIDMap;
         }
         set
         {
            m_nodeIDToNearestLinkIDMap = value;
         }
      }

      public override bool IsRunSuccessful
      {
         get { return m_IsRunSuccessful; }
      }

      public override bool HasResults
      {
         get { return this.NodeIDToNearestLinkIDMap.Count > 0; }
      }
   }

   #endregion
}
