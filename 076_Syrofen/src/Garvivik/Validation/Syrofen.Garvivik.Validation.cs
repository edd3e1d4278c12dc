/*
 * Checks a storm-sewer model for geometry, storage and elevation errors, and reports each problem
 * as a CalculationUserNotification. ReferenceValidation reads outfalls and their pond polygons
 * from a dynamic domain data set and pushes its notifications straight to a notification manager.
 * StorageValidation and SurfaceStorageValidation are static helpers that receive a caller's values
 * and append notifications to a caller's list; when inCalculation is set they also throw a
 * ValidationException at the first error, otherwise they keep checking so that all errors are
 * collected. The link-invert validators walk each branch of a parsed network from its downstream
 * end upstream, carrying a running highest link invert, and compare it with manhole and catch
 * basin rims; they throw once at the end if anything was reported.
 */
using System;
using System.Collections;
using System.Globalization;

using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.Dynamic.InputCreator;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;

using Syrofen.Framework.Manager;

using Syrofen.Hydraulics;

using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units; 

using Syrofen.LicensingFacade;

namespace Syrofen.Garvivik.Validation
{
	/// <summary>
	/// Tests whether a point element lies inside the pond polygon it references, and reports an
	/// error when the point is outside or has no geometry; the data set passed in must be a
	/// DynamicDomainDataSet, because every manager is reached through that cast.
	/// </summary>
	public class ReferenceValidation
    {
        #region Private Data
        Syrofen.Domain.IDomainDataSet m_domainDataSet = null;
        Syrofen.Support.User.IProgressIndicator m_progressindicator = null;
        /// <summary>
        /// Cache for LabelField, filled on first read.
        /// </summary>
        Syrofen.Support.Support.IField m_fieldLabel = null;
        Syrofen.Framework.Manager.IUserNotificationManager m_managerUserNotification = null;
        #endregion

        #region Constructors
        /// <summary>
        /// Only stores the three collaborators; nothing is read from the data set until a
        /// validation method runs.
        /// </summary>
        public ReferenceValidation(Syrofen.Domain.IDomainDataSet adomainDataSet, Syrofen.Support.User.IProgressIndicator aprogressindicator,
                                   Syrofen.Framework.Manager.IUserNotificationManager amanagerUserNotification)
        {
            m_domainDataSet = adomainDataSet;
            m_progressindicator = aprogressindicator;
            m_managerUserNotification = amanagerUserNotification;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Runs the boundary element check inside its own progress task; AddTask and EndTask
        /// bracket the work so the indicator's task nesting stays balanced.
        /// </summary>
        public void Validate()
        {
             ProgressIndicator.AddTask(TextManager.Current["task_ValidateBoundaryElements"]);
             ValidateBoundaryElements();
             ProgressIndicator.EndTask();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Maps each control structure to its upstream pond, then reports every structure whose
        /// node point is missing or falls outside that pond's first polygon ring, and every
        /// structure whose pond entry is not an Int32.
        /// </summary>
        private void ValidateControlStructureReferences()
        {
            // Keyed by control structure id; the value is expected to be the boxed upstream pond
            // id, and any other value (for example null) is treated as a missing pond.
            IDictionary pondinlistmap = ControlStructureManager.Physical_UpstreamPondIDs();
            IDictionary geometries = ControlStructureManager.Geometrys();
            Hashtable destructedpondblocklists = new Hashtable(pondinlistmap.Count);

            ProgressIndicator.IncrementTask();
            ProgressIndicator.BeginTask(pondinlistmap.Keys.Count);

            // Collects offenders first and notifies afterwards, so the progress steps count only
            // the geometry tests; each structure is stored at most once because it is a Hashtable
            // key.
            foreach (int id in pondinlistmap.Keys)
            {
                // A missing pond is recorded as 0, which the second loop tells apart from a real
                // pond id by testing for a value above zero.
                if (pondinlistmap[id] is Int32)
                {
                    int upstreampondid = (Int32)pondinlistmap[id];

                    GeometryPoint[] upstreampondgeometry = this.GetPolygonGeometry(upstreampondid);
                    GeometryPoint nodegeometry = this.GetNodeGeometry(id);

                    // A node with no geometry cannot be placed in any polygon, so it is reported
                    // just like a node outside the pond.
                    if (nodegeometry != GeometryPoint.Empty)
                    {
                        if (!MathLibrary.IsPointInPolygon(nodegeometry, upstreampondgeometry))
                            destructedpondblocklists[id] = upstreampondid;
                    }
                    else
                        destructedpondblocklists[id] = upstreampondid;
                }
                else
                    destructedpondblocklists[id] = 0;

                ProgressIndicator.IncrementStep();
            }

            foreach (int controlstructureid in destructedpondblocklists.Keys)
            {
                int upstreampondid = (int)destructedpondblocklists[controlstructureid];

                // Positive values are real pond ids that failed the containment test; 0 marks a
                // structure with no usable pond reference.
                if (upstreampondid > 0)
                {
                    IUserNotification notification = new CalculationUserNotification(8, NotificationLevel.Error, ((int)MessageKeys.ValidationControlStructureRefererringInvalidPondBlock).ToString(), "HydraulicsValidationSource", controlstructureid, string.Empty, ControlStructureManager.DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { }, new Unit[] { }, new string[] { });
                    UserNotificationManager.Add(new object[] { notification });
                }
                else
                {
                    IUserNotification notification = new CalculationUserNotification(8, NotificationLevel.Error, ((int)MessageKeys.ValidationControlStructureRefererringInvalidPondBlock).ToString(), "HydraulicsValidationSource", controlstructureid, string.Empty, ControlStructureManager.DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { }, new Unit[] { }, new string[] { });
                    UserNotificationManager.Add(new object[] { notification });
                }
            }
        }

        /// <summary>
        /// Finds outfalls whose boundary condition is a boundary element of pond type and reports
        /// those whose point lies outside the pond polygon or has no geometry; outfalls with any
        /// other condition type, no element id, or a non-pond element are skipped.
        /// </summary>
        private void ValidateBoundaryElements()
        {
            // Keyed by outfall id; the values are cast to BoundaryConditionTypeEnum in the loop
            // below.
            IDictionary boundarycondtionmap = OutfallManager.BoundaryConditionTypes();
            // Per-outfall id of the element the boundary condition points to, read as one
            // dictionary so the loop does no per-row field lookups.
            IField boundaryelementidfield = OutfallManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
            IDictionary boundaryelementidmap = boundaryelementidfield.GetValues();
            // Node points keyed by outfall id; the lookup below uses the same id that keys the
            // boundary condition map.
            IDictionary geometries = OutfallManager.Geometrys();
            IDictionary destructedpondblocklists = new Hashtable(geometries.Count);

            ProgressIndicator.IncrementTask();
            ProgressIndicator.BeginTask(boundaryelementidmap.Keys.Count);

            // For example, an outfall whose boundary element is a pond: its point is looked up,
            // the pond's first ring is taken, and the outfall is recorded if the point is outside
            // that ring.
            foreach (int boundaryconditionid in boundarycondtionmap.Keys)
            {
                BoundaryConditionTypeEnum boundaryconditionenumtype = (BoundaryConditionTypeEnum)boundarycondtionmap[boundaryconditionid];

                if (boundaryconditionenumtype != BoundaryConditionTypeEnum.BoundaryElementType)
                    continue;

                // An outfall with no entry, or with a null entry, has no element assigned and
                // produces no notification.
                if (boundaryelementidmap.Contains(boundaryconditionid))
                {
                    if (boundaryelementidmap[boundaryconditionid] == null)
                        continue;

                    int boundaryelementid = (int)boundaryelementidmap[boundaryconditionid];
                    // Only ponds have polygon geometry; any other element type has nothing to
                    // contain the point, so no containment test is done.
                    if (IsBoundaryElementPolygon(boundaryelementid))
                    {
                        GeometryPoint nodegeometry = (GeometryPoint)geometries[boundaryconditionid];
                        GeometryPoint[] polygongeometry = this.GetPolygonGeometry(boundaryelementid);

                        if (nodegeometry != GeometryPoint.Empty)
                        {
                            if (!MathLibrary.IsPointInPolygon(nodegeometry, polygongeometry))
                                destructedpondblocklists[boundaryconditionid] = boundaryelementid;
                        }
                        else
                            destructedpondblocklists[boundaryconditionid] = boundaryelementid;
                    }
                }
            }  

            // One error per offending outfall, each tagged with the active scenario so it is shown
            // against the current scenario.
            foreach (int outfallid in destructedpondblocklists.Keys)
            {
                IUserNotification notification = new CalculationUserNotification(8, NotificationLevel.Error, ((int)MessageKeys.ValidationControlStructureRefererringInvalidPondBlock).ToString(), "HydraulicsValidationSource", outfallid, string.Empty, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { }, new Unit[] { }, new string[] { });
                UserNotificationManager.Add(new object[] { notification });
            }
        }

        /// <summary>
        /// Returns the point geometry of a node by choosing the element manager that matches the
        /// id's element type; ids of any other type return GeometryPoint.Empty, which callers treat
        /// as a failed containment test.
        /// </summary>
        private GeometryPoint GetNodeGeometry(int aintId)
        {
            IDomainElementManager domainelementmanager = null;

            // Both cross-section node types share one manager, and the Control type reads from the
            // pond outlet structure manager.
            switch ((DomainElementType)DomainDataSet.DomainElementTypeID(aintId))
            {
                case DomainElementType.CatchBasinElementManager:
                    domainelementmanager = DynamicDomainDataSet.CatchBasinElementManager; 
                    break;

                case DomainElementType.CrossSectionNodeElementManager:
                case DomainElementType.CrossSectionNodeWithLinksInSamePackage:
                    domainelementmanager = DynamicDomainDataSet.CrossSectionNodeElementManager; 
                    break; 

                case DomainElementType.ManholeElementManager:
                    domainelementmanager = DynamicDomainDataSet.ManholeElementManager; 
                    break;
                
                case DomainElementType.OutfallElementManager:
                    domainelementmanager = DynamicDomainDataSet.OutfallElementManager;
                    break;

                case DomainElementType.Control:
                    domainelementmanager = DynamicDomainDataSet.PondOutletStructureElementManager;
                    break;
            
                default:
                    return GeometryPoint.Empty;
            }

            // The HMIGeometry field of the HmiDataSetGeometry group holds the node's drawn point.
            if (domainelementmanager != null)
                return (GeometryPoint)domainelementmanager.DomainElementField("HMIGeometry", "HmiDataSetGeometry").GetValue(aintId);

            return GeometryPoint.Empty;
        }    

        /// <summary>
        /// Returns the outer ring of a pond's polygon; for any other element type it returns a
        /// one-point array holding GeometryPoint.Empty, so callers always receive an array.
        /// </summary>
        private GeometryPoint[] GetPolygonGeometry(int aintId)
        {
            DomainElementType domainelementtype = (DomainElementType)DomainDataSet.DomainElementTypeID(aintId);
            switch (domainelementtype)
            {
                case DomainElementType.DynamicPond:
                    IDomainElementManager domainelementmanager = DynamicDomainDataSet.PondElementManager;
                    // The pond geometry is stored as an array of rings; only ring 0 is used, so
                    // any further rings take no part in the containment test.
                    return ((GeometryPoint[][])domainelementmanager.DomainElementField("HMIGeometry", "HmiDataSetGeometry").GetValue(aintId))[0];                   
            }          
            return new GeometryPoint[] { GeometryPoint.Empty };
        }

        /// <summary>
        /// True only when the id belongs to a DynamicPond, the single type that GetPolygonGeometry
        /// can return a polygon for.
        /// </summary>
        private bool IsBoundaryElementPolygon(int aintId)
        {
            DomainElementType domainelementtype = (DomainElementType)DomainDataSet.DomainElementTypeID(aintId);
            return (domainelementtype == DomainElementType.DynamicPond) ? true : false;
        }
        #endregion
        
        #region Class Properties
        private CatchmentElementManager CatchmentManager
        {
            get { return DynamicDomainDataSet.CatchmentElementManager; }
        }

        private PondOutletStructureElementManager ControlStructureManager
        {
            get { return DynamicDomainDataSet.PondOutletStructureElementManager; }
        }

        private OutfallElementManager OutfallManager
        {
            get { return DynamicDomainDataSet.OutfallElementManager; }
        }

        private Syrofen.Domain.IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        /// <summary>
        /// Throws InvalidCastException if the data set passed to the constructor is not a
        /// DynamicDomainDataSet.
        /// </summary>
        private DynamicDomainDataSet DynamicDomainDataSet
        {
            get { return (DynamicDomainDataSet)DomainDataSet; }
        }

        /// <summary>
        /// Reads the catchment Label field once and reuses it on later reads.
        /// </summary>
        private IField LabelField
        {
            get
            {
                if (m_fieldLabel == null)
                    m_fieldLabel = CatchmentManager.ModelingElementField("Label");

                return m_fieldLabel;
            }
        }

        private IUserNotificationManager UserNotificationManager
        {
            get { return m_managerUserNotification; }
        }

        private IProgressIndicator ProgressIndicator
        {
            get { return m_progressindicator; }
        }
        #endregion
    }
}

namespace Syrofen.Garvivik.Validation
{
    /// <summary>
    /// Static range checks for storage node inputs: each failed check appends a notification to the
    /// caller's list and, when inCalculation is true, also throws a ValidationException carrying
    /// the localized message text.
    /// </summary>
    public class StorageValidation
    {
		#region Class Properties
		/// <summary>
		/// Tolerance used both as the lower limit for a usable constant or coefficient and as the
		/// slack allowed on the elevation bounds.
		/// </summary>
		private static double SmallValue = 0.0001;
		/// <summary>
		/// Threshold below which an exponent counts as negative, so that an exponent of exactly
		/// zero (or within rounding of it) passes.
		/// </summary>
		private static double ZeroValue = 1.0e-15;
		#endregion

		#region Public Methods
        /// <summary>
        /// Checks the coefficient and exponent only when the constant term is below SmallValue; a
        /// constant of 0.0001 or more skips both checks entirely.
        /// </summary>
        public static void ValidateVolumeFunction(int scenarioId, int storageNodeId, double constant, double coefficient, double exponent,
                                             InputData inputData, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // For example, constant 0 and coefficient 0.00005 give a coefficient error; constant 0
            // and exponent -0.5 give an exponent error; both can be reported in one call when
            // inCalculation is false.
            if (constant < SmallValue)
            {
				if (coefficient < SmallValue)
				{
					IUserNotification notification = new CalculationUserNotification((int)NotificationCategories.DomainValidation, NotificationLevel.Error, ((int)MessageKeys.ValidationVolumeFunctionCoefficientTooSmall).ToString(),
						"HydraulicsValidationSource", storageNodeId, ((int)PropertyType.VolumeFunctionCoefficient).ToString(CultureInfo.InvariantCulture), scenarioId, new object[] { coefficient }, new Unit[] { Unit.None }, new string[]{null}); 
					userNotificationList.Add(notification);
					// In calculation mode the throw stops the run here, so the exponent check
					// below is not reached after a coefficient error.
					if (inCalculation)
						throw new ValidationException(TextManager.Current[notification.MessageKey]);
				}

				if (exponent < -ZeroValue)
				{
					IUserNotification notification = new CalculationUserNotification((int)NotificationCategories.DomainValidation, NotificationLevel.Error, ((int)MessageKeys.ValidationVolumeFunctionExponentTooSmall).ToString(),
						"HydraulicsValidationSource", storageNodeId, ((int)PropertyType.VolumeFunctionExponent).ToString(CultureInfo.InvariantCulture), scenarioId, new object[] { exponent }, new Unit[] { Unit.None }, new string[] { null });
					userNotificationList.Add(notification);
					if (inCalculation)
						throw new ValidationException(TextManager.Current[notification.MessageKey]);
				}

            }
        }

		/// <summary>
		/// Void space is checked only when it is in use, and must lie in the range greater than 0
		/// and up to 100 percent.
		/// </summary>
		public static void ValidateVoidSpace(int scenarioId, int storageNodeId, bool useVoidSpace, double voidSpace,
                                             IList userNotificationList, bool inCalculation)
        {
            if (useVoidSpace)
            {
                // For example, 0 and 100.5 both fail, while 100 passes; the value and both limits
                // are passed as message arguments in percent.
                if ((voidSpace <= 0.0) || (voidSpace > 100.0))
                {
                    IUserNotification notification = new CalculationUserNotification(7,
                        NotificationLevel.Error, "VoidSpaceInvalid",
                        "HydraulicsValidationSource", storageNodeId, string.Empty, scenarioId,
                        new object[] { voidSpace, 0.0, 100.0 },
                        new Unit[] { Unit.PercentPercent, Unit.PercentPercent, Unit.PercentPercent }, new string[] { "percent", "percent", "percent" });
                    userNotificationList.Add(notification);
                    if (inCalculation)
                        throw new ValidationException(TextManager.Current[notification.MessageKey]);
                }
            }
        }

        /// <summary>
        /// Checks that the initial water surface lies within the wet well, allowing SmallValue of
        /// slack at each end; because the second test is an else-if, at most one of the two errors
        /// is reported per call.
        /// </summary>
        public static void ValidateInitialWSElevation(int scenarioId, int storageNodeId, DomainElementType storageNodeType, double initialElev, double wetWellBottomElev, double wetWellTopElev,
                                                InputData inputData, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // With a bottom of 100 ft, an initial level of 99.99995 passes through the slack,
            // while 99.99 is reported as lower than the bottom.
            if (initialElev < wetWellBottomElev - SmallValue)
            {
                // The node or link name for the storage type is passed as a message argument so
                // the text can say which kind of element is affected.
                string nodeLinkName = DataValidation.GetNodeLinkName(storageNodeType);
                IUserNotification notification = new CalculationUserNotification((int)NotificationCategories.DomainValidation, NotificationLevel.Error, ((int)MessageKeys.ValidationSumpPumpStationInitialElevLowerThanBottomElev).ToString(), 
                    "HydraulicsValidationSource", storageNodeId, ((int)PropertyType.SumpInitialWSElevation).ToString(CultureInfo.InvariantCulture), scenarioId, new object[] { initialElev, nodeLinkName, wetWellBottomElev },
                    new Unit[] { Unit.Feet, Unit.None, Unit.Feet }, new string[] { DataValidation.FormatterNamed("UserDefinedWSElevationType_InitialElevation", numericFormatterMap), null, 
                                                DataValidation.FormatterNamed("Physical_WetWellInvertElevation", numericFormatterMap) });
                userNotificationList.Add(notification);
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[notification.MessageKey]);
            }
            else if (initialElev > wetWellTopElev + SmallValue)
            {
                string nodeLinkName = DataValidation.GetNodeLinkName(storageNodeType);
                IUserNotification notification = new CalculationUserNotification((int)NotificationCategories.DomainValidation, NotificationLevel.Error, ((int)MessageKeys.ValidationSumpPumpStationInitialElevHigherThanTopElev).ToString(), 
                    "HydraulicsValidationSource", storageNodeId, ((int)PropertyType.SumpInitialWSElevation).ToString(CultureInfo.InvariantCulture), scenarioId, new object[] { initialElev, nodeLinkName, wetWellTopElev },
                    new Unit[] { Unit.Feet, Unit.None, Unit.Feet }, new string[] { DataValidation.FormatterNamed("UserDefinedWSElevationType_InitialElevation", numericFormatterMap), null, 
                                                    DataValidation.FormatterNamed("UserDefinedWSElevationType_InitialElevation", numericFormatterMap) });
                userNotificationList.Add(notification);
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[notification.MessageKey]);
            }
        }

        #endregion
    }
}

namespace Syrofen.Garvivik.Validation
{
    /// <summary>
    /// Static checks for a surface storage depth-area curve and for a constant ponded area; errors
    /// follow the same pattern of appending to the caller's list and throwing only when
    /// inCalculation is true.
    /// </summary>
    public class SurfaceStorageValidation
    {
        #region Class Properties
        /// <summary>
        /// Tolerance that lets depths and areas slightly below zero pass as zero.
        /// </summary>
        private static double SmallValue = 0.0001;
        #endregion

        #region Public Methods
        /// <summary>
        /// A curve needs at least two rows; returns false after reporting when there are fewer, and
        /// true otherwise, so callers can skip checks that need a curve.
        /// </summary>
        public static bool ValidateIfThereIsCurve(int scenarioId, ICollectionFieldListManager elevAreaListMan, int nodeId,
                                                  InputData inputData, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            if (elevAreaListMan.Count < 2)
            {
                IUserNotification notification = new CalculationUserNotification((int)NotificationCategories.DomainValidation, NotificationLevel.Error, ((int)MessageKeys.ValidationSurfaceStorageShallBeCurve).ToString(), 
                    "HydraulicsValidationSource", nodeId, ((int)PropertyType.SurfaceElevationAreaList).ToString(CultureInfo.InvariantCulture), scenarioId);
                userNotificationList.Add(notification);
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[notification.MessageKey]);
                // Reached only when inCalculation is false, since the throw above ends the call
                // otherwise.
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Reports a warning, not an error, when the constant ponded area exceeds 1 acre; it never
        /// throws, whatever inCalculation says.
        /// </summary>
        public static void ValidateIfConstantPondedAreaIsTooLarge(int scenarioId, double pondedAreaInAcres, int nodeId,
                                                  InputData inputData, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            if (pondedAreaInAcres > 1.0)
            {
                IUserNotification notification = new CalculationUserNotification((int)NotificationCategories.DomainValidation, NotificationLevel.Warning, ((int)MessageKeys.ValidationSurfaceStorageConstantPondedAreaTooLarge).ToString(), "HydraulicsValidationSource", nodeId, string.Empty, scenarioId, 
                    new object[] { 1.0 }, new Unit[] { Unit.Acres }, new string[] { DataValidation.FormatterNamed("SurfaceConstantAreaType_SurfaceConstantArea", numericFormatterMap) });
                userNotificationList.Add(notification);
            }
        }

        /// <summary>
        /// Runs the row-count check first and checks depths and areas only when the curve has at
        /// least two rows.
        /// </summary>
        public static void Validate(int scenarioId, ICollectionFieldListManager elevAreaListMan, int nodeId,
                                                  InputData inputData, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            if (ValidateIfThereIsCurve(scenarioId, elevAreaListMan, nodeId,
                                                  inputData, userNotificationList, numericFormatterMap, inCalculation))
            {
                int rowCount = elevAreaListMan.Count;

                IField surfaceDepthAreaListDepth = elevAreaListMan.Field("SurfaceDepthAreaList_Depth");
                IField surfaceDepthAreaListArea = elevAreaListMan.Field("SurfaceDepthAreaList_Area");

                // Each field's values come back as a dictionary, which ValidationUtility turns
                // into a double array for the row-by-row checks.
                IDictionary depthHash = surfaceDepthAreaListDepth.GetValues();
                IDictionary areaHash = surfaceDepthAreaListArea.GetValues();

                double[] depths = ValidationUtility.GetValuesFromHashtable(depthHash);

                double[] areas = ValidationUtility.GetValuesFromHashtable(areaHash);

                // The depth and area arrays are paired by index, so row i of one is checked
                // together with row i of the other.
                ValidateDepthArea(scenarioId, depths, areas, nodeId,
                                                  inputData, userNotificationList, numericFormatterMap, inCalculation);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Checks order, sign and the first-row area of a depth-area curve; areas must have at
        /// least as many entries as depths, because both are indexed by the same i.
        /// </summary>
        public static void ValidateDepthArea(int scenarioId, double[] depths, double[] areas, int nodeId,
                                                  InputData inputData, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // the depth must be given in ascending order
            if (!ValidationUtility.CheckDataInAscendingOrder(depths))
            {
                IUserNotification notification = new CalculationUserNotification((int)NotificationCategories.DomainValidation, NotificationLevel.Error, ((int)MessageKeys.ValidationSurfaceStorageDepthAreaMustInAscendingOrder).ToString(), 
                    "HydraulicsValidationSource", nodeId, ((int)PropertyType.SurfaceElevationAreaList).ToString(CultureInfo.InvariantCulture), scenarioId);
                userNotificationList.Add(notification);
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[notification.MessageKey]);
            }

            // Each row is checked for a negative depth and a negative area separately, so one row
            // can add two errors when inCalculation is false.
            for (int i = 0; i < depths.Length; i++)
            {
                // For example, a depth of -0.00005 passes within the tolerance, while -0.001 is
                // reported.
                if (depths[i] < -SmallValue)
                {
                    IUserNotification notification = new CalculationUserNotification((int)NotificationCategories.DomainValidation, NotificationLevel.Error, ((int)MessageKeys.ValidationSurfaceStorageDepthNegative).ToString(), 
                        "HydraulicsValidationSource", nodeId, ((int)PropertyType.ElevationAreaDepth).ToString(CultureInfo.InvariantCulture), scenarioId, new object[] { depths[i] }, new Unit[] { Unit.Feet }, new string[] { DataValidation.FormatterNamed("SurfaceDepthAreaList_Depth", numericFormatterMap) });
                    userNotificationList.Add(notification);
                    if (inCalculation)
                        throw new ValidationException(TextManager.Current[notification.MessageKey]);
                }

                // Areas are in acres, which is the unit given for the message argument.
                if (areas[i] < -SmallValue)
                {
                    IUserNotification notification = new CalculationUserNotification((int)NotificationCategories.DomainValidation, NotificationLevel.Error, ((int)MessageKeys.ValidationSurfaceStorageAreaNegative).ToString(), 
                        "HydraulicsValidationSource", nodeId, ((int)PropertyType.ElevationAreaArea).ToString(CultureInfo.InvariantCulture), scenarioId, new object[] { areas[i] }, new Unit[] { Unit.Acres }, new string[] { DataValidation.FormatterNamed("SurfaceDepthAreaList_Area", numericFormatterMap) });
                    userNotificationList.Add(notification);
                    if (inCalculation)
                        throw new ValidationException(TextManager.Current[notification.MessageKey]);
                }

                // the first area shall not to be greater than 1 acre
                if (i == 0 && areas[i] > 1.0)
                {
                    // The calculation options of the active scenario are read to find the engine
                    // type, because this warning is only raised for one engine setting.
                    IScenario scenario = (inputData.DomainDataSet.ScenarioManager.Element(inputData.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario);
                    int calcOptionId = scenario.CalculationOptionsID(DynamicDomainHelper.GetCalcOptionEngineName(inputData.DomainDataSet));
                    ICalculationOptionsManager calcOptionManager = inputData.DomainDataSet.ScenarioManager.CalculationOptionsManager(DynamicDomainHelper.GetCalcOptionEngineName(inputData.DomainDataSet));
                    IField engineTypeField = calcOptionManager.CalculationOptionsField("EngineType");
                    CivilStormDynamicEngine_EngineTypeEnum engineTypeValue = (CivilStormDynamicEngine_EngineTypeEnum)engineTypeField.GetValue(calcOptionId);

                    // The warning is raised only when the engine type value is 0; for any other
                    // engine type a first area above 1 acre is accepted without a message.
                    if (engineTypeValue == 0)
                    {
                        IUserNotification notification = new CalculationUserNotification((int)NotificationCategories.DomainValidation, NotificationLevel.Warning, ((int)MessageKeys.ValidationSurfaceStorageFullPipeFlowFirstAreaTooLarge).ToString(), 
                            "HydraulicsValidationSource", nodeId, string.Empty, scenarioId, new object[] { 1.0 }, new Unit[] { Unit.Acres }, new string[] { DataValidation.FormatterNamed("SurfaceDepthAreaList_Area", numericFormatterMap) });
                        userNotificationList.Add(notification);
                    }
                }
            }
        }
        #endregion
    }
}

namespace Syrofen.Garvivik.Validation
{
    /// <summary>
    /// UpstreamGroundDownstreamLinkInvertValidation derives from UpstreamGroundDownstreamLinkInvertValidationBase. Collects link inverts 
    /// from the conduit and channel input data.
    /// </summary>
    public class UpstreamGroundDownstreamLinkInvertValidation : UpstreamGroundDownstreamLinkInvertValidationBase
    {
        /// <summary>
        /// Passes every dependency to the base class unchanged; this class only supplies the invert
        /// and label lookups.
        /// </summary>
        public UpstreamGroundDownstreamLinkInvertValidation(DomainNetworkElementInput networkinput,
                                                      SupportElementElementInput supportinput,
                                                      InputData inputData,
                                                      IUserNotificationManager userNotificationMan, 
                                                      IDictionary numericFormatterMap, License license)
            :
            base(networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)
        {

        }
                
        /// <summary>
        /// Any link that is not a conduit is read from the channel data, so every non-conduit link
        /// must have an entry there.
        /// </summary>
        protected override double GetLinkInvertAtNode(int linkId, int nodeId)
        {
            DomainElementType linkType = InputData.GetDomainElementType(linkId);
            if (linkType == DomainElementType.ConduitElementManager)
                return InputData.ConduitControlStructureData.GetConduitInvertAtNodeForParsing(linkId, nodeId);
            else
                return InputData.ChannelControlStructureData.GetChannelInvertAtNodeForParsing(linkId, nodeId);
        }

        /// <summary>
        /// Labels come from the input data for both nodes and links, since the same method names
        /// the link that sets the highest invert.
        /// </summary>
        protected override string GetLinkOrNodeLabel(int linkOrNodeId)
        {
           return InputData.GetNodeOrLinkLabel(linkOrNodeId);
        }
    }
    
    /// <summary>
    /// UpstreamGroundDownstreamLinkInvertValidationBase validates that the ground elevation of an upstream node is not less than the highest link invert of its downstream links. If this canNOT be satisfied, then 
    /// an error is reported to the user. Manholes are only checked if they are NOT bolted.  
    /// </summary>
    public abstract class UpstreamGroundDownstreamLinkInvertValidationBase : HydraulicValidationBase
    {
        /// <summary>
        /// Keyed by node id: the highest invert of any link downstream of that node, as found while
        /// walking the branches.
        /// </summary>
        private IDictionary nodeIdDownstreamHighestInvertMap;
        /// <summary>
        /// Keyed by node id: the id of the link that set the value in
        /// nodeIdDownstreamHighestInvertMap.
        /// </summary>
        private IDictionary nodeIdDownstreamHighestLinkIdMap;
        #region Public Methods
        public UpstreamGroundDownstreamLinkInvertValidationBase(DomainNetworkElementInput networkinput,
                                                       SupportElementElementInput supportinput,
                                                       InputData inputData,
                                                       IUserNotificationManager userNotificationMan, 
                                                       IDictionary numericFormatterMap, License license)
            :
            base(networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)
        {
            this.InitializeNotifications(32);
        }
        
        /// <summary>
        /// Walks every branch of the parsed network and throws a ValidationException after passing
        /// the collected notifications to the manager if any were raised.
        /// </summary>
        public void Validate(IHFLDNetworkParser netParser)
        {
         
            try
            {
                // The maps are rebuilt on every call, so results from an earlier call never seed
                // this one.
                nodeIdDownstreamHighestInvertMap = new Hashtable(netParser.NumberOfNodes);
                nodeIdDownstreamHighestLinkIdMap = new Hashtable(netParser.NumberOfNodes);
                // Branches are visited in index order 0 up to NumberOfBranches - 1; a branch can
                // only reuse the running invert of a downstream branch that was visited earlier.
                for (int i = netParser.NumberOfBranches, j = 0; j < i; j++)
                {
                    IHBranch br = netParser.GetBranch(j);
                    ValidateOneBranch(br);
                }
            }
            finally
            {
                // Running in finally means the notifications collected so far are still handed
                // over if a branch throws; if any exist, this throw replaces the exception from
                // the loop.
                if (this.UserNotifications.Count > 0)
                {
                    this.UserNotificationManager.AddRange(this.UserNotifications);
                    // Clearing after AddRange keeps a later call from adding the same
                    // notifications a second time.
                    this.UserNotifications.Clear();
                    throw new ValidationException("NetworkError");
                }
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// ValidateOneBranch, validate from downstream node to upstream node.
        /// </summary>
        /// <param name="br"></param>
        private void ValidateOneBranch(IHBranch br)
        {
            // Branch nodes run from upstream at index 0 to downstream at the last index, and link
            // i joins node i to node i + 1.
            int numberOfNodes = br.NumberOfNodes;

            // a branch with FLAP gate may have only one node
            if (numberOfNodes == 1)
                return;

            // The last node is not checked here; it only supplies the starting invert when an
            // earlier branch has already recorded it.
            int downstreamNodeId = br.GetNodeID(numberOfNodes - 1); //the last node of a branch
            // The very low start value lets the first link's invert replace it, and the link id
            // stays -1 until a link is taken.
            double downstreamHighestInvert = -9.0e20; // a very large negative number as a initial value
            int downstreamHighestInvertLinkId = -1; // downstream link ID with highest invert
            // When the downstream node was seen upstream in an earlier branch, its recorded
            // highest invert and link carry on into this branch.
            if (nodeIdDownstreamHighestInvertMap.Contains(downstreamNodeId))
            {
                downstreamHighestInvert = (double)nodeIdDownstreamHighestInvertMap[downstreamNodeId];
                downstreamHighestInvertLinkId = (int)nodeIdDownstreamHighestLinkIdMap[downstreamNodeId];
            }

            // loop from the second node end, to the first node  (note -- the second node end is the last but one index, the first node end is index 0, the first link is index 0)
            for (int i = numberOfNodes - 2; i >= 0; --i)
            {
                // For nodes A, B, C with links A-B at 100/99 ft and B-C at 98/97 ft, B is compared
                // with 98 ft and then A with 100 ft.
                ValidateOneNode(br, i, ref downstreamHighestInvert, ref downstreamHighestInvertLinkId);
            }
        }

        /// <summary>
        /// Returns the higher of the link's two end inverts, so a link is judged by its higher end
        /// whichever way it slopes.
        /// </summary>
        private double GetLinkHighestInvert(IHBranch br, int linkIndex)
        {
            int linkId = br.GetEdgeID(linkIndex);
            int upNodeId = br.GetNodeID(linkIndex);
            int downNodeId = br.GetNodeID(linkIndex + 1);
            double upInvert = GetLinkInvertAtNode(linkId, upNodeId);
            double downInvert = GetLinkInvertAtNode(linkId, downNodeId);
            return (upInvert > downInvert ? upInvert : downInvert);
        }

        /// <summary>
        /// Updates the running highest downstream invert with the link just below this node,
        /// records it for the node, then checks the node's rim against it; the ref parameters carry
        /// the running value up the branch.
        /// </summary>
        private void ValidateOneNode(IHBranch br, int nodeIndex, ref double downstreamHighestInvert,
                                                   ref int downstreamHighestInvertLinkId)
        {
            int nodeId = br.GetNodeID(nodeIndex);
            int linkId = br.GetEdgeID(nodeIndex);

            // Node index and link index coincide: link nodeIndex leaves node nodeIndex in the
            // downstream direction.
            double linkHighestInvert = GetLinkHighestInvert(br, nodeIndex);
            if (linkHighestInvert > downstreamHighestInvert)
            {
                downstreamHighestInvert = linkHighestInvert;
                downstreamHighestInvertLinkId = linkId;
            }

            // Hashtable.Add throws ArgumentException for a key already present, so a node may
            // appear as a non-last node in only one branch per call.
            nodeIdDownstreamHighestInvertMap.Add(nodeId, downstreamHighestInvert);
            nodeIdDownstreamHighestLinkIdMap.Add(nodeId, downstreamHighestInvertLinkId);
            
            // for manholes
            DomainElementType nodeType = InputData.GetDomainElementType(nodeId);
            // Manholes are checked only when not bolted; catch basins below are checked in every
            // case.
            if (nodeType == DomainElementType.ManholeElementManager && !NetworkInput.ManholeElementInput().Physical_IsBolted(nodeId))
            {
                // A rim below the highest downstream invert is reported; a rim exactly equal to it
                // passes.
                double rim = InputData.GetManholeOrCatchbasinRimElevation(nodeId);
                if (rim < downstreamHighestInvert)
                {
                    // The message names the link that set the highest invert, by label and by id,
                    // so the user can find the link responsible.
                    string message = TextManager.Current["hmv.DownstreamLinkLabelLinkOrNodeLabelIDDownstreamHighestInvertLinkId", GetLinkOrNodeLabel(downstreamHighestInvertLinkId),
                                                                  downstreamHighestInvertLinkId.ToString(CultureInfo.InvariantCulture)];
                    IUserNotification notification = new CalculationUserNotification((int)NotificationCategories.DomainValidation, NotificationLevel.Error, ((int)MessageKeys.ValidationGroundElevationHigherThanDownstreamLinkInvert).ToString(), 
                                                            "HydraulicsValidationSource", nodeId, string.Empty, ScenarioId, new object[] { rim, message, downstreamHighestInvert }, 
                                                            new Unit[] { Unit.Feet, Unit.None, Unit.Feet }, new string[] { DataValidation.FormatterNamed("Physical_RimElevation", this.NumericFormatterMap), null, DataValidation.FormatterNamed("Physical_RimElevation", this.NumericFormatterMap)}); 
                    UserNotifications.Add(notification);
                }
            }

            // for catch basin
            else if (nodeType == DomainElementType.CatchBasinElementManager)
            {
                // Same test and arguments as for manholes, but with the catch basin message key.
                double rim = InputData.GetManholeOrCatchbasinRimElevation(nodeId);
                if (rim < downstreamHighestInvert)
                {
                    string message = TextManager.Current["hmv.DownstreamLinkLabelLinkOrNodeLabelIDDownstreamHighestInvertLinkId", GetLinkOrNodeLabel(downstreamHighestInvertLinkId), 
                                                                  downstreamHighestInvertLinkId.ToString(CultureInfo.InvariantCulture)];
                    IUserNotification notification = new CalculationUserNotification((int)NotificationCategories.DomainValidation, NotificationLevel.Error, ((int)MessageKeys.ValidationCatchmentElevationHigherThanDownstreamLinkInvert).ToString(), 
                                                            "HydraulicsValidationSource", nodeId, string.Empty, ScenarioId, new object[] { rim, message, downstreamHighestInvert },
                                                            new Unit[] { Unit.Feet, Unit.None, Unit.Feet }, new string[] { DataValidation.FormatterNamed("Physical_RimElevation", this.NumericFormatterMap), null, DataValidation.FormatterNamed("Physical_RimElevation", this.NumericFormatterMap) }); 
                    UserNotifications.Add(notification);
                }
            }
        }
        #endregion

        #region Abstract Methods
        /// <summary>
        /// Must return the invert of the given link at the given end node; ValidateOneNode compares
        /// rims against these values.
        /// </summary>
        protected abstract double GetLinkInvertAtNode(int linkId, int nodeId);
        /// <summary>
        /// Must return a label for either a node or a link id, since it is called with the id of
        /// the highest-invert link.
        /// </summary>
        protected abstract string GetLinkOrNodeLabel(int linkOrNodeId);
        #endregion
    }
}
