/*
 * Adds a third layer of link nodes to the nearest-link search. When that layer is given,
 * InitializeEngineImp reads every link-node ID from it into a collection and a map. IsLinkIdValid
 * first passes the link ID and that map to an optional delegate, then applies the base check.
 * Without the layer the map stays null, and that null is what the delegate receives.
 */
using System.Collections.Generic;
using System.Diagnostics;

using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.Calculations
{
   public class NearestLinkWithLinkNodeEngine : NearestLinkEngine
   {
      private IDataLayer m_linksNodeLayer;
      private string m_linksNodeIDField;
      private HmIDCollection m_validLinksNodeTypeIDs;
      private HmIDCollection m_validLinksNodeIDs;
      private IDictionary<int, bool> m_validLinksNodeIDsMap;
      private IsValidIDDelegate m_delegateLinksNodeIdValidation;
      private IsValidLinkIDDelegate m_delegateLinksWithNodeIdValidation;

      #region Public Methods

      /// <summary>
      /// Releases the link-node layer before the base releases the node and link layers.
      /// </summary>
      public override void Dispose()
      {
         if (null != m_linksNodeLayer)
         {
            m_linksNodeLayer.Dispose();
            m_linksNodeLayer = null;
         }

         base.Dispose();
      }

      /// <summary>
      /// Must be called before the engine is initialized, or InitializeEngineImp skips the
      /// link-node layer entirely.
      /// </summary>
      public void InitializeLinksNodeLayer(IDataLayer linksNodeLayer, string linksNodeIDField, HmIDCollection validLinksNodeTypeIDs)
      {
         Debug.Assert(null != linksNodeLayer);
         Debug.Assert(false == string.IsNullOrEmpty(linksNodeIDField));
         Debug.Assert((null != validLinksNodeTypeIDs) && (validLinksNodeTypeIDs.Count > 0));

         m_linksNodeLayer = linksNodeLayer;
         m_linksNodeIDField = linksNodeIDField;
         m_validLinksNodeTypeIDs = validLinksNodeTypeIDs;
      }

      public void SetLinksNodeLayerValidation(IsValidIDDelegate linksNodeIdValidation)
      {
         Debug.Assert(null != linksNodeIdValidation);
         m_delegateLinksNodeIdValidation = linksNodeIdValidation;
      }

      public void SetLinksWithNodesLayerValidation(IsValidLinkIDDelegate linkIdValidation)
      {
         Debug.Assert(null != linkIdValidation);
         m_delegateLinksWithNodeIdValidation = linkIdValidation;
      }
      #endregion

      #region Protected Methods
      /// <summary>
      /// The base layers are registered first. The link-node IDs are read only when a link-node
      /// layer was given.
      /// </summary>
      protected override void InitializeEngineImp()
      {
         base.InitializeEngineImp();

         if (null != m_linksNodeLayer)
         {
            m_linksNodeLayer.InitializeDataLater(m_linksNodeIDField);
            InitializeLinksNodeElementIDs();
         }
      }

      protected bool IsLinkNodeIdValid(int linkNodeId)
      {
         IsValidIDDelegate delDelegate = m_delegateLinksNodeIdValidation;
         if (null != delDelegate)
         {
            return delDelegate(linkNodeId);
         }

         return true;
      }

      /// <summary>
      /// A link must pass both checks. When the delegate rejects it, the base delegate is never
      /// consulted.
      /// </summary>
      protected override bool IsLinkIdValid(int linkId)
      {
         IsValidLinkIDDelegate delDelegate = m_delegateLinksWithNodeIdValidation;

         if (null != delDelegate)
         {
            bool canBeValid = delDelegate(linkId, m_validLinksNodeIDsMap);
            if (false == canBeValid)
            {
               return false;
            }
         }

         return base.IsLinkIdValid(linkId);
      }

      protected HmIDCollection ValidLinksNodeTypeIDs
      {
         get { return m_validLinksNodeTypeIDs; }
         set { m_validLinksNodeTypeIDs = value; }
      }

      protected HmIDCollection ValidLinksNodeIDs
      {
         get { return m_validLinksNodeIDs; }
      }

      #endregion

      #region Private Methods
      /// <summary>
      /// Resets the layer and reads every feature's ID. The map values are always true, so the map
      /// only records which IDs are present, and a repeated ID collapses into one entry.
      /// </summary>
      private void InitializeLinksNodeElementIDs()
      {
         m_validLinksNodeIDs = new HmIDCollection(m_linksNodeLayer.FeatureCount);
         m_validLinksNodeIDsMap = new Dictionary<int, bool>();

         m_linksNodeLayer.Reset();
         if (m_linksNodeLayer.MoveNext())
         {
            do
            {
               int linksNodeID = m_linksNodeLayer.GetInt32Value(m_linksNodeIDField);
               m_validLinksNodeIDs.Add(linksNodeID);
               m_validLinksNodeIDsMap[linksNodeID] = true;
            } while (m_linksNodeLayer.MoveNext());
         }
      }

      #endregion
   }
}
