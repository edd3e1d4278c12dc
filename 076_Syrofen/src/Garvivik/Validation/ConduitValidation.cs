/*
 * Checks one conduit at a time for input problems before a hydraulic run and records each problem
 * as a user notification. Two entry points choose the conduit: they set the current id and clear
 * the per-conduit caches, and the private checks then read that conduit's length, cross section,
 * roughness, culvert setup, losses, inverts, loops and control structures. Public static helpers
 * hold the numeric rules and can be reused elsewhere; when their inCalculation flag is set they
 * throw ValidationException after adding the notification. Some checks rely on state left by
 * earlier ones in the same pass, such as the stored station array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Garvivik.Validation
{
	/// <summary>
	/// Uses networkinput, supportinput, inputData, scenarioId, UserNotifications and
	/// NumericFormatterMap, which are not declared in this class and so come from
	/// HydraulicValidationBase. Each private check adds to the UserNotifications list that the
	/// active entry point has just set.
	/// </summary>
	public class ConduitValidation : HydraulicValidationBase
	{
		/// <summary>
		/// Element id of the conduit being checked. Each entry point sets it before any check runs,
		/// and every lazy property and helper reads it, either directly or through ID.
		/// </summary>
		int id;
		/// <summary>
		/// Cached conduit element for id. The ConduitElement property fills it on first use, and
		/// both entry points set it to null so that a new id is looked up again.
		/// ValidateCatalogPipeMannings and ValidateControlStructure read this field directly, so
		/// they depend on ConduitElement having been read earlier in the same pass.
		/// </summary>
		private Syrofen.Domain.ModelingObjects.Dynamic.ConduitElement conduitEle = null;
		private Syrofen.Domain.ModelingObjects.Dynamic.ConduitShapeObject conduitShapeObj = null;
		/// <summary>
		/// Like the element and shape caches, this cache is cleared by both entry points, so it
		/// only holds the type object of the current conduit.
		/// </summary>
		private Syrofen.Domain.ModelingObjects.Dynamic.ConduitTypeObject conduitTypeObj = null;
		Syrofen.Support.Support.IField archDataTypeField;
        /// <summary>
        /// Calculation options whose EngineType field is read once, by the EngineType property.
        /// </summary>
        Syrofen.Domain.ICalculationOptions calcOptions;
		/// <summary>
		/// Maps each element id to its DomainElementType. It is captured once in the constructor,
		/// and ValidateConduitInvertToAdjacentNode switches on it to choose the invert rule for the
		/// node type.
		/// </summary>
		IDictionary elementIdTypeTable;
		/// <summary>
		/// Passed unchanged to LinkValidation.ValidateLinkSlope when ValidateInverts checks the
		/// slope.
		/// </summary>
		Hashtable linkIdParserUISameDirectionTable; 
        
        /// <summary>
        /// Runner whose CulvertCalculator performs the detailed culvert check. It may be null, and
        /// in that case ValidateCulvert skips the call.
        /// </summary>
        IHydrologyHydraulicsRunner m_calculatorDrainageMaster = null;
		/// <summary>
		/// Engine setting cached by EngineType. The separate flag on the next line marks whether it
		/// has been read, so any enum value, including the default one, can be cached.
		/// </summary>
		CivilStormDynamicEngine_EngineTypeEnum engineType;
		bool engineTypeFound = false;
		/// <summary>
		/// Stations of the generic conduit last read by ValidateGenericConduit, in meters.
		/// ValidateOverBankChannelType checks the bank stations against this array, so it relies on
		/// ValidateConduitSize having run earlier in the same Validate call.
		/// </summary>
		double[] stations;
        
        /// <summary>
        /// Tolerance of 0.01, in the units of whatever value it is compared with. It sets the
        /// minimum link length for the slope check, the minimum bottom radius and triangle height,
        /// and the slack allowed when the left bank station lies past the right one.
        /// </summary>
        private const double SmallValue = 0.01;

        /// <summary>
        /// Stores the collaborators and takes the element id-to-type table once. The table is not
        /// reloaded later, so node types are read from the table as it stood when this object was
        /// built.
        /// </summary>
        public ConduitValidation(DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, ICalculationOptions calcOptions, InputData inputData, IHydrologyHydraulicsRunner hhRunner, Hashtable linkIdParserUISameDirectionTable, IUserNotificationManager userNotificationMan, IDictionary numericFormatterMap, License license)
            : base(networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)
		{
			elementIdTypeTable = networkinput.DomainDataSet.DomainElementIdTable(false);
			this.linkIdParserUISameDirectionTable = linkIdParserUISameDirectionTable;
            m_calculatorDrainageMaster = hhRunner;
            InitializeNotifications(32);
            this.calcOptions = calcOptions;

		}

		string Label
		{
			get
			{
				return ConduitElement.Label;
			}
		}

		/// <summary>
		/// Looks up the conduit element for id on first access and returns the cached object
		/// afterwards; the cast assumes the manager returns the dynamic ConduitElement type.
		/// </summary>
		Syrofen.Domain.ModelingObjects.Dynamic.ConduitElement ConduitElement
		{
			get
			{
				if (conduitEle == null)
					conduitEle = (Syrofen.Domain.ModelingObjects.Dynamic.ConduitElement)networkinput.DomainDataSet.ConduitElementManager.Element(id);

				return conduitEle;
			}
		}

		Syrofen.Domain.ModelingObjects.Dynamic.ConduitShapeObject ConduitShapeObject
		{
			get
			{
				if (conduitShapeObj == null)
					conduitShapeObj = ConduitElement.ConduitShapeObject();

				return conduitShapeObj;
			}
		}

        /// <summary>
        /// Fetches the conduit's type object on first use. ValidateCulvert casts it to the catalog
        /// form, but only when the conduit type is CatalogConduit.
        /// </summary>
        Syrofen.Domain.ModelingObjects.Dynamic.ConduitTypeObject ConduitTypeObject
        {
            get
            {
                if (conduitTypeObj == null)
                    conduitTypeObj = ConduitElement.ConduitTypeObject();

                return conduitTypeObj;
            }
        }

        /// <summary>
        /// May return null; ValidateCulvert tests for that before it asks for the culvert
        /// calculator.
        /// </summary>
        IHydrologyHydraulicsRunner DrainageMasterCalculator
        {
            get
            {
                return m_calculatorDrainageMaster;
            }
        }

        Syrofen.Support.Support.IField ArchDataTypeField
        {
            get
            {
                if (archDataTypeField == null)
                    archDataTypeField = networkinput.DomainDataSet.ConduitElementManager.DomainElementField("ArchDataType", "Physical");

                return archDataTypeField;
            }
        }

        /// <summary>
        /// Reads the EngineType option of the calculation options element on first use and keeps it
        /// for the life of this object. Every conduit checked by one instance therefore sees the
        /// same engine. ValidateLocalPipe uses it to flag diversion links and pipe-arch shapes when
        /// the explicit engine is selected.
        /// </summary>
        CivilStormDynamicEngine_EngineTypeEnum EngineType
        {
            get
            {
                if (engineTypeFound == false)
                {
                    Syrofen.Support.Support.IField engineTypeField = calcOptions.CalculationOptionsField("EngineType");
                    int modelingElementId=calcOptions.Id;
                    engineType = (CivilStormDynamicEngine_EngineTypeEnum)engineTypeField.GetValue(modelingElementId);
                    engineTypeFound = true;
                   
                }
                return engineType;
            }
        }

        /// <summary>
        /// Does nothing. Checks run only through Validate(int, IList) and
        /// ValidateConduitInvertsSlopeAndCulvert, which both need a conduit id and a target list.
        /// </summary>
        public override void Validate()
        {
		}

        /// <summary>
        /// Runs the full set of checks for one conduit, passing false for inCalculation so that the
        /// static rules add notifications instead of throwing. The order matters: the size check
        /// gates everything after it, the stored stations from the size check feed the overbank
        /// roughness check, and node-based checks come last.
        /// </summary>
        public void Validate(int id, IList userNotificationList)
        {
            // Points the base list at the caller's list, so every notification added by the
            // helpers, including those added through the userNotificationList parameter, ends up
            // in that one list.
            base.UserNotifications = userNotificationList;
            
            // Clears the three caches so the lazy properties fetch objects for the new id instead
            // of returning those of the previously checked conduit.
            conduitEle = null;
            conduitShapeObj = null;
            conduitTypeObj = null;
            this.id = id;

            // The length check runs first and does not depend on the result of any other check.
            ValidateConduitLength();

            // A conduit type other than catalog or user-defined stops the pass here, since the
            // later checks read type-specific data. A broken catalog reference still returns true,
            // so the remaining checks still run for that conduit.
            if (ValidateConduitSize() == false)
                return;
            ValidateNumberOfBarrelsInOneConduit();
            ValidateConduitManningNumbers(userNotificationList);
            
            // The culvert check runs before the node activity test, so it runs even when an end
            // node is missing or inactive.
            ValidateCulvert(false);
            ValidateEntranceExitLoss();

            // The invert, loop, control-structure and infiltration checks need both end nodes to
            // exist and be active. If either fails, they are skipped and only the inactive-node
            // notification remains.
            if (ValidateActiveUpAndDownStreamNodes())
            {
                ValidateInverts(false);
                ValidateLoopedConduit();
                ValidateControlStructure();
                ValidateConduitInfiltration();
            }

        }

        /// <summary>
        /// Rechecks inverts, slope and culvert setup for one conduit during a calculation. With
        /// inCalculation true, the first failing static rule adds its notification and throws
        /// ValidationException. The finally block still copies everything gathered so far into the
        /// caller's list before the exception leaves this method.
        /// </summary>
        public void ValidateConduitInvertsSlopeAndCulvert(int conduitId, IList userNotificationList)
        {
            try
            {
                // Starts a fresh base list so the list of a previous Validate call is left
                // untouched; this method only adds to the caller's list.
                base.UserNotifications = new ArrayList();
                conduitEle = null;
                conduitShapeObj = null;
                conduitTypeObj = null;
                this.id = conduitId;
                
                // Inverts are checked before the culvert. If an invert rule throws, the culvert
                // check does not run for this call.
                ValidateInverts(true);
                ValidateCulvert(true);
            }
            finally
            {
                // Copies by index so the caller receives the notifications in the order they were
                // raised. When nothing was raised, the caller's list is left as it was.
                if (base.UserNotifications.Count > 0)
                {
                    for (int userNotificationIndex = 0; userNotificationIndex < base.UserNotifications.Count; userNotificationIndex++)
                        userNotificationList.Add(base.UserNotifications[userNotificationIndex]);
                }
            }
        }

        /// <summary>
        /// Returns the user-entered length when the link marks its length as user defined, and
        /// otherwise the scaled length of the drawn geometry. ValidateConduitLength and the slope
        /// in ValidateInverts both call this method, so both use the same length.
        /// </summary>
        private double GetLength()
        {
            double length;
            if (NetworkInput.BaseLinkInput().Physical_IsUserDefinedLength(ID))
                length = NetworkInput.BaseLinkInput().Physical_UserDefinedLength(ID);
            else
                length = NetworkInput.ConduitElementInput().HMIGeometryScaledLength(ID);
            return length;
        }

        /// <summary>
        /// Hands the length to the shared link rule with the conduit element type and inCalculation
        /// false.
        /// </summary>
        private void ValidateConduitLength()
        {
            double length = GetLength();
            
            LinkValidation.ValidateLength(scenarioId, id, length, DomainElementType.ConduitElementManager, inputData, base.UserNotifications, base.NumericFormatterMap, false);

        }
        
        /// <summary>
        /// Splits on conduit type. Catalog conduits are checked against their referenced class
        /// size, and user-defined conduits against their own shape fields. The return value tells
        /// Validate whether to go on.
        /// </summary>
        private bool ValidateConduitSize()
        {
            ConduitTypeEnum conduitType=NetworkInput.ConduitElementInput().ConduitType(ID);
            

            if (conduitType==ConduitTypeEnum.CatalogConduit)
            {
                // A catalog conduit refers to a catalog entry by id and to one class size inside
                // it by the guid string stored in CatalogPipeType_CatalogPipeSize.
                int conduitTypeCatalogPipeID = NetworkInput.ConduitElementInput().CatalogPipeType_CatalogPipeID(ID);

                Syrofen.Support.Support.IField conduitTypeCatalogPipeSize = networkinput.DomainDataSet.FieldManager.DomainElementField("CatalogPipeType_CatalogPipeSize", "Physical", "Conduit");
                string classSize = (string)conduitTypeCatalogPipeSize.GetValue(ID);

                // Dimension checks run only when the catalog exists and, for shapes other than
                // irregular closed sections, exactly one class-size row matches the guid. That is
                // what lets ValidateCatalogPipe read row[0] without a count check.
                bool catalogPipeExists = ValidateIfConduitReferencedPipeCatalogExist(scenarioId, networkinput, id, conduitTypeCatalogPipeID, classSize, UserNotifications, false);
                if (catalogPipeExists)
                    ValidateCatalogPipe(conduitTypeCatalogPipeID, classSize);
                // Returns true even when the catalog reference is broken, so Validate still runs
                // the remaining checks for this conduit.
                return true;
            }
            if (conduitType==ConduitTypeEnum.UserDefined)
            {
                ValidateLocalPipe();
                return true;
            }
            else
            {
                // Any other conduit type is reported as an error, and returning false makes
                // Validate stop for this conduit.
                HydraulicValidationBase.CreateUserNotification(scenarioId, ID, NotificationLevel.Error, MessageKeys.CalculationSetupUsedForValidationUnknownEngineType, UserNotifications, false);
                return false;
            }
        }

        /// <summary>
        /// Checks the cross section of a user-defined conduit. Each shape case reads only the
        /// dimensions it uses. Cases that run a complete check of their own return at once, while
        /// the others fall through to the shared rise/span check at the end. Shapes that reach the
        /// default case skip that shared check.
        /// </summary>
        private void ValidateLocalPipe()
        {
            bool validateRiseSpan = true;
            double localPipeSpan = 0;
            double localPipeRise = 0;
            

            // Reads the diverted-link flag for this conduit. Under the explicit engine, a diverted
            // link adds a Caution rather than an error, and no other check depends on it.
            Syrofen.Support.Support.IField diversionLinkField = NetworkInput.DomainDataSet.FieldManager.DomainElementField("Physical_IsDivertedLink", 4, (int)DomainElementType.ConduitElementManager);
            bool isDiversionLink = (bool)diversionLinkField.GetValue(ID);
            if (isDiversionLink)
                if (EngineType == CivilStormDynamicEngine_EngineTypeEnum.DynamicEngine_EngineType_Explicit)
                    CreateExplictEngineOnlySupportsDiversionLink(ID, UserNotifications, false);

            ConduitShapeEnum conduitShape = ConduitElement.ConduitShape;
            switch (conduitShape)
            {
                case ConduitShapeEnum.CircularConduitType:
                    // Circular conduits are judged by diameter alone. They return before the
                    // shared rise/span check, because span and rise are still 0 at that point and
                    // would be flagged.
                    double diameter = NetworkInput.ConduitElementInput().ConduitDiameter(ID);
                    ValidateLocalCircularDiameter(scenarioId, id, diameter, UserNotifications, NumericFormatterMap, false);
                    return;
                case ConduitShapeEnum.Elliptical:
                    localPipeSpan = NetworkInput.ConduitElementInput().ConduitSpan(ID);
                    localPipeRise = NetworkInput.ConduitElementInput().ConduitRise(ID);
                    break;
                case ConduitShapeEnum.PipeArchConduitType:
                    // Pipe-arch sections get no dimension check in this method. Under the explicit
                    // engine they add an error, and they always return before the shared rise/span
                    // check.
                    if (EngineType == CivilStormDynamicEngine_EngineTypeEnum.DynamicEngine_EngineType_Explicit)
                        CreateExplictEngineOnlySupportRiseSpanArch(ID, UserNotifications, false);
                    return;
                // These shapes are sized by both span and rise. Both values are checked against
                // the 0.001 floor in ValidateLocalRiseSpan at the end.
                case ConduitShapeEnum.Arch:
                case ConduitShapeEnum.BoxConduitType:
                case ConduitShapeEnum.HorizontalEllipse:
                case ConduitShapeEnum.VerticalEllipse:
                case ConduitShapeEnum.MineSubsidence:
                    localPipeSpan = NetworkInput.ConduitElementInput().ConduitSpan(ID);
                    localPipeRise = NetworkInput.ConduitElementInput().ConduitRise(ID);
                    break;
                case ConduitShapeEnum.Modified_Basket_Handle:
                    localPipeSpan = NetworkInput.ConduitElementInput().ConduitSpan(ID);
                    localPipeRise = NetworkInput.ConduitElementInput().ConduitRise(ID);
                    // A modified basket handle also needs a rise of at least half the span, and
                    // the shared rise/span check then still runs. Example: span 4 and rise 1.9
                    // fail, since 1.9 < 2.0.
                    ValidateModifiedBasketHandle(scenarioId, ID, localPipeRise, localPipeSpan, UserNotifications, NumericFormatterMap, false);
                    break;
                case ConduitShapeEnum.EggShapedNotStriped:
                case ConduitShapeEnum.ConcreteD_Sloped:
                case ConduitShapeEnum.HorstohomaPipe:
                case ConduitShapeEnum.Inverted_Semi_Circular:
                case ConduitShapeEnum.SemiCircularConduitType:
                case ConduitShapeEnum.SemiEllipseConduitType:
                case ConduitShapeEnum.Straight_Sided_Pipe:
                    // Span stays 0 for these seven shapes. GetIfConduitNeedToValidateSpan excludes
                    // exactly these seven shapes, so the zero span raises no span error and only
                    // the rise is judged.
                    localPipeRise = NetworkInput.ConduitElementInput().ConduitRise(ID);
                    break;
                case ConduitShapeEnum.TrapezoidalConduitType:
                    // Trapezoidal, generic and irregular closed sections are judged by their own
                    // data checks, and they return before the shared rise/span check.
                    ValidateTrapezoidalConduit();
                    return;
                case ConduitShapeEnum.GenericConduitType:
                    ValidateGenericConduit();
                    return;
                case ConduitShapeEnum.IrregularClosedSectionType:
                    ValidateIrregularClosedSectionType();
                    return;
                case ConduitShapeEnum.RectangularRoundChannel:
                    localPipeSpan = NetworkInput.ConduitElementInput().ConduitSpan(ID);
                    localPipeRise = NetworkInput.ConduitElementInput().ConduitRise(ID);
                    // Switches the field to meters before reading, so the radius is compared with
                    // SmallValue in meters. ValidateRectangularRoundChannelRadius then also
                    // requires it to reach half the span.
                    Syrofen.Support.Support.IField bottomCurveField = networkinput.DomainDataSet.ConduitElementManager.DomainElementField("RectRoundChannelType_RectBottomRadius", "Physical");
                    ((IUnitizedField)bottomCurveField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                    double radius = (double)bottomCurveField.GetValue(id);
                    ValidateRectangularRoundChannelRadius(scenarioId, id, radius, localPipeSpan, UserNotifications, NumericFormatterMap, false);
                    break;
                case ConduitShapeEnum.RectangularTriangularChannel:
                    // Reads span and rise from the element itself rather than from the input
                    // reader. The triangle height has to be at least SmallValue and no larger than
                    // the rise.
                    localPipeSpan = ConduitElement.ConduitSpan;
                    localPipeRise = ConduitElement.ConduitRise;
                    Syrofen.Support.Support.IField triangleHeightField = networkinput.DomainDataSet.ConduitElementManager.DomainElementField("RectTriangleChannelType_RectTriangleTriangleHeight", "Physical");
                    ((IUnitizedField)triangleHeightField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                    double triangleHeight = (double)triangleHeightField.GetValue(id);
                    ValidateRectangularTriangularChannelTriangleHeight(scenarioId, id, localPipeRise, triangleHeight, UserNotifications, NumericFormatterMap, false);
                    break;
                case ConduitShapeEnum.PowerFunctionChannel:
                    localPipeSpan = ConduitElement.ConduitSpan;
                    localPipeRise = ConduitElement.ConduitRise;
                    // The exponent is read without setting a unit and is flagged when it is below
                    // 1. Span and rise are still checked afterwards.
                    Syrofen.Support.Support.IField powerExponentField = networkinput.DomainDataSet.ConduitElementManager.DomainElementField("PowerChannelType_PowerExponenet", "Physical");
                    double powerExponent = (double)powerExponentField.GetValue(id);
                    ValidatePowerFunctionChannelPowerExponent(scenarioId, id, powerExponent, UserNotifications, NumericFormatterMap, false);
                    break;
                default:
                    
                    // Unsupported conduit type found issue an error message
                    if (conduitShape == ConduitShapeEnum.Undefined)
                    {
                        // The notification carries no values or formatters, because an undefined
                        // shape has no dimension to report.
                        Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
                            3,
                            NotificationLevel.Error,
                            "NoConduitShapeSpecified",
                            "HydraulicsValidationSource",
                            id,
                            string.Empty,
                            scenarioId,
                            new object[] { },
                            new Unit[] { },
                            new string[] { });

                        UserNotifications.Add(userNotification);
                    }

                    // Every shape that reaches the default case skips the shared rise/span check,
                    // whether or not a notification was added above.
                    validateRiseSpan = false;
                    break;
            }
            
            
            // Reached only by shapes that read their dimensions in a case above and did not
            // return. Example: a box with span 1.2 and rise 0 passes the span test but raises the
            // rise error.
            if (validateRiseSpan == true)
                ValidateLocalRiseSpan(scenarioId, id, localPipeRise, localPipeSpan, conduitShape, UserNotifications, NumericFormatterMap, false);
        }

        /// <summary>
        /// Only the closed shapes listed here have their barrel count checked. Shapes not listed,
        /// such as trapezoidal, generic, pipe-arch and the channel shapes, skip the check. A count
        /// of 0 on a listed shape raises an error.
        /// </summary>
        private void ValidateNumberOfBarrelsInOneConduit()
        {
            switch (NetworkInput.ConduitElementInput().ConduitShape(id))
            {
                case ConduitShapeEnum.CircularConduitType:
                case ConduitShapeEnum.BoxConduitType:
                case ConduitShapeEnum.HorizontalEllipse:
                case ConduitShapeEnum.VerticalEllipse:
                case ConduitShapeEnum.EggShapedNotStriped:
                case ConduitShapeEnum.SemiEllipseConduitType:
                case ConduitShapeEnum.HorstohomaPipe:
                case ConduitShapeEnum.ConcreteD_Sloped:
                case ConduitShapeEnum.Modified_Basket_Handle:
                case ConduitShapeEnum.MineSubsidence:
                case ConduitShapeEnum.Arch:
                case ConduitShapeEnum.Inverted_Semi_Circular:
                case ConduitShapeEnum.SemiCircularConduitType:
                case ConduitShapeEnum.Straight_Sided_Pipe:
                case ConduitShapeEnum.Elliptical:
                    {
                        int numberOfBarrels = NetworkInput.ConduitElementInput().Physical_NumberOfBarrels(ID);
                        ValidateNumberOfBarrels(scenarioId, id, numberOfBarrels, UserNotifications, false);
                    }
                    break;
            }
        }

		/// <summary>
		/// Validates the dimensions of the catalog class size that a conduit refers to. It finds
		/// the class-size row whose guid matches classSize, reads the shape-specific values from
		/// that row, and applies the same static rules used for catalog and user-defined pipes,
		/// ending with a shared rise/span check.
		/// </summary>
		void ValidateCatalogPipe(int catalogPipeId, string classSize)
		{
            Syrofen.Domain.ModelingObjects.Dynamic.CatalogConduitElement catalogConduit = (Syrofen.Domain.ModelingObjects.Dynamic.CatalogConduitElement)networkinput.DomainDataSet.CatalogConduitElementManager.Element(catalogPipeId);
			Syrofen.Support.Support.IField classSizeCollectionField = networkinput.DomainDataSet.FieldManager.SupportElementField("ClassSizeCollection", "CatalogConduit");
			ICollectionFieldListManager classSizeList = (ICollectionFieldListManager)classSizeCollectionField.GetValue(catalogPipeId);
			Syrofen.Support.Support.IField classSizeGuidField = classSizeList.Field("ClassSizeCollection_Guid");
			FilterContextCollection searchFilterContextCollection = new FilterContextCollection();
			// The filter selects the row whose guid equals the conduit's class size.
			// ValidateIfConduitReferencedPipeCatalogExist has already confirmed that exactly one
			// such row exists, except for irregular closed sections.
			searchFilterContextCollection.Add(classSizeGuidField, ComparisonOperator.EqualTo, classSize);
			
			// Search the database for the ClassSizeCollection_Guid = guid;
            HmIDCollection row = (HmIDCollection)((Syrofen.Domain.ISelectableManager)classSizeList).SelectElementIDs(new SortContextCollection(), searchFilterContextCollection);
			
			// should return one row of info
			int rowID = -1;

            // Irregular closed sections skip the row lookup and leave rowID at -1. No case below
            // reads a row for that shape, and it is also excluded from the final rise/span check.
            CatalogConduitShapeEnum catalogPipeShape = catalogConduit.CatalogConduitShape;
            if (!(catalogPipeShape == CatalogConduitShapeEnum.IrregularClosedSection))
			{
				rowID = row[0];
			}

            IUnitizedField rise = classSizeList.Field("ClassSizeCollection_Rise") as IUnitizedField;
            IUnitizedField span = classSizeList.Field("ClassSizeCollection_Span") as IUnitizedField;
            double pipeSpan = 0;
            double pipeRise = 0;

            switch (catalogPipeShape)
            {
                // Circular class sizes are judged by inside diameter and return before the
                // rise/span check.
                case CatalogConduitShapeEnum.Circular:
                    IUnitizedField diameter = classSizeList.Field("ClassSizeCollection_InsideDiameter") as IUnitizedField;
                    double circularPipeDiameter = diameter.GetDoubleValue(rowID);
                    ValidateCatalogPipeCircularDiameter(scenarioId, id, catalogPipeId, circularPipeDiameter, UserNotifications, NumericFormatterMap, false);
                    return;
                case CatalogConduitShapeEnum.Box:
                    pipeSpan = span.GetDoubleValue(rowID);
                    pipeRise = rise.GetDoubleValue(rowID);
                    break;
                case CatalogConduitShapeEnum.EggShapedNotStriped:
                    // Span is set to 1 for these rise-only shapes, above the 0.001 floor.
                    // GetIfPipeCatalogNeedToValidateSpan also excludes egg-shaped, Horstohoma,
                    // semi-ellipse and ConcreteD_Sloped shapes, so only the rise is judged.
                    pipeSpan = 1;
                    pipeRise = rise.GetDoubleValue(rowID);
                    break;
                case CatalogConduitShapeEnum.Horstohoma:
                    pipeSpan = 1;
                    pipeRise = rise.GetDoubleValue(rowID);
                    break;
                case CatalogConduitShapeEnum.Semi_Circular:
                    pipeSpan = span.GetDoubleValue(rowID);
                    pipeRise = rise.GetDoubleValue(rowID);
                    break;
                case CatalogConduitShapeEnum.Semi_Ellipse:
                    pipeSpan = 1;
                    pipeRise = rise.GetDoubleValue(rowID);
                    break;
                case CatalogConduitShapeEnum.PipeArch:
                    pipeSpan = span.GetDoubleValue(rowID);
                    pipeRise = rise.GetDoubleValue(rowID);
                    break;
                case CatalogConduitShapeEnum.ConcreteD_Sloped:
                    pipeSpan = 1;
                    pipeRise = rise.GetDoubleValue(rowID);
                    break;
                case CatalogConduitShapeEnum.Arch:
                    pipeSpan = span.GetDoubleValue(rowID);
                    pipeRise = rise.GetDoubleValue(rowID);
                    break;
                case CatalogConduitShapeEnum.MineSubsidence:
                    pipeSpan = span.GetDoubleValue(rowID);
                    pipeRise = rise.GetDoubleValue(rowID);
                    break;
                case CatalogConduitShapeEnum.Trapezoidal:
                    // riseField and rise refer to the same field object, so setting the unit on
                    // rise also applies to the read through riseField. All four values are read in
                    // meters or horizontal-per-vertical before the shared trapezoid rule is
                    // applied.
                    Syrofen.Support.Support.IField riseField = rise;
                    rise.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;

                    IUnitizedField bottomWidth = (IUnitizedField)classSizeList.Field("ClassSizeCollection_BottomWidth");
                    IUnitizedField leftSideSlope = (IUnitizedField)classSizeList.Field("ClassSizeCollection_LeftSideSlope");
                    IUnitizedField rightSideSlope = (IUnitizedField)classSizeList.Field("ClassSizeCollection_RightSideSlope");

                    Syrofen.Support.Support.IField bottomWidthField = bottomWidth;
                    bottomWidth.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;

                    Syrofen.Support.Support.IField leftSideSlopeField = leftSideSlope;
                    leftSideSlope.WorkingUnitIndex = UnitConversionManager.UnitIndex.HorizontalPerVertical;

                    Syrofen.Support.Support.IField rightSideSlopeField = rightSideSlope;
                    rightSideSlope.WorkingUnitIndex = UnitConversionManager.UnitIndex.HorizontalPerVertical;

                    double riseValue = (double)riseField.GetValue(rowID);
                    double bottomWidthValue = (double)bottomWidthField.GetValue(rowID);
                    double leftSideSlopeValue = (double)leftSideSlopeField.GetValue(rowID);
                    double rightSideSlopeValue = (double)rightSideSlopeField.GetValue(rowID);

                    LinkValidation.ValidateTrapezoidalCrossSectionData(scenarioId, id, DomainElementType.ConduitElementManager, bottomWidthValue, riseValue, leftSideSlopeValue, rightSideSlopeValue, UserNotifications, NumericFormatterMap, false);
                    // After the trapezoid rule, this shape is excluded from the final rise/span
                    // check by the condition at the end of the method.
                    break;
                case CatalogConduitShapeEnum.Elliptical:
                    pipeSpan = span.GetDoubleValue(rowID);
                    pipeRise = rise.GetDoubleValue(rowID);
                    break;
                case CatalogConduitShapeEnum.Horse_Shoe:
                    // Horse-shoe sizes are judged by the diameter of a circle with the same area
                    // as the section's elevation-width curve, and they return before the rise/span
                    // check.
                    double pipeDiameter = GetCatalogConduitIrregularClosedSectionDiameter(catalogPipeId, classSizeList, rowID);
                    ValidateCatalogPipeCircularDiameter(scenarioId, id, catalogPipeId, pipeDiameter, UserNotifications, NumericFormatterMap, false);
                    return;
                case CatalogConduitShapeEnum.Modified_Basket_Handle:
                    pipeSpan = span.GetDoubleValue(rowID);
                    pipeRise = rise.GetDoubleValue(rowID);
                    // Applies the half-span rise rule on top of the shared rise/span check that
                    // follows, just as ValidateLocalPipe does for a user-defined basket handle.
                    ValidateModifiedBasketHandle(scenarioId, id, pipeRise, pipeSpan, UserNotifications, NumericFormatterMap, false);
                    break;
                case CatalogConduitShapeEnum.RectangularTriangularChannel:
                    pipeSpan = span.GetDoubleValue(rowID);
                    pipeRise = rise.GetDoubleValue(rowID);
                    Syrofen.Support.Support.IField triangleHeightField = classSizeList.Field("ClassSizeCollection_RectTriangleTriangleHeight");
                    ((IUnitizedField)triangleHeightField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                    double triangleHeight = (double)triangleHeightField.GetValue(rowID);
                    ValidateRectangularTriangularChannelTriangleHeight(scenarioId, id, pipeRise, triangleHeight, UserNotifications, NumericFormatterMap, false);
                    break;
                case CatalogConduitShapeEnum.RectangularRoundChannel:
                    pipeSpan = span.GetDoubleValue(rowID);
                    pipeRise = rise.GetDoubleValue(rowID);
                    Syrofen.Support.Support.IField bottomCurveField = classSizeList.Field("ClassSizeCollection_RectBottomRadius");
                    ((IUnitizedField)bottomCurveField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                    // The radius is read in meters and has to be at least SmallValue and at least
                    // half of the row's span.
                    double radius = (double)bottomCurveField.GetValue(rowID);
                    ValidateRectangularRoundChannelRadius(scenarioId, id, radius, pipeSpan, UserNotifications, NumericFormatterMap, false);
                    break;
                case CatalogConduitShapeEnum.PowerFunctionChannel:
                case CatalogConduitShapeEnum.GenericSection:
                case CatalogConduitShapeEnum.NaturalWatershed:
                case CatalogConduitShapeEnum.UserDefinedWatershed:
                    // These shapes only feed span and rise into the final check. For the generic
                    // and watershed shapes the span part is skipped by
                    // GetIfPipeCatalogNeedToValidateSpan, so only the rise is judged.
                    pipeSpan = span.GetDoubleValue(rowID);
                    pipeRise = rise.GetDoubleValue(rowID);
                    break;
            }

            // Trapezoidal and irregular closed sections are judged elsewhere. Every other shape
            // that did not return above gets the rise/span floor of 0.001.
            if (catalogPipeShape != CatalogConduitShapeEnum.Trapezoidal && catalogPipeShape != CatalogConduitShapeEnum.IrregularClosedSection)
                ValidateCatalogPipeRiseAndSpan(networkinput.DomainDataSet, scenarioId, id, catalogPipeId, catalogPipeShape, pipeRise, pipeSpan, UserNotifications, NumericFormatterMap, false);
        }

        /// <summary>
        /// Integrates the elevation-width curve by the trapezoid rule and returns the diameter of a
        /// circle of equal area, 2·sqrt(A/π). Example: elevations 0, 1, 2 with widths 0, 2, 2 give
        /// areas 1 + 2 = 3, so the diameter is about 1.954.
        /// </summary>
        public double GetCatalogConduitIrregularClosedSectionDiameter(int catalogConduitId, ICollectionFieldListManager cflm, int rowID)
        {
            //circular pipe diameter that has the same area as irregular closed section maximum area

            //get irregular closed section max area
            double[] elevations;
            double[] widths;
            GetCatalogConduitIrregularClosedSectionElevationWidthCurve(catalogConduitId, cflm, rowID, out elevations, out widths);
            // The notification does not stop the calculation. With no points at all, the diameter
            // is 0. With a single point, the area stays 0.
            if (elevations.Length < 2)
            {
                // The notification is raised against the catalog conduit id rather than the id of
                // the conduit being checked.
                CreateIrregularClosedSectionNoElevWidthCurveNotification(scenarioId, catalogConduitId, UserNotifications, false);
                if (elevations.Length == 0)
                    return 0;
            }
            // Order and sign problems in the curve are reported, but the area is still computed
            // from the points as given.
            ValidateIrregularClosedSectionElevWidthCurve(scenarioId, catalogConduitId, elevations, widths, UserNotifications, false);
            double maxArea = 0;
            double prevWidth = widths[0];
            double prevElevation = elevations[0];
            for (int i = 1; i < elevations.Length; i++)
            {
                double elevation = elevations[i];
                double deltaY = elevation - prevElevation;
                double width = widths[i];
                // Adds the trapezoid between this point and the previous one. A drop in elevation
                // makes deltaY negative and subtracts area.
                maxArea = maxArea + (prevWidth + width) * deltaY / 2;
                prevElevation = elevation;
                prevWidth = width;
            }
            // A negative total is replaced by an area of 1, giving a diameter of about 1.128, so
            // the square root below never receives a negative number.
            if (maxArea < 0)
                maxArea = 1;
            double diameter = 2 * System.Math.Sqrt(maxArea / System.Math.PI);

            return diameter;
        }

        /// <summary>
        /// Reads the elevation-width curve stored in one class-size row, with both columns switched
        /// to meters first. The caller pairs elevations[i] with widths[i], so both arrays come from
        /// the same row's curve through the same helper.
        /// </summary>
        public void GetCatalogConduitIrregularClosedSectionElevationWidthCurve(int catalogConduitId, ICollectionFieldListManager cflm, int rowID, out double[] elevations, out double[] widths)
        {
            Syrofen.Domain.ModelingObjects.Dynamic.CatalogConduitElement catalogConduit = (Syrofen.Domain.ModelingObjects.Dynamic.CatalogConduitElement)NetworkInput.DomainDataSet.CatalogConduitElementManager.Element(catalogConduitId);

            Syrofen.Support.Support.IField irregularClosedDepthWidthCurveField = cflm.Field("IrregClosedDepthWidthCurve");
            ICollectionFieldListManager irregularClosedDepthWidthCurveList = irregularClosedDepthWidthCurveField.GetValue(rowID) as ICollectionFieldListManager;
            Syrofen.Support.Support.IField irregularClosedDepthField = irregularClosedDepthWidthCurveList.Field("IrregClosedDepthWidthCurve_IrregClosedElevation");
            ((IUnitizedField)irregularClosedDepthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
            Syrofen.Support.Support.IField irregularClosedWidthField = irregularClosedDepthWidthCurveList.Field("IrregClosedDepthWidthCurve_IrregClosedWidth");
            ((IUnitizedField)irregularClosedWidthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;

            IDictionary irregularClosedDepthTbl = irregularClosedDepthField.GetValues();
            IDictionary irregularClosedWidthTbl = irregularClosedWidthField.GetValues();
            elevations = ValidationUtility.GetValuesFromHashtable(irregularClosedDepthTbl);
            widths = ValidationUtility.GetValuesFromHashtable(irregularClosedWidthTbl);
        }

        /// <summary>
        /// Uses the conduit rise as the trapezoid height and passes the base width and both side
        /// slopes as the input reader returns them.
        /// </summary>
        private void ValidateTrapezoidalConduit()
        {
            double baseWidth = NetworkInput.ConduitElementInput().TrapezoidalChannelType_BaseWidth(ID);

            double height = NetworkInput.ConduitElementInput().ConduitRise(ID);

            double leftSideSlope = NetworkInput.ConduitElementInput().TrapezoidalChannelType_LeftSideSlope(ID);

            double rightSideSlope = NetworkInput.ConduitElementInput().TrapezoidalChannelType_RightSideSlope(ID);

            LinkValidation.ValidateTrapezoidalCrossSectionData(scenarioId, id, DomainElementType.ConduitElementManager, baseWidth, height, leftSideSlope, rightSideSlope, UserNotifications, NumericFormatterMap, false);

        }

        private void ValidateGenericConduit()
        {
            Syrofen.Domain.ModelingObjects.Dynamic.ConduitShapeObject_IrregularChannelType irregularChannel = (Syrofen.Domain.ModelingObjects.Dynamic.ConduitShapeObject_IrregularChannelType)ConduitElement.ConduitShapeObject();
            // A generic section needs at least three station-elevation points. With fewer points,
            // only the missing-curve notification is added, and the stations field is not updated.
            if (irregularChannel.IrregularChannelCollectionCount < 3) //input should have at least 3 stations
            {
                LinkValidation.CreateNoStationElevationCurveNotification(scenarioId, id, UserNotifications, false);
            }
            else
            {
                ICollectionFieldListManager irregularChannelCollectionList = irregularChannel.IrregularChannelCollection;
                int stationsCount = irregularChannelCollectionList.Count;
                Syrofen.Support.Support.IField stationsField = irregularChannelCollectionList.Field("IrregularChannelCollection_Station");
                Syrofen.Support.Support.IField elevationsField = irregularChannelCollectionList.Field("IrregularChannelCollection_Elevation");
                ((IUnitizedField)stationsField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                ((IUnitizedField)elevationsField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;

                // Both columns were switched to meters just above, so the stations and elevations
                // passed to the checks are in meters.
                IDictionary stationTable = stationsField.GetValues();
                IDictionary elevationTable = elevationsField.GetValues();
                // Kept in the field so that ValidateOverBankChannelType can later check the bank
                // stations against these values in the same pass.
                stations = ValidationUtility.GetValuesFromHashtable(stationTable);
                double[] elevations = ValidationUtility.GetValuesFromHashtable(elevationTable);

                LinkValidation.ValidateIrregularChannelStationOrder(scenarioId, id, stations, DomainElementType.ConduitElementManager, UserNotifications, NumericFormatterMap, false);
                LinkValidation.ValidateIrregularChannelHasCrossSectionArea(scenarioId, id, elevations, UserNotifications, false);
                LinkValidation.ValidateIrregularChannelsElevationValues(scenarioId, id, elevations, UserNotifications, false);
            }
        }

        /// <summary>
        /// Needs at least two elevation-width points. With fewer, only the missing-curve
        /// notification is added and the curve itself is not checked.
        /// </summary>
        private void ValidateIrregularClosedSectionType()
        {
            Syrofen.Domain.ModelingObjects.Dynamic.ConduitShapeObject_IrregularClosedSectionType irregularClosedSectionType = (Syrofen.Domain.ModelingObjects.Dynamic.ConduitShapeObject_IrregularClosedSectionType)ConduitElement.ConduitShapeObject();
            if (irregularClosedSectionType.ElevationWidthCurveCount < 2)
                CreateIrregularClosedSectionNoElevWidthCurveNotification(scenarioId, id, UserNotifications, false);
            else
            {
                double[] elevs;
                double[] widths;
                // Takes the curve from inputData rather than from the element fields, and then
                // applies the same ascending-elevation and non-negative-width rule used for
                // catalog sections.
                inputData.GetIrregularClosedSectionElevationWidthCurve(id, out elevs, out widths);
                ValidateIrregularClosedSectionElevWidthCurve(scenarioId, id, elevs, widths, UserNotifications, false);
            }
        }

        /// <summary>
        /// Checks each end invert against its adjacent node and then the slope between the two
        /// ends. Each end either uses its entered invert or takes the node invert, and a success
        /// flag per end records whether a usable invert was found. The slope check runs only when
        /// both flags are set.
        /// </summary>
        void ValidateInverts(bool inCalculation)
        {
            // Conduits of the undefined catalog type get no invert or slope checks here.
            // ValidateControlStructure treats them as virtual links.
            if (networkinput.ConduitElementInput().ConduitShape(id) == ConduitShapeEnum.UndefinedCatalogConduitType)
                return;

            //upstream invert elevation
            double inUpstreamInvert = (double)networkinput.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).DomainElementField("Physical_UpstreamInvert", "Physical").GetValue(id);
            //downstream invert elevation
            double inDownstreamInvert = (double)networkinput.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).DomainElementField("Physical_DownstreamInvert", "Physical").GetValue(id);

            // End node ids come from the topology. A node's type is looked up once per end, and
            // that type decides which branch supplies the invert.
            int startNodeID = networkinput.ConduitElementInput().HMITopologyStartNodeID(id);
            int stopNodeID = networkinput.ConduitElementInput().HMITopologyStopNodeID(id);
            bool validateStartDataSuccess=false;
            bool validateStopDataSuccess = false;


            
            // The entered upstream invert is compared with the start node when the conduit does
            // not inherit it from that node, and always when the start node is a headwall.
            DomainElementType startNodeDomainTypeID= inputData.GetDomainElementType(startNodeID);
            
            //upstream inverts
            if (networkinput.PhysicalLinkElementInput().Physical_SetInvertToUpstream(id) == false || startNodeDomainTypeID == DomainElementType.Headwall)
            {
                ValidateConduitInvertToAdjacentNode(LinkStartStopEnum.Start, inUpstreamInvert, startNodeID, inCalculation);
                validateStartDataSuccess = true;
            }
            else
            {
                // A pond outlet structure cannot supply an inherited invert. This is reported, and
                // the start flag stays false, which later skips the slope check.
                if (startNodeDomainTypeID == DomainElementType.PondOutletStructureElementManager)
                {
                    string structureName = Syrofen.Support.Support.TextManager.Current["StartTitleCase"];
                    LinkValidation.CreateLinkInvertNotSetNotification(scenarioId, id, structureName, UserNotifications, false);
                }
                else
                {
                    try
                    {
                        // GetNodeInvert may throw ValidationException. On the upstream side the
                        // exception is caught and only clears the start flag, so the slope check
                        // is skipped without ending the method.
                        inUpstreamInvert = inputData.GetNodeInvert(startNodeID);
                        // When the start node is an outfall whose boundary condition refers to
                        // another element, the inherited invert is still compared, so that
                        // ValidateConduitInvertToAdjacentNode can follow the reference.
                        if ((startNodeDomainTypeID == DomainElementType.OutfallElementManager &&
                                (networkinput.OutfallElementInput().BoundaryConditionType(startNodeID) == BoundaryConditionTypeEnum.BoundaryElementType)) ||
                                ((startNodeDomainTypeID == DomainElementType.Headwall) &&
                                (((int)networkinput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults").GetValue(startNodeID)) == (int)HeadwallTypeEnum.BoundaryElementType)))
                            ValidateConduitInvertToAdjacentNode(LinkStartStopEnum.Start, inUpstreamInvert, startNodeID, inCalculation);
                        validateStartDataSuccess = true;
                    }
                    catch (ValidationException)
                    {
                        validateStartDataSuccess = false;
                    }

                }
            }

            //downstream inverts
            DomainElementType stopNodeDomainTypeID = inputData.GetDomainElementType(stopNodeID);
            // Same choice as upstream: the entered downstream invert is used when it is not
            // inherited, and always when the stop node is a headwall.
            if (networkinput.PhysicalLinkElementInput().Physical_SetInvertToDownstream(id) == false || stopNodeDomainTypeID==DomainElementType.Headwall)
            {
                ValidateConduitInvertToAdjacentNode(LinkStartStopEnum.Stop, inDownstreamInvert, stopNodeID, inCalculation);
                validateStopDataSuccess = true;
            }
            else
            {
                if (stopNodeDomainTypeID==DomainElementType.PondOutletStructureElementManager)
                {
                    string structureName = Syrofen.Support.Support.TextManager.Current["StopTitleCase"];
                    LinkValidation.CreateLinkInvertNotSetNotification(scenarioId, id, structureName, UserNotifications, false);
                }
                else
                {
                    try
                    {
                        // Unlike the upstream branch, a ValidationException from the downstream
                        // lookup is rethrown after the flag is cleared. It therefore ends
                        // ValidateInverts and reaches the caller.
                        inDownstreamInvert = inputData.GetNodeInvert(stopNodeID);
                        if ((stopNodeDomainTypeID == DomainElementType.OutfallElementManager &&
                                (networkinput.OutfallElementInput().BoundaryConditionType(stopNodeID) == BoundaryConditionTypeEnum.BoundaryElementType)) ||
                                ((stopNodeDomainTypeID == DomainElementType.Headwall) &&
                                (((int)networkinput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults").GetValue(stopNodeID)) == (int)HeadwallTypeEnum.BoundaryElementType)))
                            ValidateConduitInvertToAdjacentNode(LinkStartStopEnum.Stop, inDownstreamInvert, stopNodeID, inCalculation);

                        validateStopDataSuccess = true;
                    }
                    catch (ValidationException e)
                    {
                        validateStopDataSuccess = false;
                        throw e;
                    }
                }

            }


            // Both the length check and this slope use GetLength. Links of SmallValue (0.01) or
            // shorter get no slope check, which keeps the division away from zero and near-zero
            // lengths.
            double linkLength = GetLength();

            if (linkLength > SmallValue)
            {
                if (validateStartDataSuccess && validateStopDataSuccess)
                {
                    // Slope is the fall from upstream to downstream over the length. Example:
                    // inverts 100.5 and 100.0 over 50 give 0.01, and a negative slope means the
                    // conduit rises downstream.
                    double slope = (inUpstreamInvert - inDownstreamInvert) / linkLength;
                    if (networkinput.ConduitElementInput().ConduitShape(id) != ConduitShapeEnum.UndefinedCatalogConduitType)
                    {
                        LinkValidation.ValidateLinkSlope(scenarioId, id, slope, linkIdParserUISameDirectionTable, UserNotifications, NumericFormatterMap, inCalculation);
                    }
                }
            }

        }


        private void ValidateConduitInvertToAdjacentNode(LinkStartStopEnum startOrStop, double invert, int nodeId, bool inCalculation)
        {
            bool isBoundaryElementOfOutfall = false;

            // Chooses the invert rule by the node type recorded in the id table. Node types with
            // no case, and those listed at the end, get no check.
            switch ((DomainElementType)elementIdTypeTable[nodeId])
            {
                case DomainElementType.IdahoJunctionElementManager:
                    double innodeInvertElevation = networkinput.GravityNodeInput().Physical_InvertElevation(nodeId);

                    // A conduit more than 0.001 below the junction invert is an error. Example:
                    // node invert 100.000 with conduit invert 99.9995 passes, while 99.998 is
                    // flagged.
                    if (invert < innodeInvertElevation - 0.001)
                    {
                        NotificationLevel lelvel = NotificationLevel.Error;

                        LinkValidation.GetLinkStartOrStopNodeAndIsBoundaryElementInfo(networkinput, id, nodeId, startOrStop, out isBoundaryElementOfOutfall);
                        
                        LinkValidation.CreateLinkInvertLowerThanNodeInvertNotification(scenarioId, id, invert, innodeInvertElevation, isBoundaryElementOfOutfall, startOrStop, lelvel, UserNotifications, NumericFormatterMap,inCalculation);
                    }

                    double rimElevationValue;
                    // The rim is taken as the ground elevation when the node ties its rim to the
                    // ground, and otherwise as the entered rim elevation.
                    if (networkinput.GravitySurfaceStructureInput().Physical_SetRimToGroundElevation(nodeId))
                        rimElevationValue=networkinput.BaseNodeInput().Physical_GroundElevation(nodeId);
                    else
                        rimElevationValue=networkinput.GravitySurfaceStructureInput().Physical_RimElevation(nodeId);
                     

                    // A conduit invert at or above the rim minus 0.001 gets a Caution rather than
                    // an Error. Example: rim 105.0 with invert 104.9995 is flagged.
                    if (invert > rimElevationValue - 0.001)
                    {
                        NotificationLevel livel = NotificationLevel.Caution;

                        LinkValidation.CreateLinkInvertHigherThanNodeRimNotification(scenarioId, id, invert, rimElevationValue, startOrStop, livel, UserNotifications, NumericFormatterMap, inCalculation);
                    }
                    
                    break;
                case DomainElementType.ManholeElementManager:
                    double manholeInvertElevation = networkinput.GravityNodeInput().Physical_InvertElevation(nodeId);

                    // Manholes apply the same two rules as the junction above: an error more than
                    // 0.001 below the node invert, and a caution within 0.001 of the rim or above
                    // it.
                    if (invert < manholeInvertElevation - 0.001)
                    {
                        NotificationLevel lelvel = NotificationLevel.Error;

                        LinkValidation.GetLinkStartOrStopNodeAndIsBoundaryElementInfo(networkinput, id, nodeId, startOrStop, out isBoundaryElementOfOutfall);
                        LinkValidation.CreateLinkInvertLowerThanNodeInvertNotification(scenarioId, id, invert, manholeInvertElevation, isBoundaryElementOfOutfall, startOrStop, lelvel, UserNotifications, NumericFormatterMap, inCalculation);
                    }
                    double rimElev;
                    if (networkinput.GravitySurfaceStructureInput().Physical_SetRimToGroundElevation(nodeId))
                        rimElev = networkinput.BaseNodeInput().Physical_GroundElevation(nodeId);
                    else
                        rimElev = networkinput.GravitySurfaceStructureInput().Physical_RimElevation(nodeId);

                  

                    if (invert > rimElev - 0.001)
                    {
                        NotificationLevel livel = NotificationLevel.Caution;

                        LinkValidation.CreateLinkInvertHigherThanNodeRimNotification(scenarioId, id, invert, rimElev, startOrStop, livel, UserNotifications, NumericFormatterMap, inCalculation);
                    }

                    break;
                case DomainElementType.ChannelCrossSectionNode:
                    try
                    {
                        // A ValidationException from the invert lookup is ignored, so a
                        // cross-section node without a usable invert produces no notification.
                        double crossSectionInvert = inputData.GetInvertOfChannelCrossSectionNode(nodeId);

                        if (invert < crossSectionInvert - 0.001)
                        {
                            NotificationLevel lelvel = NotificationLevel.Error;

                            LinkValidation.GetLinkStartOrStopNodeAndIsBoundaryElementInfo(networkinput, id, nodeId, startOrStop, out isBoundaryElementOfOutfall);
                            LinkValidation.CreateLinkInvertLowerThanNodeInvertNotification(scenarioId, id, invert, crossSectionInvert, isBoundaryElementOfOutfall, startOrStop, lelvel, UserNotifications, NumericFormatterMap, inCalculation);
                        }
                    }
                        //technically no exception should have been thrown.
                    catch (ValidationException)
                    {
                    }
                    break;
                case DomainElementType.Headwall:
                    // Headwall rules depend on the derived boundary type read below. The
                    // headwall's own invert and boundary condition fields are fetched once here,
                    // so each case can use them.
                    Domain.IDomainElementManager headwallManager = InputData.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
                    Syrofen.Support.Support.IField headwallBoundaryTypeField = headwallManager.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                    Syrofen.Support.Support.IField boundaryConditionTypeFieldHeadwall = headwallManager.DomainElementField("BoundaryConditionType", "BoundaryCondition");
                    Syrofen.Support.Support.IField invertFieldHeadwall = headwallManager.DomainElementField("Physical_InvertElevation", "Physical");
                    int boundaryHeadwallType = (int)headwallBoundaryTypeField.GetValue(nodeId);
                    int downPondId = 0;
                    object pondIDValueHeadwall = headwallManager.DomainElementField("Physical_UpstreamPondID", "Physical").GetValue(nodeId);
                    // The upstream pond id is used only when it is a positive int that names an
                    // existing pond. In that case the headwall also gets the one-link-to-outlet
                    // check.
                    if (pondIDValueHeadwall != null)
                    {
                        if (pondIDValueHeadwall is int)
                        {
                            if ((int)pondIDValueHeadwall > 0 && networkinput.DomainDataSet.PondElementManager.Exists((int)pondIDValueHeadwall))
                            {
                                downPondId = (int)pondIDValueHeadwall;
                                LinkValidation.ValidateOneLinktoPondOutletNode(InputData.DomainDataSet, scenarioId, nodeId, UserNotifications, inCalculation);
                            }
                        }
                    }                    
					switch (boundaryHeadwallType)
                    {
                        case (int)HeadwallTypeEnum.InletControl:
                            // With inlet control, the conduit is checked against the upstream
                            // pond's top and bottom, and the bottom rule raises an error. Without
                            // a valid pond, nothing is checked.
                            if (downPondId > 0)
                            {
                                bool pondBottomValidated = true;
                                CheckInvertToAdjacentPond(startOrStop, invert, downPondId, pondBottomValidated, inCalculation);
                            }
                            break;
                        case (int)HeadwallTypeEnum.InvertElevation:
                            double crossSectionInvert = (double)invertFieldHeadwall.GetValue(nodeId);
                            // A conduit below the headwall invert gets a Caution. Unlike the
                            // junction rule, no 0.001 allowance applies here.
                            if (crossSectionInvert > invert)
                            {
                                LinkValidation.CreateLinkInvertHigherThanOutfallNotification(scenarioId, id, invert, crossSectionInvert, startOrStop, NotificationLevel.Caution, UserNotifications, NumericFormatterMap, inCalculation);
                            }
                            break;
                        case (int)HeadwallTypeEnum.CriticalDepth:
                        case (int)HeadwallTypeEnum.NormalDepth:
                            double normalCriticalInvert = (double)invertFieldHeadwall.GetValue(nodeId);
                            // For critical or normal depth, a conduit more than 0.001 below the
                            // headwall invert is an error, and one above the ground elevation is
                            // also an error, with no allowance.
                            if (invert < normalCriticalInvert - 0.001)
                            {
                                NotificationLevel lelvel = NotificationLevel.Error;
                                LinkValidation.GetLinkStartOrStopNodeAndIsBoundaryElementInfo(networkinput, id, nodeId, startOrStop, out isBoundaryElementOfOutfall);
                                LinkValidation.CreateLinkInvertLowerThanNodeInvertNotification(scenarioId, id, invert, normalCriticalInvert, isBoundaryElementOfOutfall, startOrStop, lelvel, UserNotifications, NumericFormatterMap, inCalculation);
                            }
                            Syrofen.Support.Support.IField groundElevationField = headwallManager.DomainElementField("Physical_GroundElevation", "Physical");
                            double groundElevation = (double)groundElevationField.GetValue(nodeId);
                            if (invert > groundElevation)
                            {
                                NotificationLevel lelvel = NotificationLevel.Error;

                                LinkValidation.CreateLinkInvertHigherThanNodeRimNotification(scenarioId, id, invert, groundElevation, startOrStop, lelvel, UserNotifications, NumericFormatterMap, inCalculation);
                            }
                            break;
                        case (int)HeadwallTypeEnum.BoundaryElementType:
                            //General outfall boundary logic
                            crossSectionInvert = (double)invertFieldHeadwall.GetValue(nodeId);
                            // Same Caution as the invert-elevation case. The boundary condition is
                            // then examined, and the referenced element is checked as well.
                            if (crossSectionInvert > invert)
                            {
                                LinkValidation.CreateLinkInvertHigherThanOutfallNotification(scenarioId, id, invert, crossSectionInvert, startOrStop, NotificationLevel.Caution, UserNotifications, NumericFormatterMap, inCalculation);
                            }
                            // Only a boundary condition of the boundary-element type carries a
                            // referenced element id. An id that is missing, not an int, or not
                            // positive leaves refElementId at 0 and nothing more is checked.
                            if ((int)boundaryConditionTypeFieldHeadwall.GetValue(nodeId) == (int)BoundaryConditionTypeEnum.BoundaryElementType)
                            {
                                //get referenced boundary element id and boundaryconditiontype id
                                Syrofen.Support.Support.IField boundaryConditionTypeIdField = headwallManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
                                object refElementIdObject = boundaryConditionTypeIdField.GetValue(nodeId);
                                int refElementId = 0;
                                if (refElementIdObject != null) 
                                {
                                    if (refElementIdObject is int)
                                        refElementId = (int)refElementIdObject;
                                }
                                if (refElementId > 0)
                                {
                                    // The referenced element has to be a pond, cross-section node,
                                    // manhole or catch basin. The recursive call then lands in one
                                    // of the cases that does not recurse again.
                                    if (networkinput.DomainDataSet.PondElementManager.Exists(refElementId) 
                                        || networkinput.DomainDataSet.CrossSectionNodeElementManager.Exists(refElementId)
                                        || networkinput.DomainDataSet.ManholeElementManager.Exists(refElementId)
                                        || networkinput.DomainDataSet.CatchBasinElementManager.Exists(refElementId) )
                                        ValidateConduitInvertToAdjacentNode(startOrStop, invert, refElementId, inCalculation);
                                }
                            }
                            break;

                    }
                    break;
                case DomainElementType.PondElementManager:
                    // A conduit connected directly to a pond is checked against both the pond top
                    // and bottom, and the bottom rule raises an error.
                    if (nodeId > 0 && networkinput.DomainDataSet.PondElementManager.Exists(nodeId))
                    {
                        CheckInvertToAdjacentPond(startOrStop, invert, nodeId, true, inCalculation);
                    }
                    break;
                case DomainElementType.CatchBasinElementManager:
                    // Catch basins only get the lower-invert error. No rim check is made for them.
                    double catchBasinInvert = InputData.GetNodeInvert(nodeId);

                    if (invert < catchBasinInvert - 0.001)
                    {
                        NotificationLevel lelvel = NotificationLevel.Error;

                        LinkValidation.GetLinkStartOrStopNodeAndIsBoundaryElementInfo(networkinput, id, nodeId, startOrStop, out isBoundaryElementOfOutfall);
                        
                        LinkValidation.CreateLinkInvertLowerThanNodeInvertNotification(scenarioId, id, invert, catchBasinInvert, isBoundaryElementOfOutfall, startOrStop, lelvel, UserNotifications, NumericFormatterMap,inCalculation);
                    }
                    
                    break;
                case DomainElementType.OutfallElementManager:
                    OutfallElement outfallElement = (OutfallElement)networkinput.DomainDataSet.OutfallElementManager.Element(nodeId);

                    // A conduit below the outfall invert gets a Caution, with no 0.001 allowance.
                    if (outfallElement.Physical_OutfallInvertElevation > invert)
                    {
                        LinkValidation.CreateLinkInvertHigherThanOutfallNotification(scenarioId, id, invert, outfallElement.Physical_OutfallInvertElevation, startOrStop, NotificationLevel.Caution, UserNotifications, NumericFormatterMap, inCalculation);
                    }
                    if (networkinput.OutfallElementInput().BoundaryConditionType(nodeId) == BoundaryConditionTypeEnum.BoundaryElementType)
                    {
                        //get refed boundary element type
                        Syrofen.Domain.ModelingObjects.Dynamic.BoundaryConditionTypeObject_BoundaryElementType boundaryConditionType = (Syrofen.Domain.ModelingObjects.Dynamic.BoundaryConditionTypeObject_BoundaryElementType)outfallElement.BoundaryConditionTypeObject();
                        // CheckBoundaryElementOfOutfallExist decides whether the reference is
                        // followed. The recursive call then applies the rule for the referenced
                        // element's type.
                        int refElementId = boundaryConditionType.BoundaryElementType_ElementID;
                        //check if boundary element exists
                        if (refElementId > 0 && inputData.CheckBoundaryElementOfOutfallExist(refElementId))
                        {
                            ValidateConduitInvertToAdjacentNode(startOrStop, invert, refElementId, inCalculation);
                        }
                    }

                    break;
                case DomainElementType.PondOutletStructureElementManager:
                    int pondId;
                    // A pond outlet is judged against its upstream pond. The bottom rule applies
                    // only when the outlet's data type is OutletInvertElevation; otherwise only
                    // the pond top is checked.
                    pondId = networkinput.PondOutletStructureElementInput().Physical_UpstreamPondID(nodeId);
                    if (pondId > 0 && networkinput.DomainDataSet.PondElementManager.Exists(pondId))
                    {
                        LinkValidation.ValidateOneLinktoPondOutletNode(InputData.DomainDataSet, scenarioId, nodeId ,UserNotifications, inCalculation);
                        bool ifValidatePondInvert = false;
                        PondOutletDataTypeEnum PondDataType = networkinput.PondOutletStructureElementInput().PondOutletDataType(nodeId);
                        if(PondDataType == PondOutletDataTypeEnum.OutletInvertElevation)
                            ifValidatePondInvert = true;
                        else
                            ifValidatePondInvert = false;
                        CheckInvertToAdjacentPond(startOrStop, invert, pondId, ifValidatePondInvert, inCalculation);
                    }
                    break;
                // These node and link types have no invert rule here.
                case DomainElementType.Unknown:
                    break;
                case DomainElementType.CrossStructure:
                    break;
                case DomainElementType.Bridge:
                    break;
                case DomainElementType.ConduitElementManager:
                    break;
                case DomainElementType.CatalogConduit:
                    break;
            }
        }

        /// <summary>
        /// Check the invert to the adjucent pond to be sure that 
        /// the link invert and pond connect well.
        /// </summary>
        private void CheckInvertToAdjacentPond(LinkStartStopEnum startOrStop, double invert, int pondId,bool validatePondInvert, bool inCalculation)
        {
            double TopElevation;
            double BottomElevation;

            // When the pond's elevations are not found, the method returns without adding
            // anything.
            bool PondExists = inputData.GetPondTopAndBottomElevation(pondId, out TopElevation, out BottomElevation);  

            if (PondExists)
            {
                // A conduit more than 0.001 above the pond top gets a Caution. Example: with a top
                // of 110, an invert of 110.0005 passes and 110.002 is flagged.
                if (invert > TopElevation+0.001)
                {
                    bool isBoundaryOutfall = false;

                    LinkValidation.GetLinkStartOrStopNodeAndIsBoundaryElementInfo(networkinput, id, pondId, startOrStop, out isBoundaryOutfall);

                    NotificationLevel lelvel = NotificationLevel.Caution;
                    
                    LinkValidation.CreateLinkInvertHigherThanPondTopNotification(scenarioId, id, invert, TopElevation, startOrStop,lelvel , UserNotifications, NumericFormatterMap, inCalculation);
                }
                // The bottom rule runs only when validatePondInvert is set, so a conduit more than
                // 0.001 below the bottom then gets an Error.
                if (validatePondInvert && invert < BottomElevation - 0.001)
                {
                    bool isBoundaryOutfall = false;

                    LinkValidation.GetLinkStartOrStopNodeAndIsBoundaryElementInfo(networkinput, id, pondId, startOrStop, out isBoundaryOutfall);

                    NotificationLevel lelvel;
                    if (validatePondInvert)
                        lelvel = NotificationLevel.Error;
                    else
                        lelvel = NotificationLevel.Caution;

                    LinkValidation.CreateLinkInvertLowerThanPondBottomNotification(scenarioId, id, invert, BottomElevation, startOrStop, lelvel, UserNotifications, NumericFormatterMap, inCalculation);
                }
            }
        }

        /// <summary>
        /// User-defined conduits are judged by their own roughness type, and every other conduit
        /// type goes to the catalog roughness checks. A roughness type with no case adds nothing.
        /// </summary>
        void ValidateConduitManningNumbers(IList userNotificationList)
        {
            if (ConduitElement.ConduitType == ConduitTypeEnum.UserDefined)
            {
                switch (ConduitElement.RoughnessType)
                {
                    case RoughnessTypeEnum.ManningsN:
                        ValidateSingleManningType();
                        break;

                    case RoughnessTypeEnum.RoughnessDepth_RoughnessType:
                        ValidateNdepthType();
                        break;

                    case RoughnessTypeEnum.RoughnessFlow_RoughnessType:
                        ValidateNflowType();
                        break;

                    case RoughnessTypeEnum.HorizontalSegment_RoughnessType:
                        ValidateHorizontalSegmentType();
                        break;

                    case RoughnessTypeEnum.BankChannel_RoughnessType:
                        ValidateOverBankChannelType();
                        break;
                }
                return;
            }

            ValidateCatalogPipeMannings(userNotificationList);
        }

        void ValidateCatalogPipeMannings(IList userNotificationList)
        {
            // Reads the conduitEle field directly; ValidateConduitManningNumbers has already
            // filled it through ConduitElement. The local conduitTypeObj hides the field of the
            // same name within this method.
            Syrofen.Domain.ModelingObjects.Dynamic.ConduitTypeObject_CatalogConduitType conduitTypeObj = (Syrofen.Domain.ModelingObjects.Dynamic.ConduitTypeObject_CatalogConduitType)conduitEle.ConduitTypeObject();
            int catalogPipeId = conduitTypeObj.CatalogPipeType_CatalogPipeID;

            if (networkinput.DomainDataSet.CatalogConduitElementManager.Exists(catalogPipeId))
            {
                Syrofen.Domain.ModelingObjects.Dynamic.CatalogConduitElement catalogConduitObject = (Syrofen.Domain.ModelingObjects.Dynamic.CatalogConduitElement)networkinput.DomainDataSet.CatalogConduitElementManager.Element(catalogPipeId);

                switch (catalogConduitObject.CatalogConduitRoughnessType)
                {
                    case CatalogConduitRoughnessTypeEnum.ManningsN:
                        {
							//get n from classsize
                            double manningsN = 0;
                            // Most catalog shapes store n per class size, so the conduit's size
                            // guid picks the row.
                            if (catalogConduitObject.CatalogConduitShape != CatalogConduitShapeEnum.IrregularClosedSection)
                            {
                                Syrofen.Support.Support.IField conduitTypeCatalogPipeSize = networkinput.DomainDataSet.FieldManager.DomainElementField("CatalogPipeType_CatalogPipeSize", "Physical", "Conduit");
                                string classSizeGuid = (string)conduitTypeCatalogPipeSize.GetValue(ID);

                                Syrofen.Support.Support.IField classSizeCollectionField = networkinput.DomainDataSet.FieldManager.SupportElementField("ClassSizeCollection", "CatalogConduit");
                                ICollectionFieldListManager classSizeList = (ICollectionFieldListManager)classSizeCollectionField.GetValue(catalogPipeId);
                                Syrofen.Support.Support.IField classSizeGuidField = classSizeList.Field("ClassSizeCollection_Guid");
                                FilterContextCollection searchFilterContextCollection = new FilterContextCollection();
                                searchFilterContextCollection.Add(classSizeGuidField, ComparisonOperator.EqualTo, classSizeGuid);
                                HmIDCollection row = (HmIDCollection)((Syrofen.Domain.ISelectableManager)classSizeList).SelectElementIDs(new SortContextCollection(), searchFilterContextCollection);


                                // If the guid does not match exactly one row, manningsN stays 0
                                // and is still passed to ValidateManningN.
                                if (row.Count == 1)
                                {
                                    int rowID = row[0];
                                    IUnitizedField classSizeMannings = classSizeList.Field("ClassSizeCollection_ManningsN") as IUnitizedField;
                                    manningsN = classSizeMannings.GetDoubleValue(rowID);
                                }

                            }
                            else
                            {
                                // Irregular closed sections have no class-size rows, so a single n
                                // is read from the catalog conduit itself.
                                IUnitizedField catalogConstantManningsN = catalogConduitObject.Manager.DomainDataSet.FieldManager.SupportElementField("ConstantRoughnessType_ManningsN", 106) as IUnitizedField;

                                manningsN = catalogConstantManningsN.GetDoubleValue(catalogPipeId);

                            }
                            LinkValidation.ValidateManningN(scenarioId, id, manningsN, UserNotifications, false);
                        }


                        break;
                    case CatalogConduitRoughnessTypeEnum.RoughnessDepth:
                        int roughnessDepthCurveCount = catalogConduitObject.RoughnessDepthCurveCount;
                        // A depth-based roughness curve needs at least two points. With fewer,
                        // only the missing-curve notification is added.
                        if (roughnessDepthCurveCount < 2)
                        {
                            LinkValidation.CreateNoManningNDepthCurveNotification(scenarioId, id, UserNotifications, false);
                        }
                        else
                        {
                            ICollectionFieldListManager nDepthList = catalogConduitObject.RoughnessDepthCurve;
                            Syrofen.Support.Support.IField depthField = nDepthList.Field("RoughnessDepthCurve_Depth");
                            Syrofen.Support.Support.IField nField = nDepthList.Field("RoughnessDepthCurve_ManningsN");

                            IDictionary roughnessDepthTable = depthField.GetValues();
                            double[] depths = ValidationUtility.GetValuesFromHashtable(roughnessDepthTable);
                            IDictionary nTable = nField.GetValues();
                            double[] nArray = ValidationUtility.GetValuesFromHashtable(nTable);
                            LinkValidation.ValidateDepthManningType(scenarioId, id, depths, nArray, DomainElementType.ConduitElementManager, inputData, UserNotifications, NumericFormatterMap, false);
                        }
                        break;

                    case CatalogConduitRoughnessTypeEnum.RoughnessFlow:

                        int roughnessFlowCurveCount = catalogConduitObject.RoughnessFlowCurveCount;
                        // A flow-based roughness curve also needs at least two points before its
                        // values are checked.
                        if (roughnessFlowCurveCount < 2)
                        {
                            LinkValidation.CreateNoManningNFlowCurveNotification(scenarioId, id, UserNotifications, false);
                        }
                        else
                        {
                            ICollectionFieldListManager nFlowList = catalogConduitObject.RoughnessFlowCurve;
                            Syrofen.Support.Support.IField flowField = nFlowList.Field("RoughnessFlowCurve_Flow");
                            Syrofen.Support.Support.IField nField = nFlowList.Field("RoughnessFlowCurve_ManningsN");
                            IDictionary roughnessFlowTable = flowField.GetValues();
                            IDictionary nTable = nField.GetValues();
                            double[] flows = ValidationUtility.GetValuesFromHashtable(roughnessFlowTable);
                            double[] nArray = ValidationUtility.GetValuesFromHashtable(nTable); ;

                            LinkValidation.ValidateFlowManningType(scenarioId, id, flows, nArray, DomainElementType.ConduitElementManager, inputData, UserNotifications, NumericFormatterMap, false);
                        }
                        break;

                }
            }
            else
            {
                // A missing catalog is reported through the userNotificationList parameter, which
                // in Validate is the same list as the base list. The notification carries the id
                // of the conduit's type object rather than the conduit id, and uses the active
                // scenario id.
                Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
                    3,
                    NotificationLevel.Error,
                    MessageKeys.DynamicLinkValidationCatalogConduitNoLongerExists.ToString(),
                    "HydraulicsValidationSource".ToString(System.Globalization.CultureInfo.InvariantCulture),
                    conduitTypeObj.Id,
                    string.Empty,
                    networkinput.DomainDataSet.ScenarioManager.ActiveScenarioID);
                userNotificationList.Add(userNotification);

            }
        }

        /// <summary>
        /// A single Manning's n entered on the conduit is passed straight to the shared rule.
        /// </summary>
        void ValidateSingleManningType()
        {
            double manningsN = ConduitElement.Physical_ManningsN;
            LinkValidation.ValidateManningN(scenarioId, id, manningsN, UserNotifications, false);
        }

        void ValidateNdepthType()
        {
            // Casts the roughness type object to the depth-curve form.
            // ValidateConduitManningNumbers calls this method only when the roughness type is the
            // depth curve.
            Syrofen.Domain.ModelingObjects.Dynamic.RoughnessTypeObject_RoughnessDepthType nDepthType = (Syrofen.Domain.ModelingObjects.Dynamic.RoughnessTypeObject_RoughnessDepthType)ConduitElement.RoughnessTypeObject();
            ICollectionFieldListManager nDepthList = nDepthType.RoughnessDepthCurve;
            int roughnessDepthCurveCount = nDepthList.Count;
            if (roughnessDepthCurveCount < 2)
            {
                LinkValidation.CreateNoManningNDepthCurveNotification(scenarioId, id, UserNotifications, false);
            }
            else
            {
                Syrofen.Support.Support.IField depthField = nDepthList.Field("RoughnessDepthCurve_Depth");
                Syrofen.Support.Support.IField nField = nDepthList.Field("RoughnessDepthCurve_ManningsN");

                IDictionary roughnessDepthTable = depthField.GetValues();
                IDictionary nTable = nField.GetValues();

                double[] depths = ValidationUtility.GetValuesFromHashtable(roughnessDepthTable);
                double[] nArray = ValidationUtility.GetValuesFromHashtable(nTable);

                LinkValidation.ValidateDepthManningType(scenarioId, id, depths, nArray, DomainElementType.ConduitElementManager, inputData, UserNotifications, NumericFormatterMap, false);
            }

        }

        void ValidateNflowType()
        {
            // Casts the roughness type object to the flow-curve form. This method is only reached
            // when the roughness type is the flow curve.
            Syrofen.Domain.ModelingObjects.Dynamic.RoughnessTypeObject_RoughnessFlowType nFlowCurve = (Syrofen.Domain.ModelingObjects.Dynamic.RoughnessTypeObject_RoughnessFlowType)ConduitElement.RoughnessTypeObject();
            ICollectionFieldListManager nFlowList = nFlowCurve.RoughnessFlowCurve;
            int roughnessFlowCurveCount = nFlowList.Count;
            if (roughnessFlowCurveCount < 2)
            {
                LinkValidation.CreateNoManningNFlowCurveNotification(scenarioId, id, UserNotifications, false);
            }
            else
            {
                Syrofen.Support.Support.IField flowField = nFlowList.Field("RoughnessFlowCurve_Flow");
                Syrofen.Support.Support.IField nField = nFlowList.Field("RoughnessFlowCurve_ManningsN");

                IDictionary roughnessFlowTable = flowField.GetValues();
                IDictionary nTable = nField.GetValues();

                double[] flows = ValidationUtility.GetValuesFromHashtable(roughnessFlowTable);
                double[] nArray = ValidationUtility.GetValuesFromHashtable(nTable);

                LinkValidation.ValidateFlowManningType(scenarioId, id, flows, nArray, DomainElementType.ConduitElementManager, inputData, UserNotifications, NumericFormatterMap, false);
            }
        }

        /// <summary>
        /// Horizontal-segment roughness is accepted only on generic sections, whose station table
        /// carries an n value for each station. Any other shape raises an error.
        /// </summary>
        void ValidateHorizontalSegmentType()
        {
            ConduitShapeEnum conduitShape = ConduitElement.ConduitShape;

            switch (conduitShape)
            {
                case ConduitShapeEnum.GenericConduitType:
                    ValidateHorizontalSegmentTypeOfPrismaticChannel();
                    break;

                default:
                    CreateNonGenericConduitHasHorizontalSegmentManningNotification(scenarioId, id, UserNotifications, false);
                    break;
            }
        }

        private void ValidateHorizontalSegmentTypeOfPrismaticChannel()
        {
            Syrofen.Domain.ModelingObjects.Dynamic.ConduitShapeObject_IrregularChannelType irregularChannel = (Syrofen.Domain.ModelingObjects.Dynamic.ConduitShapeObject_IrregularChannelType)ConduitElement.ConduitShapeObject();
            // Uses the same three-point minimum as ValidateGenericConduit. The per-station n
            // values are read from the same station table.
            if (irregularChannel.IrregularChannelCollectionCount > 2)
            {
                ICollectionFieldListManager stationTable = irregularChannel.IrregularChannelCollection;
                int stationsCount = stationTable.Count;
                Syrofen.Support.Support.IField manningsField = stationTable.Field("IrregularChannelCollection_ManningsN");

                System.Collections.IDictionary manningsTable = manningsField.GetValues();
                double[] manningsArr = ValidationUtility.GetValuesFromHashtable(manningsTable);

                LinkValidation.ValidateHorizontalSegmentManningStationMannings(scenarioId, id, manningsArr, DomainElementType.ConduitElementManager, inputData, UserNotifications, NumericFormatterMap, false);
            }
            else
                LinkValidation.CreateNoStationElevationCurveNotification(scenarioId, id, UserNotifications, false);
        }

        

        /// <summary>
        /// Overbank roughness needs a generic section. The bank stations are checked against the
        /// stored station array, and the three n values are checked whatever the shape.
        /// </summary>
        void ValidateOverBankChannelType()
        {
            ConduitShapeEnum conduitShape = networkinput.ConduitElementInput().ConduitShape(id);

            if (conduitShape != ConduitShapeEnum.GenericConduitType)
            {
                CreateNonGenericConduitHasOverbankChannelManningNotification(scenarioId, id, UserNotifications, false);
            }
            else
            {
                // stations is filled by ValidateGenericConduit earlier in the same pass. If it is
                // null or has fewer than three points, the bank stations are not checked.
                if ((stations != null) && (stations.Length > 2))
                {
                    double leftBankStation = networkinput.ConduitElementInput().IrregularChannelType_LeftBankStation(id);
                    double rightBankStation = networkinput.ConduitElementInput().IrregularChannelType_RightBankStation(id);
					int index;
					// Only whether each bank station is found matters here; the index returned by
					// the helper is not used.
					bool bLeftInRange = ValidationUtility.CheckIfArrayContainsValue(stations,leftBankStation,out index);
					bool bRightInRange = ValidationUtility.CheckIfArrayContainsValue(stations,rightBankStation,out index);
					if(!bLeftInRange)
						LinkValidation.CreateLeftBankStationNotExistNotification(scenarioId, id, leftBankStation, UserNotifications, NumericFormatterMap);
					if (!bRightInRange)
						LinkValidation.CreateRightBankStationNotExistNotification(scenarioId,id,rightBankStation, UserNotifications, NumericFormatterMap);



                    // The left bank may exceed the right by up to SmallValue. Example: left 10.005
                    // with right 10.0 passes, while 10.02 exceeds 10.01 and is flagged.
                    if (leftBankStation > rightBankStation + SmallValue)
                    {
                        Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
                            0,
                            NotificationLevel.Error,
                            MessageKeys.CSDRiskIrregularChannelLeftBankStationGreaterThanRightBankStation.ToString(),
                            "HydraulicsValidationSource",
                            id,
                            string.Empty,
                            scenarioId);

                        UserNotifications.Add(userNotification);
                    }
                }
            }

            // Assumes the roughness type object is the bank-channel form, as it is whenever this
            // method is reached from ValidateConduitManningNumbers.
            Syrofen.Domain.ModelingObjects.Dynamic.RoughnessTypeObject_BankChannelType nBankChannelType = (Syrofen.Domain.ModelingObjects.Dynamic.RoughnessTypeObject_BankChannelType)ConduitElement.RoughnessTypeObject();
            double leftManningsN;
            double rightManningsN;
            double channelManningsN;
            leftManningsN = nBankChannelType.BankChannelType_LeftManningsN;
            rightManningsN = nBankChannelType.BankChannelType_RightManningsN;
            channelManningsN = nBankChannelType.BankChannelType_ChannelManningsN;

            LinkValidation.ValidateOverbankChannelMannings(scenarioId, id, leftManningsN, rightManningsN, channelManningsN, UserNotifications, false);
        }

        /// <summary>
        /// Decides whether the conduit can act as a culvert. If it can, both end nodes are resolved
        /// to the elements behind them and handed to the culvert calculator. If it cannot, the
        /// method only looks for a headwall start with an inlet description and adds an
        /// informational note.
        /// </summary>
        void ValidateCulvert(bool inCalculation)
        {
            bool isPossibleCulvert = false;
            switch (ConduitElement.ConduitType)
            {
                case ConduitTypeEnum.UserDefined:
                    // A user-defined conduit counts as a culvert only when it is circular or
                    // box-shaped and has its isCulvert flag set.
                    if (ConduitElement.ConduitShape == ConduitShapeEnum.CircularConduitType)
                    {
                        isPossibleCulvert = ConduitElement.isCulvert;
                    }
                    else if (ConduitElement.ConduitShape == ConduitShapeEnum.BoxConduitType)
                    {
                        isPossibleCulvert = ConduitElement.isCulvert;
                    }
                    break;
                case ConduitTypeEnum.CatalogConduit:
                    Syrofen.Domain.ModelingObjects.Dynamic.ConduitTypeObject_CatalogConduitType conduitTypeObj = (Syrofen.Domain.ModelingObjects.Dynamic.ConduitTypeObject_CatalogConduitType)ConduitTypeObject;
                    // A catalog conduit counts as a culvert when isCulvert is set and the
                    // referenced catalog shape is circular or box.
                    if (ConduitElement.isCulvert)
                    {
                        int catalogPipeID = conduitTypeObj.CatalogPipeType_CatalogPipeID;
                        // A catalog id of 0 ends the method, which skips the headwall note in the
                        // else branch as well.
                        if (catalogPipeID == 0)
                            return;
                        Syrofen.Domain.ModelingObjects.Dynamic.CatalogConduitElement catalogPipeElement = (Syrofen.Domain.ModelingObjects.Dynamic.CatalogConduitElement)NetworkInput.DomainDataSet.CatalogConduitElementManager.Element(catalogPipeID);
                        if (catalogPipeElement.CatalogConduitShape == CatalogConduitShapeEnum.Circular || catalogPipeElement.CatalogConduitShape == CatalogConduitShapeEnum.Box)
                            isPossibleCulvert = true;
                    }
                    break;
                default:
                    isPossibleCulvert = false;
                    break;
            }
            if (isPossibleCulvert)
            {
                int startNodeID = networkinput.ConduitElementInput().HMITopologyStartNodeID(id);
                // A pond outlet start is replaced by its upstream pond id, and an outfall with a
                // boundary element is replaced by the referenced element id.
                if (inputData.GetDomainElementType(startNodeID) == DomainElementType.PondOutletStructureElementManager)
                    startNodeID = networkinput.PondOutletStructureElementInput().Physical_UpstreamPondID(startNodeID);
                else if (inputData.GetDomainElementType(startNodeID) == DomainElementType.OutfallElementManager)
                {
                    if (networkinput.OutfallElementInput().BoundaryConditionType(startNodeID) == BoundaryConditionTypeEnum.BoundaryElementType)
                    {
                        OutfallElement startNodeElement = (OutfallElement)networkinput.DomainDataSet.OutfallElementManager.Element(startNodeID);
                        Syrofen.Domain.ModelingObjects.Dynamic.BoundaryConditionTypeObject_BoundaryElementType startBoundaryConditionType = (Syrofen.Domain.ModelingObjects.Dynamic.BoundaryConditionTypeObject_BoundaryElementType)startNodeElement.BoundaryConditionTypeObject();
                        startNodeID = startBoundaryConditionType.BoundaryElementType_ElementID;
                    }
                    else
                    {
                        return; // Conduit can not be a culvert if it connects to a non Boundary Element Type outfall
                    }
                }
                int stopNodeID = networkinput.ConduitElementInput().HMITopologyStopNodeID(id);
                // The stop node is resolved in the same way, but an outfall whose referenced
                // element id is 0 ends the method, as the comment below notes.
                if (inputData.GetDomainElementType(stopNodeID) == DomainElementType.PondOutletStructureElementManager)
                    stopNodeID = networkinput.PondOutletStructureElementInput().Physical_UpstreamPondID(stopNodeID);
                else if (inputData.GetDomainElementType(stopNodeID) == DomainElementType.OutfallElementManager)
                {
                    if (networkinput.OutfallElementInput().BoundaryConditionType(stopNodeID) == BoundaryConditionTypeEnum.BoundaryElementType)
                    {
                        OutfallElement stopOutfallElement = (OutfallElement)networkinput.DomainDataSet.OutfallElementManager.Element(stopNodeID);
                        Syrofen.Domain.ModelingObjects.Dynamic.BoundaryConditionTypeObject_BoundaryElementType stopBoundaryConditionType = (Syrofen.Domain.ModelingObjects.Dynamic.BoundaryConditionTypeObject_BoundaryElementType)stopOutfallElement.BoundaryConditionTypeObject();
                        if (stopBoundaryConditionType.BoundaryElementType_ElementID == 0)
                        {
                            return; // Conduit can not be a culvert if it connects to an Outfall that has not been assigned an extension
                        }
                        stopNodeID = stopBoundaryConditionType.BoundaryElementType_ElementID;
                    }
                    else
                    {
                        return; // Conduit can not be a culvert if it connects to a non Boundary Element Type outfall
                    }
                }

                // The calculator receives the conduit element, the two resolved node ids and the
                // active scenario id in one object array, together with the base notification
                // manager.
                if (null != DrainageMasterCalculator)
                    DrainageMasterCalculator.CulvertCalculator.Validate(null, base.UserNotificationManager, new object[] { ConduitElement, startNodeID, stopNodeID, networkinput.DomainDataSet.ScenarioManager.ActiveScenarioID });
            }
            else
            {
                // For a conduit not treated as a culvert, a headwall start whose inlet description
                // names an existing element gets an Information notification.
                int startNodeID = networkinput.ConduitElementInput().HMITopologyStartNodeID(id);
                if (startNodeID > 0 && networkinput.DomainDataSet.Exists(startNodeID))
                {
                    if (networkinput.DomainDataSet.DomainElementTypeID(startNodeID) == (int)DomainElementType.Headwall)
                    {
                        bool validationSuccess=false;
                        Syrofen.Support.Support.IField headwallPhysicalInletDescriptionField = networkinput.DomainDataSet.FieldManager.DomainElementField("Physical_InletDescription", "Physical", "Headwall");
                        object headwallPhysicalInletDescriptionValue = headwallPhysicalInletDescriptionField.GetValue(startNodeID);
                        int upstreamInletId=0;
                        if (headwallPhysicalInletDescriptionValue != null)
                        {
                            if (headwallPhysicalInletDescriptionValue is int)
                            {
                                upstreamInletId = (int)headwallPhysicalInletDescriptionValue;
                                // The inlet description only counts when it is an int id of an
                                // element that exists in the data set.
                                validationSuccess = networkinput.DomainDataSet.Exists(upstreamInletId);
                           }
                        }

                        if (validationSuccess)
                        {
                            CreateCulvertIsFalseNotExpectedValidation(scenarioId, id, UserNotifications, inCalculation);

                        }
                    }
                }
            }
        }

        void CreateCulvertConnectedToOutfallUserNotification(int conduitId, bool inCalculation)
        {
            Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
                0,
                NotificationLevel.Caution,
                MessageKeys.DynamicLinkValidationCulvertConnectedToOutfall.ToString(),
                "HydraulicsValidationSource",
                conduitId,
                string.Empty,
                scenarioId);

            UserNotifications.Add(userNotification);
        }

        /// <summary>
        /// Entrance and exit coefficients are checked independently. Each must lie between -0.001
        /// and 1.0.
        /// </summary>
        void ValidateEntranceExitLoss()
        {
            double entranceLoss = networkinput.ConduitElementInput().Headloss_EntranceLossCoefficient(id);
            double exitLoss = networkinput.ConduitElementInput().Headloss_ExitLossCoefficient(id);
            
               ValidateConduitEntranceLoss(scenarioId, id, entranceLoss, UserNotifications, NumericFormatterMap, false);
               ValidateConduitExitLoss(scenarioId, id, exitLoss, UserNotifications, NumericFormatterMap, false);

        }


        /// <summary>
        /// Both ends are tested even when the first one fails, so a conduit with two bad nodes gets
        /// both notifications.
        /// </summary>
        bool ValidateActiveUpAndDownStreamNodes()
        {
			bool success=true;
            int activeStartNodeID = ConduitElement.HMITopologyStartNodeID;
            if (!inputData.CheckIfElementExists(activeStartNodeID)
                || !inputData.IsNodeLinkActive(activeStartNodeID))
            {
                LinkValidation.CreateLinkStartNodeInActiveNotification(scenarioId, id, UserNotifications, false);
                success=false;
            }

            int activeStopNodeID = ConduitElement.HMITopologyStopNodeID;

            if (!inputData.CheckIfElementExists(activeStopNodeID)
                || !inputData.IsNodeLinkActive(activeStopNodeID))
            {
                LinkValidation.CreateLinkEndNodeInActiveNotification(scenarioId, id, UserNotifications, false);
                success=false;
            }
			return success;

        }

        /// <summary>
        /// Reports conduits whose two ends are the same node, or resolve to the same element.
        /// Outfalls and headwalls with a boundary element are resolved to the referenced element,
        /// and pond outlets and other headwalls to their upstream pond.
        /// </summary>
        void ValidateLoopedConduit()
        {
            int activeStartNodeID = networkinput.ConduitElementInput().HMITopologyStartNodeID(id);
            int activeStopNodeID = networkinput.ConduitElementInput().HMITopologyStopNodeID(id);

            //check outfalls merging in to one
            LinkValidation.CheckIfLinkUpstreamAndDownstreamNodesAreOutfalls(NetworkInput, id, activeStartNodeID, activeStopNodeID, UserNotifications, scenarioId, false);

            // When the raw ids match, the notification has empty labels, since no resolution took
            // place.
            if (activeStartNodeID == activeStopNodeID)
            {
                LinkValidation.CreateLinkUpstreamAndDownstreamSameNodeNotification(scenarioId, id, string.Empty, string.Empty, UserNotifications, false);
            }
            else
            {
                // Headwalls with a boundary-element condition are tested before plain headwalls,
                // so only the remaining headwalls fall through to the upstream-pond lookup.
                if (inputData.GetDomainElementType(activeStartNodeID)==DomainElementType.OutfallElementManager
                    && networkinput.OutfallElementInput().BoundaryConditionType(activeStartNodeID)==BoundaryConditionTypeEnum.BoundaryElementType)
                    activeStartNodeID = GetReferencedNodeId(activeStartNodeID);
                else if (inputData.GetDomainElementType(activeStartNodeID)==DomainElementType.Headwall
                    &&((BoundaryConditionTypeEnum)networkinput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("BoundaryConditionType", "BoundaryCondition").GetValue(activeStartNodeID))==BoundaryConditionTypeEnum.BoundaryElementType)
                    activeStartNodeID = GetReferencedNodeId(activeStartNodeID);
                else if (inputData.GetDomainElementType(activeStartNodeID)==DomainElementType.PondOutletStructureElementManager)
                    activeStartNodeID = GetUpstreamPondId(activeStartNodeID);
                else if (inputData.GetDomainElementType(activeStartNodeID)==DomainElementType.Headwall)
                    activeStartNodeID = GetUpstreamPondId(activeStartNodeID);


                if (inputData.GetDomainElementType(activeStopNodeID) == DomainElementType.OutfallElementManager
                    && networkinput.OutfallElementInput().BoundaryConditionType(activeStopNodeID) == BoundaryConditionTypeEnum.BoundaryElementType)
                    activeStopNodeID = GetReferencedNodeId(activeStopNodeID);
                else if (inputData.GetDomainElementType(activeStopNodeID)==DomainElementType.Headwall
                    &&((BoundaryConditionTypeEnum)networkinput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("BoundaryConditionType", "BoundaryCondition").GetValue(activeStopNodeID))==BoundaryConditionTypeEnum.BoundaryElementType)
                    activeStopNodeID = GetReferencedNodeId(activeStopNodeID);
                else if (inputData.GetDomainElementType(activeStopNodeID) == DomainElementType.PondOutletStructureElementManager)
                    activeStopNodeID = GetUpstreamPondId(activeStopNodeID);
                else if (inputData.GetDomainElementType(activeStopNodeID) == DomainElementType.Headwall)
                    activeStopNodeID = GetUpstreamPondId(activeStopNodeID);

                // Example: a conduit from a pond outlet of pond P to an outfall whose boundary
                // element is P resolves both ends to P and is reported. The > 0 guard stops two
                // failed lookups, each returning -1, from counting as a loop.
                if (activeStartNodeID == activeStopNodeID && activeStartNodeID > 0)
                {

                    string connectedStartLabelsString=string.Empty;
                    string connectedStopLabelsString=string.Empty;
                    
                    LinkValidation.GetLoopedLinkStartAndStopNodeInfoString(networkinput,inputData,id,networkinput.ConduitElementInput().HMITopologyStartNodeID(id),networkinput.ConduitElementInput().HMITopologyStopNodeID(id),ref connectedStartLabelsString,ref connectedStopLabelsString);

                    LinkValidation.CreateLinkUpstreamAndDownstreamSameNodeNotification(scenarioId, id, connectedStartLabelsString, connectedStopLabelsString, UserNotifications, false);
                }
            }
        }
        /// <summary>
        /// Returns the headwall's upstream pond id, or -1 when that value is missing or not an int.
        /// For any other node, it returns the pond outlet's upstream pond id as stored.
        /// </summary>
        int GetUpstreamPondId(int outfallNodeId)
        {
            
            if (networkinput.DomainDataSet.DomainElementTypeID(outfallNodeId) == (int)DomainElementType.Headwall)
            {
                int pondid = -1;
                object pondIDValue = networkinput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("Physical_UpstreamPondID", "Physical").GetValue(outfallNodeId);
                if (pondIDValue != null)
                {
                    if (pondIDValue is int)
                        pondid = (int)pondIDValue;
                }
                return pondid;
            } 
            else
            {
                int pondId = networkinput.PondOutletStructureElementInput().Physical_UpstreamPondID(outfallNodeId);
                return pondId;
            }
        }

        /// <summary>
        /// Returns the headwall's referenced boundary element id, or -1 when it is missing or not
        /// an int. For any other node, it returns the outfall's referenced element id, which is 0
        /// when none is assigned.
        /// </summary>
        int GetReferencedNodeId(int outfallNodeId)
        {
            
            if (networkinput.DomainDataSet.DomainElementTypeID(outfallNodeId) == (int)DomainElementType.Headwall)
            {
                int refELementId = -1;
                object refELementIdValue = networkinput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition").GetValue(outfallNodeId);
                if (refELementIdValue != null)
                {
                    if (refELementIdValue is int)
                        refELementId = (int)refELementIdValue;
                }
                return refELementId;
            } 
            else
            {
                OutfallElement outfallElement = (OutfallElement)networkinput.DomainDataSet.OutfallElementManager.Element(outfallNodeId);
                Syrofen.Domain.ModelingObjects.Dynamic.BoundaryConditionTypeObject_BoundaryElementType refConBoundaryConditionType = (Syrofen.Domain.ModelingObjects.Dynamic.BoundaryConditionTypeObject_BoundaryElementType)outfallElement.BoundaryConditionTypeObject();
                return refConBoundaryConditionType.BoundaryElementType_ElementID;
            }
        }

        /// <summary>
        /// Undefined catalog conduits are checked as virtual links. Other conduits have their start
        /// and stop control structures checked when those are enabled. A structure is not allowed
        /// next to an outfall, a headwall of the invert-elevation or boundary-element type, or a
        /// pond.
        /// </summary>
        void ValidateControlStructure()
        {
            ConduitShapeEnum conduitShape = networkinput.ConduitElementInput().ConduitShape(id);

            // The result of ValidateVirtualLink is not used here; only the notifications it adds
            // matter.
            if (conduitShape == ConduitShapeEnum.UndefinedCatalogConduitType)
                ValidateVirtualLink(scenarioId, id, networkinput, supportinput, inputData, UserNotifications, NumericFormatterMap, false);
            else
            {
                if (networkinput.ConduitElementInput().Physical_HasStartControlStructure(id))
                {
                    int upStreamNodeId = networkinput.ConduitElementInput().HMITopologyStartNodeID(id);
                    DomainElementType upStreamDomainTypeID = inputData.GetDomainElementType(upStreamNodeId);
                    // Counts the start node as outfall-like when it is an outfall, or a headwall
                    // whose boundary type is invert elevation or boundary element.
                    bool controlNearOutfall = upStreamDomainTypeID == DomainElementType.OutfallElementManager;
                    if(!controlNearOutfall)
                        if (upStreamDomainTypeID == DomainElementType.Headwall)
                        {
                            int headwallType = (int)InputData.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults").GetValue(upStreamNodeId);
                            controlNearOutfall = (headwallType== (int)HeadwallTypeEnum.InvertElevation) || (headwallType== (int)HeadwallTypeEnum.BoundaryElementType);
                        }
                    if (controlNearOutfall  || upStreamDomainTypeID == DomainElementType.PondElementManager)
                    {

                        LinkValidation.CreateNoControlNearOutfallAllowedNotification(scenarioId, id, StructurePositions.Start, UserNotifications, false);

                    }
                    else
                    {
                        int startControlStructureId = networkinput.ConduitElementInput().Physical_StartControlStructureID(id);
                        // An enabled start structure with id 0, or an id that no longer exists, is
                        // an error. Otherwise the structure is checked against the conduit invert
                        // at the start node.
                        if (startControlStructureId == 0 || !networkinput.DomainDataSet.Exists(startControlStructureId))
                        {
                            UserNotifications.Add(NewUserNotification(
                                3,
                                NotificationLevel.Error,
                                "NoConduitStartStructureSpecifiedOrDoesNotExist",
                                "HydraulicsValidationSource",
                                id,
                                string.Empty,
                                ScenarioId));
                        }
                        else
                        {
                            double invert = inputData.GetConduitInvertAtNode(id, upStreamNodeId);
                            LinkValidation.ValidateLinkControlStructure(scenarioId, networkinput, inputData, id, startControlStructureId,
                                invert, StructurePositions.Start, UserNotifications, NumericFormatterMap, false);
                        }
                    }
                }

                if (networkinput.ConduitElementInput().Physical_HasStopControlStructure(id))
                {
                    int controlStructureId = networkinput.ConduitElementInput().Physical_StopControlStructure(id);
                    // On the stop side, the structure's existence is checked before the node
                    // position. A missing structure is therefore reported even next to an outfall
                    // or pond.
                    if (controlStructureId == 0 || !NetworkInput.DomainDataSet.Exists(controlStructureId))
                    {
                        UserNotifications.Add(NewUserNotification(
                            3,
                            NotificationLevel.Error,
                            "NoConduitStopStructureSpecifiedOrDoesNotExist",
                            "HydraulicsValidationSource",
                            id,
                            string.Empty,
                            ScenarioId));
                    }
                    else
                    {
                        int downStreamNodeId = networkinput.ConduitElementInput().HMITopologyStopNodeID(id);
                        DomainElementType downStreamDomainTypeID = inputData.GetDomainElementType(downStreamNodeId);
                        bool controlNearOutfall = downStreamDomainTypeID == DomainElementType.OutfallElementManager;
                        if(!controlNearOutfall)
                            if (downStreamDomainTypeID == DomainElementType.Headwall)
                            {
                                int headwallType = (int)InputData.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults").GetValue(downStreamNodeId);
                                controlNearOutfall = (headwallType== (int)HeadwallTypeEnum.InvertElevation) || (headwallType== (int)HeadwallTypeEnum.BoundaryElementType);
                            }
                        if (controlNearOutfall  || downStreamDomainTypeID == DomainElementType.PondElementManager)
                        {
                            LinkValidation.CreateNoControlNearOutfallAllowedNotification(scenarioId, id, StructurePositions.Stop, UserNotifications, false);
                        }
                        else
                        {
                            // A conduit with a flap gate needs the stop control structure to have
                            // its flap-gate setting on. Otherwise a notification is added, and the
                            // structure check still runs.
                            bool hasFlapGate = NetworkInput.ConduitElementInput().Physical_HasFlapGate(conduitEle.Id);
                            if (hasFlapGate)
                            {
                                Syrofen.Support.Support.IField csHasFlapGate = SupportInput.DomainDataSet.FieldManager.SupportElementField("ControlStructureElement_CsHasFlapGate", 9);
                                if (!((bool)csHasFlapGate.GetValue(controlStructureId)))
                                {
                                    LinkValidation.CreateControlStructureFlapGateSettingInvalid(ScenarioId, conduitEle.Id, StructurePositions.Stop, UserNotifications, false);
                                }
                            }
                               
                               
                            //use downstream invert
                            double invert = inputData.GetConduitInvertAtNode(id, downStreamNodeId);

                            // The structure is checked against the conduit invert at the
                            // downstream node.
                            LinkValidation.ValidateLinkControlStructure(scenarioId, networkinput, inputData, id, controlStructureId, invert, StructurePositions.Stop, UserNotifications, NumericFormatterMap, false);
                        }
                    }

                }

            }
        }
       
		/// <summary>
		/// Flags a diameter that is NaN or below 0.001. NaN is tested first because NaN &lt; 0.001
		/// is false, so without that branch a NaN diameter would pass unreported.
		/// </summary>
		public static void ValidateLocalCircularDiameter(int scenarioId, int conduitId, double diameter, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
		{
            if (double.IsNaN(diameter))
            {
                Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
                    3,
                    NotificationLevel.Error,
                    MessageKeys.DynamicLinkValidationCIRCULARDiameterIsNotANumber.ToString(),
                    "HydraulicsValidationSource",
                    conduitId,
                    string.Empty,
                    scenarioId,
                    new object[] { TextManager.Current["ConduitDiameter"] });

                userNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
            else if (diameter < 0.001)
            {
                // Example: a diameter of 0.0005 is flagged. In a calculation, the message text of
                // the notification becomes the exception message.
                Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
                    0,
                    NotificationLevel.Error,
                    MessageKeys.LinkValidationCircularDiameterBelowMinimum.ToString(),
                    "HydraulicsValidationSource",
                    conduitId,
                    36184.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    scenarioId,
                    new object[] { diameter },
                    new Unit[] { Unit.Feet },
                    new string[] { DataValidation.FormatterNamed("ConduitDiameter",numericFormatterMap) });

                userNotificationList.Add(userNotification);
                if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
        }

		/// <summary>
		/// Checks span and rise separately against 0.001, so one call can add two notifications,
		/// unless the first one throws during a calculation. The span is skipped for shapes that
		/// GetIfConduitNeedToValidateSpan excludes.
		/// </summary>
		public static void ValidateLocalRiseSpan(int scenarioId, int conduitId, double rise, double span, ConduitShapeEnum conduitShape, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
		{
            if ((span < 0.001) && (GetIfConduitNeedToValidateSpan(conduitShape)))
            {
                // A pipe arch with no span is reported as an unsupported shape rather than as a
                // small span.
                if (conduitShape == ConduitShapeEnum.PipeArchConduitType)
                {
                    Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
                        3,
                        NotificationLevel.Error,
                        "ConduitPipeArchShapeNotSupported",
                        "HydraulicsValidationSource",
                        conduitId,
                        string.Empty,
                        scenarioId);

                    userNotificationList.Add(userNotification);
                    if (inCalculation)
                        throw new ValidationException(TextManager.Current["ConduitPipeArchShapeNotSupported"]);

                }
                else
                {
                    string spanValueString = "ConduitSpan";
                    Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(0,
                        NotificationLevel.Error,
                        MessageKeys.LinkValidationSpanBelowMinimum.ToString(),
                        "HydraulicsValidationSource",
                        conduitId,
                        36185.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        scenarioId,
                        new object[] { span },
                        new Unit[] { Unit.Feet },
                        new string[] { DataValidation.FormatterNamed(spanValueString, numericFormatterMap) });

                    userNotificationList.Add(userNotification);
                    if (inCalculation)
                        throw new ValidationException();
                }
                
            }
            // A vertical ellipse with a rise below 0.001 gets a Caution; every other shape gets an
            // Error.
            if (rise < 0.001)
            {
                NotificationLevel notificationLevel;
                if (conduitShape == ConduitShapeEnum.VerticalEllipse)
                    notificationLevel = NotificationLevel.Caution;
                else
                    notificationLevel = NotificationLevel.Error;

                string riseValueString = "ConduitRise";

                Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(0,
                        notificationLevel,
                        MessageKeys.LinkValidationRiseBelowMinimum.ToString(),
                        "HydraulicsValidationSource",
                        conduitId,
                        36186.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        scenarioId,
                        new object[] { rise },
                        new Unit[] { Unit.Feet },
                        new string[] { DataValidation.FormatterNamed(riseValueString, numericFormatterMap) });

                userNotificationList.Add(userNotification);
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
		}

        /// <summary>
        /// Adds a Caution and does not throw, whatever the value of inCalculation.
        /// </summary>
        public static void CreateExplictEngineOnlySupportsDiversionLink(int conduitId, IList userNotificationList, bool inCalculation)
        {
            Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
                0,
                NotificationLevel.Caution,
                MessageKeys.CSDDynamicLinkValidationExplicitEngineOnlySupportsDiversionLink.ToString(),
                "HydraulicsValidationSource",
                conduitId);

            userNotificationList.Add(userNotification);
        }

        /// <summary>
        /// Adds an Error and, in a calculation, throws with the notification's message text.
        /// </summary>
        public static void CreateExplictEngineOnlySupportRiseSpanArch(int conduitId, IList userNotificationList, bool inCalculation)
        {
            Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
                0,
                NotificationLevel.Error,
                MessageKeys.CSDDynamicLinkValidationExplicitEngineOnlySupportRiseSpanArch.ToString(),
                "HydraulicsValidationSource",
                conduitId);
            userNotificationList.Add(userNotification);
            if(inCalculation)
                throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            
        }

        /// <summary>
        /// The radius has to be at least SmallValue and at least half the span, with the half span
        /// rounded to six decimals. Example: span 2.0 needs a radius of at least 1.0, so 0.9 is
        /// flagged; span 2.0000001 still needs only 1.0.
        /// </summary>
        public static void ValidateRectangularRoundChannelRadius(int scenarioId, int conduitId, double radius, double span, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            if (radius < SmallValue)
            {
                Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
                    0,
                    NotificationLevel.Error,
                    MessageKeys.LinkValidationBottomEllipseRadiusBelowMinimum.ToString(),
                    "HydraulicsValidationSource",
                    conduitId,
                    string.Empty,
                    scenarioId,
                    new object[] { radius },
                    new Unit[] { Unit.Feet },
                    new string[] { DataValidation.FormatterNamed("RectRoundChannelType_RectBottomRadius", numericFormatterMap) });

                userNotificationList.Add(userNotification);
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
            else if (radius < System.Math.Round((span / 2), 6))
            {
                Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
                    0,
                    NotificationLevel.Error,
                    "CSDRectRoundChannelRadiusLessHalfSpan",
                    "HydraulicsValidationSource",
                    conduitId,
                    string.Empty,
                    scenarioId,
                    new object[] { radius },
                    new Unit[] { Unit.Feet },
                    new string[] { DataValidation.FormatterNamed("RectRoundChannelType_RectBottomRadius", numericFormatterMap) });

                userNotificationList.Add(userNotification);
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }            
        }

        public static void ValidateModifiedBasketHandle(int scenarioID, int conduitID, double rise, double span, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // The rise has to be at least half the span, rounded to six decimals. Example: span 3
            // and rise 1.5 pass, while rise 1.49 fails.
            if (rise < System.Math.Round((span / 2), 6))
            {
                Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
                    0,
                    NotificationLevel.Error,
                    MessageKeys.CSDLinkValidationRiseLessHalfSapnIsInvalidForModifiedBasketHandle.ToString(),
                    "HydraulicsValidationSource",
                    conduitID,
                    string.Empty,
                    scenarioID);

                userNotificationList.Add(userNotification);
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
        }

        public static void ValidateRectangularTriangularChannelTriangleHeight(int scenarioId, int conduitId, double rise, double triangleHeight, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // The two conditions are tested independently, so a height below SmallValue that also
            // exceeds a smaller rise adds two notifications when not in a calculation.
            if (triangleHeight < SmallValue)
            {
                Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
                    0,
                    NotificationLevel.Error,
                    MessageKeys.LinkValidationTriangleHeightBelowMinimum.ToString(),
                    "HydraulicsValidationSource",
                    conduitId,
                    string.Empty,
                    scenarioId,
                    new object[] { triangleHeight },
                    new Unit[] { Unit.Feet },
                    new string[] { DataValidation.FormatterNamed("RectRoundChannelType_RectBottomRadius", numericFormatterMap) });

                userNotificationList.Add(userNotification);
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }

            // Example: rise 1.0 with a triangle height of 1.2 is flagged; a height of exactly 1.0
            // passes.
            if (triangleHeight > rise)
            {
                Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
                    0,
                    NotificationLevel.Error,
                    MessageKeys.CSDLinkValidationTriangleHeightLargerThanRise.ToString(),
                    "HydraulicsValidationSource",
                    conduitId,
                    string.Empty,
                    scenarioId,
                    new object[] { },
                    new Unit[] { },
                    new string[] { });

                userNotificationList.Add(userNotification);
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
        }

        public static void ValidatePowerFunctionChannelPowerExponent(int scenarioId, int conduitId, double powerExponent, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // Exponents below 1 are flagged; for example, 0.5 fails and 1.0 passes. The value
            // carries Unit.None, since an exponent has no unit.
            if (powerExponent < 1)
            {
                Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
                    0,
                    NotificationLevel.Error,
                    MessageKeys.LinkValidationPowerExponentBelowMinimum.ToString(),
                    "HydraulicsValidationSource",
                    conduitId,
                    string.Empty,
                    scenarioId,
                    new object[] { powerExponent },
                    new Unit[] { Unit.None },
                    new string[1]);

                userNotificationList.Add(userNotification);
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
            }
        }

        /// <summary>
        /// Lists the user-defined shapes sized by rise alone. For these shapes
        /// ValidateLocalRiseSpan ignores the span.
        /// </summary>
        private static bool GetIfConduitNeedToValidateSpan(ConduitShapeEnum conduitShape)
        {
            return !((conduitShape == ConduitShapeEnum.EggShapedNotStriped) || (conduitShape == ConduitShapeEnum.SemiEllipseConduitType) || (conduitShape == ConduitShapeEnum.HorstohomaPipe) || (conduitShape == ConduitShapeEnum.ConcreteD_Sloped) || (conduitShape == ConduitShapeEnum.Inverted_Semi_Circular) || (conduitShape == ConduitShapeEnum.SemiCircularConduitType) || (conduitShape == ConduitShapeEnum.Straight_Sided_Pipe));
        }

        /// <summary>
        /// Lists the catalog shapes whose span is not checked: rise-only sections and the generic,
        /// watershed and irregular closed sections.
        /// </summary>
        private static bool GetIfPipeCatalogNeedToValidateSpan(CatalogConduitShapeEnum shapeType)
		{
            switch (shapeType)
            {
                case CatalogConduitShapeEnum.EggShapedNotStriped:
                case CatalogConduitShapeEnum.Horstohoma:
                case CatalogConduitShapeEnum.Semi_Ellipse:
                case CatalogConduitShapeEnum.UserDefinedWatershed:
                case CatalogConduitShapeEnum.GenericSection:
                case CatalogConduitShapeEnum.NaturalWatershed:
                case CatalogConduitShapeEnum.ConcreteD_Sloped:
                case CatalogConduitShapeEnum.IrregularClosedSection:
                    return false;
                default:
                    return true;
            }
		}

		public static void ValidateCatalogPipeCircularDiameter(int scenarioId, int conduitId, int catalogPipeId, double diameter, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
		{
			// Example: a catalog diameter of 0, as GetCatalogConduitIrregularClosedSectionDiameter
			// returns for an empty curve, is flagged.
			if (diameter < 0.001)
			{
				Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
						0,
						NotificationLevel.Error,
						MessageKeys.DynamicLinkValidationCatalogCircularDiameterBelowMinimum.ToString(),
						"HydraulicsValidationSource",
						conduitId,
						36187.ToString(System.Globalization.CultureInfo.InvariantCulture),
						scenarioId,
						new object[] { diameter },
						new Unit[] { Unit.Feet },
						new string[] { DataValidation.FormatterNamed("CircularCxType_Diameter",numericFormatterMap) });

				userNotificationList.Add(userNotification);
				if(inCalculation)
					throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}

		}

		public static void ValidateCatalogPipeRiseAndSpan(Syrofen.Domain.IDomainDataSet domainDataSet, int scenarioId, int conduitId, int catalogPipeId, CatalogConduitShapeEnum shapeType, double rise, double span, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
		{
			// A pipe arch without span is an error only when the conduit is not marked as a
			// culvert. Every other shape needing a span gets the span-below-minimum error.
			if (span < 0.001 && GetIfPipeCatalogNeedToValidateSpan(shapeType))
			{
				if (shapeType == CatalogConduitShapeEnum.PipeArch)
				{
					Syrofen.Support.Support.IField field = domainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).DomainElementField("isCulvert", "Physical");
					bool isculvert = (bool)field.GetValue(conduitId);
					if (!isculvert)
					{
						Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
							3,
							NotificationLevel.Error,
							"ConduitReferencePipeArchShapeNotSupported",
							"HydraulicsValidationSource",
							conduitId,
							string.Empty,
							scenarioId);

						userNotificationList.Add(userNotification);
						if (inCalculation)
							throw new ValidationException(TextManager.Current["ConduitReferencePipeArchShapeNotSupported"]);
					}
				}
				else
				{
					string spanValueString = "ConduitSpan";
					Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(0,
						NotificationLevel.Error,
						MessageKeys.DynamicLinkValidationCatalogSpanBelowMinimum.ToString(),
						"HydraulicsValidationSource",
						conduitId,
						36183.ToString(System.Globalization.CultureInfo.InvariantCulture),
						scenarioId,
						new object[] { span },
						new Unit[] { Unit.Feet },
						new string[] { DataValidation.FormatterNamed(spanValueString, numericFormatterMap) });

					userNotificationList.Add(userNotification);
					if (inCalculation)
						throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
				}
			}
			// The notification and its formatter name depend on the catalog shape. Irregular
			// closed sections get their own message, with no values and no scenario id.
			if (rise < 0.001)
			{
				Syrofen.Support.User.IUserNotification userNotification = null;
                string riseValueString;
                switch (shapeType)
                {
                    case CatalogConduitShapeEnum.Box:
                        riseValueString = "CatalogConduitRise";
                        break;

                    case CatalogConduitShapeEnum.PipeArch:
                    case CatalogConduitShapeEnum.Semi_Circular:
                    case CatalogConduitShapeEnum.EggShapedNotStriped:
                    case CatalogConduitShapeEnum.Semi_Ellipse:
                    case CatalogConduitShapeEnum.Horstohoma:
                    case CatalogConduitShapeEnum.ConcreteD_Sloped:
                        riseValueString = "ConduitRise";
                        break;
                    case CatalogConduitShapeEnum.IrregularClosedSection:
                        userNotification = new CalculationUserNotification(
                            0,
                            NotificationLevel.Error,
                            "CSDCatalogPipeRiseZeroIrregularChannel",
                            "HydraulicsValidationSource",
                            conduitId,
                            string.Empty);
                        riseValueString = string.Empty;
                        break;
                    default:
                        riseValueString = "ConduitRise";
                        break;
                }
                // Every shape except an irregular closed section reaches here with no notification
                // yet, and gets the generic rise-below-minimum message.
                if (null == userNotification)
                {
                    userNotification = new CalculationUserNotification(0,
                        NotificationLevel.Error,
                        MessageKeys.DynamicLinkValidationCatalogRiseBelowMinimum.ToString(),
                        "HydraulicsValidationSource",
                        conduitId,
                        string.Empty,
                        scenarioId,
                        new object[] { rise },
                        new Unit[] { Unit.Feet },
                        new string[] { DataValidation.FormatterNamed(riseValueString, numericFormatterMap) });
                }
				userNotificationList.Add(userNotification);
				if (inCalculation)
					throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}
		}

		/// <summary>
		/// Returns false, after adding an error, when the catalog id is 0 or unknown, or when a
		/// shape other than an irregular closed section has no single class-size row matching
		/// classSize. Otherwise it returns true.
		/// </summary>
		public static bool ValidateIfConduitReferencedPipeCatalogExist(int scenarioId, DomainNetworkElementInput networkinput, int conduitId,int catalogPipeId, string classSize, IList userNotificationList, bool inCalculation)
		{
			if (catalogPipeId == 0 || !networkinput.DomainDataSet.CatalogConduitElementManager.Exists(catalogPipeId))
			{
				Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
					0,
					NotificationLevel.Error,
					MessageKeys.DynamicLinkValidationLinkReferencedPipeCatalogNoLongerExists.ToString(),
					"HydraulicsValidationSource",
					conduitId,
					36182.ToString(System.Globalization.CultureInfo.InvariantCulture),
					scenarioId);

				userNotificationList.Add(userNotification);
				if(inCalculation)
                    throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
				return false;
			}

            if (catalogPipeId > 0 && networkinput.DomainDataSet.CatalogConduitElementManager.Exists(catalogPipeId))
            {
                Syrofen.Support.Support.IField csdCatalogPipeShape = networkinput.DomainDataSet.FieldManager.SupportElementField("CatalogConduitShape", "CatalogConduit");
                if ((CatalogConduitShapeEnum)csdCatalogPipeShape.GetValue(catalogPipeId) != CatalogConduitShapeEnum.IrregularClosedSection)
                {
                    Syrofen.Support.Support.IField classSizeCollectionField = networkinput.DomainDataSet.FieldManager.SupportElementField("ClassSizeCollection", "CatalogConduit");
                    ICollectionFieldListManager classSizeList = (ICollectionFieldListManager)classSizeCollectionField.GetValue(catalogPipeId);
                    Syrofen.Support.Support.IField classSizeGuidField = classSizeList.Field("ClassSizeCollection_Guid");
                    FilterContextCollection searchFilterContextCollection = new FilterContextCollection();
                    searchFilterContextCollection.Add(classSizeGuidField, ComparisonOperator.EqualTo, classSize);
                    HmIDCollection row = (HmIDCollection)((Syrofen.Domain.ISelectableManager)classSizeList).SelectElementIDs(new SortContextCollection(), searchFilterContextCollection);
                    // Zero rows or duplicate rows both count as a missing class size, since
                    // ValidateCatalogPipe reads row[0] as the only match.
                    if (null == row || row.Count != 1)
                    {
                        Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
                           0,
                           NotificationLevel.Error,
                           MessageKeys.DynamicLinkValidationLinkReferencedPipeCatalogNoLongerExists.ToString(),
                           "HydraulicsValidationSource",
                           conduitId,
                           36182.ToString(System.Globalization.CultureInfo.InvariantCulture),
                           scenarioId);

                        userNotificationList.Add(userNotification);
                        if (inCalculation)
                            throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
                        return false;
                    }
                }

            }

			return true;
		}

		/// <summary>
		/// Coefficients below -0.001 or above 1.0 are errors. Example: 1.05 is above the maximum,
		/// -0.002 is below the minimum, and -0.0005 passes.
		/// </summary>
		public static void ValidateConduitEntranceLoss(int scenarioId, int conduitId, double entranceLoss, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
		{
			if (entranceLoss < -0.001)
			{
				Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
					0,
					NotificationLevel.Error,
					MessageKeys.DynamicLinkValidationLinkEntranceLossBelowMinimum.ToString(),
					"HydraulicsValidationSource",
					conduitId,
					36193.ToString(System.Globalization.CultureInfo.InvariantCulture),
					scenarioId,
					new object[] { entranceLoss },
					new Unit[] { Unit.None },
					new string[1]);

				userNotificationList.Add(userNotification);
				if(inCalculation)
					throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}

			if (entranceLoss > 1.0)
			{
				Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
					0,
					NotificationLevel.Error,
					MessageKeys.DynamicLinkValidationLinkEntranceLossAboveMaximum.ToString(),
					"HydraulicsValidationSource",
					conduitId,
					36194.ToString(System.Globalization.CultureInfo.InvariantCulture),
					scenarioId,
					new object[] { entranceLoss },
					new Unit[] { Unit.None },
					new string[1]);

				userNotificationList.Add(userNotification);
				if(inCalculation)
					throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}
		}

		/// <summary>
		/// Uses the same range as the entrance loss, from -0.001 to 1.0, with separate message keys
		/// for the exit coefficient.
		/// </summary>
		public static void ValidateConduitExitLoss(int scenarioId, int conduitId, double exitLoss, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
		{
			if (exitLoss < -0.001)
			{
				Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
						0,
						NotificationLevel.Error,
						MessageKeys.DynamicLinkValidationLinkExitLossBelowMinimum.ToString(),
						"HydraulicsValidationSource",
						conduitId,
						36195.ToString(System.Globalization.CultureInfo.InvariantCulture),
						scenarioId,
						new object[] { exitLoss },
						new Unit[] { Unit.None },
						new string[1]);

				userNotificationList.Add(userNotification);
				if(inCalculation)
					throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}
			if (exitLoss > 1.0)
			{
				Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
						0,
						NotificationLevel.Error,
						MessageKeys.DynamicLinkValidationLinkExitLossAboveMaximum.ToString(),
						"HydraulicsValidationSource",
						conduitId,
						36196.ToString(System.Globalization.CultureInfo.InvariantCulture),
						scenarioId,
						new object[] { exitLoss },
						new Unit[] { Unit.None },
						new string[1]);

				userNotificationList.Add(userNotification);
				if(inCalculation)
					throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}
		}

		/// <summary>
		/// Adds an error for a catalog conduit with horizontal-segment roughness and, in a
		/// calculation, throws with the message text.
		/// </summary>
		public static void CreateCatalogPipeHasHorizontalSegmentManningNofification(int scenarioId, int conduitId, IList userNotificationList, bool inCalculation)
		{
			Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
				0,
				NotificationLevel.Error,
				MessageKeys.DynamicLinkValidationCatalogRoughnessTypeNotSupportHorizontalSegment.ToString(),
				"HydraulicsValidationSource",
				conduitId,
				36199.ToString(System.Globalization.CultureInfo.InvariantCulture),
				scenarioId);

			userNotificationList.Add(userNotification);
			if(inCalculation)
				throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
		}

		/// <summary>
		/// Adds an error for horizontal-segment roughness on a section that is not generic, and
		/// throws when in a calculation.
		/// </summary>
		public static void CreateNonGenericConduitHasHorizontalSegmentManningNotification(int scenarioId, int conduitId, IList userNotificationList, bool inCalculation)
		{
			Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
				0,
				NotificationLevel.Error,
				MessageKeys.DynamicLinkValidationConduitRoughnessTypeNotSupportHorizontalSegment.ToString(),
				"HydraulicsValidationSource",
				conduitId,
				36192.ToString(System.Globalization.CultureInfo.InvariantCulture),
				scenarioId);

			userNotificationList.Add(userNotification);
			if(inCalculation)
				throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
		}

		/// <summary>
		/// Adds an Information notification and does not throw, whatever the value of
		/// inCalculation.
		/// </summary>
		public static void CreateCulvertIsFalseNotExpectedValidation(int scenarioId, int conduitId, IList userNotificationList, bool inCalculation)
		{
			Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
				 0,
				 NotificationLevel.Information,
				 MessageKeys.DynamicLinkValidationCulvertIsSetFalseButValidationIsTrue.ToString(),
				 "HydraulicsValidationSource",
				 conduitId,
				 36299.ToString(System.Globalization.CultureInfo.InvariantCulture),
				 scenarioId);
			userNotificationList.Add(userNotification);
		}

		/// <summary>
		/// Adds an error for overbank roughness on a section that is not generic, and throws when
		/// in a calculation.
		/// </summary>
		public static void CreateNonGenericConduitHasOverbankChannelManningNotification(int scenarioId, int conduitId, IList userNotificationList, bool inCalculation)
		{
			Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
				0,
				NotificationLevel.Error,
				MessageKeys.DynamicLinkValidationOverbankChannelNotValidOnNonGenericConduit.ToString(),
				"HydraulicsValidationSource",
				conduitId,
				string.Empty,
				scenarioId);

			userNotificationList.Add(userNotification);
			if(inCalculation)
				throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
		}

		/// <summary>
		/// Used for curves with too few points. Callers such as
		/// GetCatalogConduitIrregularClosedSectionDiameter continue after it when not in a
		/// calculation.
		/// </summary>
		public static void CreateIrregularClosedSectionNoElevWidthCurveNotification(int scenarioId, int conduitId, IList userNotificationList, bool inCalculation)
		{
			Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
				0,
				NotificationLevel.Error,
				MessageKeys.LinkValidationIrregularClosedSectionHaveNoElevWidthCurves.ToString(),
				"HydraulicsValidationSource",
				conduitId,
				string.Empty,
				scenarioId);

			userNotificationList.Add(userNotification);
			if(inCalculation)
				throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
		}

		/// <summary>
		/// Checks that the elevations ascend and that no width is negative. The two checks are
		/// independent, so both notifications can be added when not in a calculation.
		/// </summary>
		public static void ValidateIrregularClosedSectionElevWidthCurve(int scenarioId, int conduitId, double[] elevs, double[] widths, IList userNotificationList, bool inCalculation)
		{
			bool ifElevsAscendingOrder = ValidationUtility.CheckDataInAscendingOrder(elevs);
			if (!ifElevsAscendingOrder)
			{
				Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
					0,
					NotificationLevel.Error,
					MessageKeys.LinkValidationIrregularClosedSectionElevWidthDataIsNotInAscendingOrder.ToString(),
					"HydraulicsValidationSource",
					conduitId,
					string.Empty,
					scenarioId);

				userNotificationList.Add(userNotification);
				if(inCalculation)
					throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}

			bool ifWidthsPositive = ValidationUtility.CheckAllNonNegtiveData(widths);
			if (!ifWidthsPositive)
			{
				Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
					0,
					NotificationLevel.Error,
					MessageKeys.LinkValidationIrregularClosedSectionWidthContainsNegtiveValue.ToString(),
					"HydraulicsValidationSource",
					conduitId,
					string.Empty,
					scenarioId);

				userNotificationList.Add(userNotification);
				if(inCalculation)
					throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}
		}

		/// <summary>
		/// Treats a conduit of undefined catalog type as a virtual link. It returns true at once
		/// when either end is an orifice. Otherwise the start control structure has to exist, and
		/// it is checked against the higher of the two node inverts. Both of those paths return
		/// false.
		/// </summary>
		public static bool ValidateVirtualLink(int scenarioId, int conduitId, DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, InputData inputdata, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
		{
			int startNodeId = networkinput.ConduitElementInput().HMITopologyStartNodeID(conduitId);
			int stopNodeId = networkinput.ConduitElementInput().HMITopologyStopNodeID(conduitId);

			if (inputdata.GetDomainElementType(startNodeId) == DomainElementType.BaseOrifice
				|| inputdata.GetDomainElementType(stopNodeId) == DomainElementType.BaseOrifice)
				return true;

			int controlStructureId = networkinput.ConduitElementInput().Physical_StartControlStructureID(conduitId);

			if (supportinput.DomainDataSet.Exists(controlStructureId))
			{
				double node1Invert = inputdata.GetNodeInvert(startNodeId);
				double node2Invert = inputdata.GetNodeInvert(stopNodeId);

				// Example: node inverts of 101.2 and 100.8 give 101.2 as the invert for the
				// structure check.
				double invert = node1Invert > node2Invert ? node1Invert : node2Invert;

				LinkValidation.ValidateLinkControlStructure(scenarioId, networkinput, inputdata, conduitId, controlStructureId,
					invert, StructurePositions.VirtualConduit, userNotificationList, numericFormatterMap, inCalculation);
			}
			else
			{
				Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
					3,
					NotificationLevel.Error,
					MessageKeys.DynamicLinkValidationVirtualLinkNoControlStructure.ToString(),
					"HydraulicsValidationSource",
					conduitId,
					string.Empty,
					scenarioId);

				userNotificationList.Add(userNotification);
				if(inCalculation)
					throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}
			return false;
		}

		public static void ValidateNumberOfBarrels(int scenarioId, int conduitId, int numOfBarrels, IList userNotificationList, bool inCalculation)
		{
			// A count below one, for example 0, is an error; any count of one or more passes.
			if (numOfBarrels < 1)
			{
				Syrofen.Support.User.IUserNotification userNotification = new CalculationUserNotification(
					0,
					NotificationLevel.Error,
					MessageKeys.LinkValidationNumberOfBarrelsSmallerThanOne.ToString(),
					"HydraulicsValidationSource",
					conduitId);

				userNotificationList.Add(userNotification);
				if(inCalculation)
					throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}

		}


		public static void ValidateDiversionLinkUpstreamManholeNode(int scenarioId, Syrofen.Domain.IDomainDataSet domainDataSet, IList userNotificationList)
		{
			// Delegates unchanged to the storm-sewer validation library.
			Calculations.StormSewer.Library.ValidationLibrary.ValidateDiversionLinkUpstreamManholeNode(scenarioId, domainDataSet, userNotificationList);
		}

		/// <summary>
		/// Empty hook, called last in Validate, and only when both end nodes are active. A derived
		/// class can override it to add infiltration checks.
		/// </summary>
		protected virtual void ValidateConduitInfiltration()
		{ }

        /// <summary>
        /// Read-only access to the current conduit id that the entry points set.
        /// </summary>
        protected int ID
        {
            get
            {
                return id;
            }
        }
	}
}
