/*
 * Gives each kind of modeling element a fixed integer code, starting at 1 with no member for 0, so
 * default(hmiModelingElementType) is 0 and matches no named value. Because every code is explicit,
 * a cast from an int maps to a member purely by number. Renumbering or reusing a code would
 * therefore change which element type an existing integer stands for. Several later members are
 * written as a neighbour plus one, which still yields consecutive codes.
 */
namespace Syrofen.Domain.DataExchange.Gems
{
   /// <summary>
   /// Enumerates the possible types of modeling elements which can be archived or exchanged,
   ///    namely Scenarios, etc.
   /// </summary>
   public enum hmiModelingElementType
   {
      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiAlternative"]/*'/>
      hmiAlternative = 1,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiScenario"]/*'/>
      hmiScenario = 2,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiCalibration"]/*'/>
      hmiCalibration = 3,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiFieldDataSet"]/*'/>
      hmiFieldDataSet = 4,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiObservedValue"]/*'/>
      hmiObservedValue = 5,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiDemandAdjustment"]/*'/>
      hmiDemandAdjustment = 6,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiCalibrationGroup"]/*'/>
      hmiCalibrationGroup = 7,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiLogicalControl"]/*'/>
      hmiLogicalControl = 8,

      /// <summary>
      /// Unlike its neighbours, this member has no include tag, so it gets no XML documentation
      /// from XmlDoc.xml.
      /// </summary>
      hmiLogicalControlCondition = 9,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiLogicalAction"]/*'/>
      hmiLogicalControlAction = 10,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiLogicalControlSet"]/*'/>
      hmiLogicalControlSet = 11,

      /// <summary>
      /// No member takes 13: the codes jump from 12 to 14, so casting 13 yields an unnamed value
      /// and Enum.IsDefined returns false for it.
      /// </summary>
      hmiEnergyCosts = 12,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiSpotElevation"]/*'/>
      hmiSpotElevation = 14,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiZone"]/*'/>
      hmiZone = 15,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiPattern"]/*'/>
      hmiPattern = 16,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiDomainElement"]/*'/>
      hmiDomainElement = 17,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiDomainElementPrototype"]/*'/>
      hmiDomainElementPrototype = 18,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiProject"]/*'/>
      hmiProject = 19,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiAppliedIDFCurveList"]/*'/>
      hmiAppliedIDFCurveList = 20,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiQQpTemplate"]/*'/>
      hmiQQpTemplate = 21,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiWeirDepthCoefficient"]/*'/>
      hmiWeirDepthCoefficient = 22,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="pndCalculationOptions"]/*'/>
      pndCalculationOptions = 23,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiWeirSubmergence"]/*'/>
      hmiWeirSubmergence = 24,

      /// <include file='XmlDoc.xml' path='doc/enums[@name="hmiModelingElementType"]/eleType[@name="hmiDomainElementGraph"]/*'/>
      hmiDomainElementGraph = 25,

      /// <summary>
      /// From here to the end no member carries an include tag, and the codes run without gaps from
      /// 26 to 57.
      /// </summary>
      hmiUnitHydrograph = 26,
      hmiPondMaker = 27,
      hmiSelectionSet = 28,
      hmiCalculationOptions = 29,
      hmiHydrographTag = 30,
      hmiEngineeringObject = 31,
      hmiHydrograph = 32,
      hmiBatchRun = 33,
      hmiChannel = 34,
      hmiCompositeOutletStructure = 35,
      pndCalculator = 36,
      hmiUnitCostFunction = 37,
      hmiSystemCostAdjustments = 38,
      hmiDesignStudy = 39,
      hmiDesignRun = 40,
      hmiDesignCriteriaSet = 41,
      hmiWatershed = 42,
      hmiPondSite = 43,
      hmiDesignGroup = 44,
      hmiDesignRehabilitationGroup = 45,
      hmiDesignOptionGroup = 46,
      /// <summary>
      /// Evaluates to 46 + 1 = 47, the same as a literal; changing hmiDesignOptionGroup moves this
      /// value with it and could make it collide with 48.
      /// </summary>
      hmiDesignOption = (hmiDesignOptionGroup + 1),
      hmiRehabOptionGroup = 48,
      /// <summary>
      /// Evaluates to 48 + 1 = 49, keeping the option directly after its group.
      /// </summary>
      hmiRehabOption = (hmiRehabOptionGroup + 1),
      hmiWateSafeAnalysis = 50,
      /// <summary>
      /// Evaluates to 50 + 1 = 51, one past hmiWateSafeAnalysis.
      /// </summary>
      hmiDesignFunction = (hmiWateSafeAnalysis + 1),
      hmiPumpMasterQuery = 52,
      /// <summary>
      /// Evaluates to 52 + 1 = 53, placing the comparison right after the query.
      /// </summary>
      hmiPumpMasterComparison = (hmiPumpMasterQuery + 1),
      hmiPumpMasterLoadPattern = 54,
      /// <summary>
      /// Evaluates to 54 + 1 = 55, one past the load pattern.
      /// </summary>
      hmiPumpMasterPumpModel = (hmiPumpMasterLoadPattern + 1),
      hmiPumpMasterSystemHeadCurve = 56,
      /// <summary>
      /// Evaluates to 56 + 1 = 57, the highest code; the trailing comma after it is allowed in C#
      /// and adds no member.
      /// </summary>
      hmiPumpMasterLibrary = (hmiPumpMasterSystemHeadCurve + 1),
   }
}
