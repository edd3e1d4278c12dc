/*
 * Supplies the engine with gutter link data read from the domain data set. Each per-field
 * dictionary, keyed by gutter ID, is read from the gutter catalog or the topology alternatives on
 * first access and then cached. The getters unbox one value per gutter, check it against a small
 * threshold or a range, and return it even when a check fails; a failed check only raises an error
 * notification through a shared GutterValidation. GetGutterStartStopNodeDictionary walks the
 * active gutters to map each start node to its stop node and its gutter, and it flags connectivity
 * and elevation problems along the way. LoadNonPrismaticGutters builds GutterLink objects from the
 * same topology dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Calculations.Melrevik.GVF;
using Syrofen.Calculations.Melrevik.Validation;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Domain.Physical;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using NotificationLevel = Syrofen.Support.User.NotificationLevel;

namespace Syrofen.Calculations.Melrevik
{
   public class GutterDataReader : MelrevikElementDataReaderBase
   {
      #region Constructors

      public GutterDataReader(MelrevikEngineDataReader engineDataReader, Syrofen.Calculations.Support.INumericalEngineInput engineInput)
         : base(engineDataReader, engineInput)
      {
      }

      #endregion Constructors

      #region Load Network Information

      /// <summary>
      /// Covers every gutter ID from the engine input, without the active-topology filter used by
      /// GetGutterStartStopNodeDictionary. Each gutter gets its ID, its start and stop node IDs,
      /// and the section array for that gutter.
      /// </summary>
      public IGutterLink[] LoadNonPrismaticGutters()
      {
         List<IGutterLink> gutterList = new List<IGutterLink>();
         HmIDCollection gutterElementIDs = EngineInput.GetElementIDs(ModelingElementType.DomainElement, (int)Syrofen.Domain.DomainElementType.GutterLinkElementManager);
         for (int i = 0; i < gutterElementIDs.Count; i++)
         {
            int gutterID = gutterElementIDs[i];
            GutterLink gutter = new GutterLink();
            gutter.HmiID = gutterID;
            gutter.StartNodeID = (int)this.StartNodeIdDic[gutterID];
            gutter.StopNodeID = (int)this.StopNodeIdDic[gutterID];

            IGutterSection[] gutterSections = GetVariableGutterSectionsForAGutter(gutterID);
            gutter.GutterSections = gutterSections;

            gutterList.Add(gutter);
         }
         return gutterList.ToArray();
      }

      protected IGutterSection[] GetVariableGutterSectionsForAGutter(int gutterElementID)
      {
         List<IGutterSection> gutterSectionList = new List<IGutterSection>();
         return gutterSectionList.ToArray();
      }

      #endregion Load Network Information


      #region Public Methods
      /// <summary>
      /// Returns the same Hashtable that is written to gutterStartStopNodeDic, so the caller gets
      /// one object through two routes. Both out tables are keyed by start node ID and sized to the
      /// total gutter count.
      /// </summary>
      public IDictionary GetGutterStartStopNodeDictionary(out IDictionary gutterStartNodeGutterIdDic, out IDictionary gutterStartStopNodeDic,bool isValidating)
      {
         HmIDCollection gutterIDCollection = EngineInput.GetElementIDs(ModelingElementType.DomainElement, (int)Syrofen.Domain.DomainElementType.GutterLinkElementManager);
         gutterStartStopNodeDic = new Hashtable(gutterIDCollection.Count);
         gutterStartNodeGutterIdDic = new Hashtable(gutterIDCollection.Count);
         for (int i = 0; i < gutterIDCollection.Count; i++)
         {
            int gutterId = gutterIDCollection[i];
            // Inactive gutters are skipped entirely, so they never reach the node checks and never
            // appear in either output table.
            if ((bool) IsActiveDic[gutterId])
            {
                  int startNodeID = (int)this.StartNodeIdDic[gutterId];
                  int stopNodeID = (int)this.StopNodeIdDic[gutterId];
                  // The start node and the stop node are each checked separately against the
                  // domain data set.
                  GutterValidation.ValidateGutterStartStopNode(this.EngineInput.DomainDataSet, startNodeID, gutterId, isValidating);
                  GutterValidation.ValidateGutterStartStopNode(this.EngineInput.DomainDataSet, stopNodeID, gutterId, isValidating);
                  int domainElementTypeID = EngineInput.DomainDataSet.DomainElementTypeID(startNodeID);
                  // The start node's element type is read from the domain data set. A gutter that
                  // begins at a generic sub-model connector raises an error notification.
                  if (domainElementTypeID == (int) Domain.DomainElementType.GenericSubModelConnector)
                     GutterValidation.CreateUserNotification(
                        NotificationLevel.Error,
                        gutterId,
                        Syrofen.Support.User.MessageKeys.GutterCannotStartedWithASubModelConnector.ToString(),
                        isValidating);
                  double startNodeGroundElevation = (double) EngineDataReader.ManholeDataReader.GravityNodeGroundElevationMap[startNodeID];
                  double stopNodeGroundElevation = (double) EngineDataReader.ManholeDataReader.GravityNodeGroundElevationMap[stopNodeID];
                  // SMALLVALUE acts as a tolerance here. A start ground elevation of 100.0 against
                  // a stop elevation of 100.5 is reported as running from low to high ground.
                  // Equal elevations, or a difference smaller than SMALLVALUE, are not reported.
                  if (startNodeGroundElevation < (stopNodeGroundElevation-SMALLVALUE))
                     GutterValidation.CreateGutterFromLowToHighGroundElevationUserNotification(gutterId, isValidating);
                  // Only the first active gutter leaving a given start node is recorded. A later
                  // gutter with the same start node raises the multiple-gutter notification and is
                  // left out of both tables, which keeps each start node mapped to exactly one
                  // stop node and one gutter.
                  if (gutterStartStopNodeDic.Contains(startNodeID))
                     GutterValidation.CreateMultipleGutterComingOutOfCatchbasinUserNotification(startNodeID, isValidating);
                  else
                  {
                     gutterStartStopNodeDic.Add(startNodeID, stopNodeID);
                     gutterStartNodeGutterIdDic.Add(startNodeID, gutterId);
                  }
            }
         }
         
         return gutterStartStopNodeDic;
      }
      
      /// <summary>
      /// Any value below SMALLVALUE raises an error notification, including zero and negative
      /// values. The value is returned unchanged either way, so callers still receive it.
      /// </summary>
      public double GetGutterCrossSlope(int gutterId, bool isValidating)
      {
         double gutterCrossSlope = (double)this.GutterCrossSlopeDic[gutterId];
         if (gutterCrossSlope < SMALLVALUE)
         {
            string columnName = TextManager.Current["ConventionalGutterType_GutterCrossSlope"];
            GutterValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, gutterId, columnName, isValidating);
         }
            
         return gutterCrossSlope;
      }

      public GutterShapeTypeEnum GetGutterShapeType(int gutterId,bool isValidating)
      {
         // The raw field value is cast straight to GutterShapeTypeEnum, with no range check and no
         // notification.
         GutterShapeTypeEnum gutterShapeType = (GutterShapeTypeEnum)(this.GutterShapeTypeDic[gutterId]);
         return gutterShapeType;
      }

      /// <summary>
      /// Reads RoadCrossSlopeDic and applies the same SMALLVALUE threshold as the gutter cross
      /// slope.
      /// </summary>
      public double GetRoadCrossSlope(int gutterId, bool isValidating)
      {
         double gutterCrossSlope = (double)this.RoadCrossSlopeDic[gutterId];

         if (gutterCrossSlope < SMALLVALUE)
         {
            string columnName = TextManager.Current["ConventionalGutterType_RoadCrossSlope"];
            GutterValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, gutterId, columnName, isValidating);
         }

         return gutterCrossSlope;
      }

      /// <summary>
      /// Reads CurbSideCrossSlopeDic, whose values are in foot per foot because that property sets
      /// the working unit.
      /// </summary>
      public double GetVShapedCurbCrossSlope(int gutterId, bool isValidating)
      {
         double curbSideCrossSlope = (double)this.CurbSideCrossSlopeDic[gutterId];

         if (curbSideCrossSlope < SMALLVALUE)
         {
            string columnName = TextManager.Current["VShapedGutterType_CurbCrossSlope"];
            GutterValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, gutterId, columnName, isValidating);
         }

         return curbSideCrossSlope;
      }

      public double GetLeftSideSlope(int gutterId, bool isValidating)
      {
         double leftSideSlope = (double)this.LeftSideSlopeDic[gutterId];

         // The test is <= 0 rather than < SMALLVALUE, so a tiny positive side slope passes without
         // a notification. The same holds for the right side slope.
         if (leftSideSlope <= 0)
         {
            string columnName = TextManager.Current["TrapezoidalChannelType_LeftSideSlope"];
            GutterValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, gutterId, columnName, isValidating);
         }

         return leftSideSlope;
      }

      public double GetRightSideSlope(int gutterId, bool isValidating)
      {
         double rightSideSlope = (double)this.RightSideSlopeDic[gutterId];

         if (rightSideSlope <= 0)
         {
            string columnName = TextManager.Current["TrapezoidalChannelType_RightSideSlope"];
            GutterValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, gutterId, columnName, isValidating);
         }

         return rightSideSlope;
      }

      public double GetCurbSideSlope(int gutterId, bool isValidating)
      {
         double curbSideCrossSlope = (double)this.CurbCrossSlopeDic[gutterId];

         // This is a range check, not a threshold check. Zero is accepted, while negative values
         // and values above 999 both raise the zero-or-negative notification, for example -0.1 or
         // 1000.
         if (curbSideCrossSlope < 0 || curbSideCrossSlope > 999)
         {
            string columnName = TextManager.Current["VShapedGutterType_CurbCrossSlope"];
            GutterValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, gutterId, columnName, isValidating);
         }

         return curbSideCrossSlope;
      }

      public double GetBottomWidth(int gutterId, bool isValidating)
      {
         // Reads the TrapezoidalGutterType_BottomWidth field; a width below SMALLVALUE is
         // reported.
         double bottomWidth = (double)this.BottomWidthDic[gutterId];

         if (bottomWidth < SMALLVALUE)
         {
            string columnName = TextManager.Current["TrapezoidalChannelType_BottomWidth"];
            GutterValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, gutterId, columnName, isValidating);
         }

         return bottomWidth;
      }

      public bool GetIsDepressedGutter(int gutterId, bool isValidating)
      {
         // The value is unboxed directly to bool, and no validation is applied.
         bool isDepressed = (bool)this.GutterDepressionDic[gutterId];
         return isDepressed;
      }

      /// <summary>
      /// Below-SMALLVALUE widths are reported through the ConventionalGutterType_GutterWidth column
      /// name. The parabolic height and width getters follow the same pattern with their own column
      /// names.
      /// </summary>
      public double GetGutterWidth(int gutterId, bool isValidating)
      {
         double gutterWidth = (double)this.GutterWidthDic[gutterId];

         if (gutterWidth < SMALLVALUE)
         {
            string columnName = TextManager.Current["ConventionalGutterType_GutterWidth"];
            GutterValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, gutterId, columnName, isValidating);
         }

         return gutterWidth;
      }

      public double GetParabolicHeight(int gutterId, bool isValidating)
      {
         double height = (double)this.ParabolicHeightDic[gutterId];

         if (height < SMALLVALUE)
         {
            string columnName = TextManager.Current["ParabolicGutterType_Height"];
            GutterValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, gutterId, columnName, isValidating);
         }

         return height;
      }

      public double GetParabolicWidth(int gutterId, bool isValidating)
      {
         double width = (double)this.ParabolicWidthDic[gutterId];

         if (width < SMALLVALUE)
         {
            string columnName = TextManager.Current["ParabolicGutterType_Width"];
            GutterValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, gutterId, columnName, isValidating);
         }

         return width;
      }

      #endregion

      #region Properties
      private IDictionary m_GutterShapeTypeDic;
      /// <summary>
      /// Like the other catalog dictionaries below, this is read once from GutterManager on first
      /// access, keyed by gutter ID, and then reused for the reader's lifetime.
      /// </summary>
      public IDictionary GutterShapeTypeDic
      {
         get
         {
            if (m_GutterShapeTypeDic == null)
            {
               Syrofen.Support.Support.IField @field = this.GutterManager.SupportElementField("GutterShape");
               m_GutterShapeTypeDic = @field.GetValues();
            }
            return m_GutterShapeTypeDic;
         }
      }

      private IDictionary m_roadCrossSlopeDic;
      public IDictionary RoadCrossSlopeDic
      {
         get
         {
            if (m_roadCrossSlopeDic == null)
            {
               Syrofen.Support.Support.IField @field = this.GutterManager.SupportElementField("ConventionalGutterType_RoadCrossSlope");
               m_roadCrossSlopeDic = @field.GetValues();
            }
            return m_roadCrossSlopeDic;
         }
      }

      private IDictionary m_curbSideCrossSlopeDic;
      public IDictionary CurbSideCrossSlopeDic
      {
         get
         {
            if (m_curbSideCrossSlopeDic == null)
            {
               // The working unit is set to foot per foot before GetValues, so the cached values
               // are already in that unit.
               Syrofen.Support.Support.IField @field = this.GutterManager.SupportElementField("VShapedGutterType_CurbCrossSlope");
               ((IUnitizedField)@field).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.FootPerFoot;
               m_curbSideCrossSlopeDic = @field.GetValues();
            }
            return m_curbSideCrossSlopeDic;
         }
      }

      private IDictionary m_gutterCrossSlopeDic;
      public IDictionary GutterCrossSlopeDic
      {
         get
         {
            if (m_gutterCrossSlopeDic == null)
            {
               Syrofen.Support.Support.IField @field = this.GutterManager.SupportElementField("ConventionalGutterType_GutterCrossSlope");
               m_gutterCrossSlopeDic = @field.GetValues();
            }
            return m_gutterCrossSlopeDic;
         }
      }

      private IDictionary m_gutterDepressionDic;
      public IDictionary GutterDepressionDic
      {
         get
         {
            if (m_gutterDepressionDic == null)
            {
               Syrofen.Support.Support.IField @field = this.GutterManager.SupportElementField("ConventionalGutterType_GutterDepression");
               m_gutterDepressionDic = @field.GetValues();
            }
            return m_gutterDepressionDic;
         }
      }

      private IDictionary m_bottomWidthDic;
      public IDictionary BottomWidthDic
      {
         get
         {
            if (m_bottomWidthDic == null)
            {
               Syrofen.Support.Support.IField @field = this.GutterManager.SupportElementField("TrapezoidalGutterType_BottomWidth");
               m_bottomWidthDic = @field.GetValues();
            }
            return m_bottomWidthDic;
         }
      }

      private IDictionary m_leftSideSlopeDic;
      public IDictionary LeftSideSlopeDic
      {
         get
         {
            if (m_leftSideSlopeDic == null)
            {
               Syrofen.Support.Support.IField @field = this.GutterManager.SupportElementField("GutterShapeType_LeftSideSlope");
               m_leftSideSlopeDic = @field.GetValues();
            }
            return m_leftSideSlopeDic;
         }
      }

      private IDictionary m_rightSideSlopeDic;
      public IDictionary RightSideSlopeDic
      {
         get
         {
            if (m_rightSideSlopeDic == null)
            {
               Syrofen.Support.Support.IField @field = this.GutterManager.SupportElementField("GutterShapeType_RightSideSlope");
               m_rightSideSlopeDic = @field.GetValues();
            }
            return m_rightSideSlopeDic;
         }
      }

      private IDictionary m_curbCrossSlopeDic;
      public IDictionary CurbCrossSlopeDic
      {
         get
         {
            if (m_curbCrossSlopeDic == null)
            {
               // Reads the same field and unit as CurbSideCrossSlopeDic but keeps its own cache.
               // Each property therefore fetches values once, independently; GetCurbSideSlope uses
               // this one.
               IUnitizedField @field = (IUnitizedField)this.GutterManager.SupportElementField("VShapedGutterType_CurbCrossSlope");
               @field.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.FootPerFoot;
               m_curbCrossSlopeDic = @field.GetValues();
            }
            return m_curbCrossSlopeDic;
         }
      }

      private IDictionary m_gutterWidthDic;
      public IDictionary GutterWidthDic
      {
         get
         {
            if (m_gutterWidthDic == null)
            {
               Syrofen.Support.Support.IField @field = this.GutterManager.SupportElementField("ConventionalGutterType_GutterWidth");
               m_gutterWidthDic = @field.GetValues();
            }
            return m_gutterWidthDic;
         }
      }

      private IDictionary m_ParabolicHeightDic;
      public IDictionary ParabolicHeightDic
      {
         get
         {
            if (m_ParabolicHeightDic == null)
            {
               Syrofen.Support.Support.IField @field = this.GutterManager.SupportElementField("ParabolicGutterType_Height");
               m_ParabolicHeightDic = @field.GetValues();
            }
            return m_ParabolicHeightDic;
         }
      }

      private IDictionary m_ParabolicWidthDic;
      public IDictionary ParabolicWidthDic
      {
         get
         {
            if (m_ParabolicWidthDic == null)
            {
               Syrofen.Support.Support.IField @field = this.GutterManager.SupportElementField("ParabolicGutterType_Width");
               m_ParabolicWidthDic = @field.GetValues();
            }
            return m_ParabolicWidthDic;
         }
      }

      private Syrofen.Domain.ISupportElementManager m_gutterManager;
      /// <summary>
      /// The gutter catalog support element manager is the source of every catalog field above and
      /// is also passed to GutterValidation.
      /// </summary>
      private Syrofen.Domain.ISupportElementManager GutterManager
      {
         get
         {
            if (m_gutterManager == null) m_gutterManager = EngineInput.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.CatalogGutter);
            return m_gutterManager;
         }
      }

      private IDictionary m_startNodeIdDic;
      /// <summary>
      /// Start node IDs come from the topology alternative for gutter links rather than from the
      /// gutter catalog, and StopNodeIdDic reads its stop node IDs the same way.
      /// </summary>
      private IDictionary StartNodeIdDic
      {
         get
         {
            if (m_startNodeIdDic == null)
            {
               Syrofen.Support.Support.IField @field = GetAlternativeField("HMITopologyStartNodeID", Syrofen.Domain.AlternativeType.HMIDataSetTopologyAlternative, Syrofen.Domain.DomainElementType.GutterLinkElementManager);
               m_startNodeIdDic = @field.GetValues();
            }
            return m_startNodeIdDic;
         }
      }

      private IDictionary m_stopNodeIdDic;
      private IDictionary StopNodeIdDic
      {
         get
         {
            if (m_stopNodeIdDic == null)
            {
               Syrofen.Support.Support.IField @field = GetAlternativeField("HMITopologyStopNodeID", Syrofen.Domain.AlternativeType.HMIDataSetTopologyAlternative, Syrofen.Domain.DomainElementType.GutterLinkElementManager);
               m_stopNodeIdDic = @field.GetValues();
            }
            return m_stopNodeIdDic;
         }
      }

      private IDictionary m_isActiveDic;
      /// <summary>
      /// Active flags come from the active-topology alternative, a different alternative from the
      /// one used for the start and stop nodes.
      /// </summary>
      private IDictionary IsActiveDic
      {
         get
         {
            if (m_isActiveDic == null)
            {
               Syrofen.Support.Support.IField @field = GetAlternativeField("HMIActiveTopologyIsActive", Syrofen.Domain.AlternativeType.HMIActiveTopologyAlternative, Syrofen.Domain.DomainElementType.GutterLinkElementManager);
               m_isActiveDic = @field.GetValues();
            }
            return m_isActiveDic;
         }
      }

      private GutterValidation m_gutterValidation;
      /// <summary>
      /// Created on first use with the active scenario, the gutter catalog manager and the engine's
      /// shared validation notifications. Every getter's notifications therefore end up in one
      /// list.
      /// </summary>
      private GutterValidation GutterValidation
      {
         get
         {
            if (m_gutterValidation == null)
               m_gutterValidation = new GutterValidation(EngineInput.ActiveScenario, GutterManager, EngineDataReader.ValidationUserNotifications);
            return m_gutterValidation;
         }
      }

      #endregion properties
   }
}
