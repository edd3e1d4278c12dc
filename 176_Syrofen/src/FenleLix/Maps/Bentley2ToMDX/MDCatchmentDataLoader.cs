/*
 * Builds one FenleLixCatchment per catchment ID from stored hydrologic fields: its ID, time of
 * concentration, polygon outline, area and runoff coefficient. InitializeFields registers the
 * fields and units the base loader reads, and GetNewElementImpl then reads them for CurrentID.
 * _CurrentCatchment is shared state: GetNewElementImpl creates it first, and every helper writes
 * into it or reads its ID, so the helpers must only run after that. A Basic area definition uses
 * one coefficient for the whole catchment, while any other definition combines subarea
 * coefficients weighted by their share of the area. When weighting is on, the coefficient is
 * multiplied into Area.
 */
using System;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.User;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
    // The storm-sewer data set's runoff methods (139), not the dynamic model's of the same name (137).
    using RunoffMethodTypeEnum = Syrofen.Domain.StormSewer.RunoffMethodTypeEnum;

    public class MDCatchmentDataLoader : MDDomainElementDataLoader<FenleLixCatchment>
    {
        #region Fields

        /// <summary>
        /// Set once at construction and true by default. When true, Area holds coefficient times
        /// area; when false, Area is the plain area and Cv holds the coefficient.
        /// </summary>
        private bool _UseWeightedAreas;
        /// <summary>
        /// The catchment being built for the current ID. It is replaced on each GetNewElementImpl
        /// call, and the private helpers read its ID and write its properties.
        /// </summary>
        private FenleLixCatchment _CurrentCatchment;

        #endregion

        #region Constructors

        public MDCatchmentDataLoader(MDDataLoaderFactory factory, bool useWeightedAreas = true)
            : base(DomainElementType.CatchmentElementManager, factory)
        {
            _UseWeightedAreas = useWeightedAreas;
        }

        #endregion

        #region Protected Interface

        protected override void InitializeFields()
        {
            // These fields are registered without a unit: coefficients, flags, enum choices and
            // the subarea collection.
            AddFieldsToDataMap(AlternativeType.HydrologicAlternative, DomainElementType.CatchmentElementManager, new string[]
            {
                "Hydrologic_Cv",
                "RationalMethodType_RationalCCoefficient",
                "Hydrologic_UseScaledArea",
                "RunoffMethodType",
                "AreaDefinitionType",
                "SubareaCollection"
            });

            // Geometry is read in meters, both areas in hectares, and the time of concentration in
            // minutes from a results field, so Area and Tc carry those units.
            AddFieldToDataMap(AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.CatchmentElementManager, UnitConversionManager.UnitIndex.Meters, "HMIGeometry");
            AddFieldToDataMap(AlternativeType.HydrologicAlternative, DomainElementType.CatchmentElementManager, UnitConversionManager.UnitIndex.Hectares, "Hydrologic_Area");
            AddFieldToDataMap(AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.CatchmentElementManager, UnitConversionManager.UnitIndex.Hectares, "HMIGeometryScaledArea");
            AddResultFieldToDataMap("StandardCatchmentResults_CompositeTc", "StandardCatchmentResults", "IxsalioProductEngine", DomainElementType.CatchmentElementManager, UnitConversionManager.UnitIndex.Minutes);
        }

        protected override FenleLixCatchment GetNewElementImpl()
        {
            // A fresh instance on each call keeps returned catchments from sharing state. It must
            // exist before GetArea and the area setters run, because they write into it.
            _CurrentCatchment = new FenleLixCatchment();

            _CurrentCatchment.ID = CurrentID;
            _CurrentCatchment.Tc = (double)GetFieldValue(CurrentID, DomainElementType.CatchmentElementManager, "StandardCatchmentResults_CompositeTc");

            // Only the first ring of the polygon geometry is used. The ring is closed, so a square
            // stored as 5 points becomes 4 vertices once the repeated last point is dropped.
            GeometryPoint[] polygonVertices = ((GeometryPoint[][])GetFieldValue(CurrentID, DomainElementType.CatchmentElementManager, "HMIGeometry"))[0];

            // First point is equal to last point, so remove last point in list.
            _CurrentCatchment.Geometry = polygonVertices.Take(polygonVertices.Length - 1).ToList();
                        
            RunoffMethodTypeEnum runoffType = (RunoffMethodTypeEnum)GetFieldValue(CurrentID, DomainElementType.CatchmentElementManager, "RunoffMethodType");
            AreaDefinitionTypeEnum areaDefinitionType = (AreaDefinitionTypeEnum)GetFieldValue(CurrentID, DomainElementType.CatchmentElementManager, "AreaDefinitionType");

            // GetArea also sets IsScaledArea, so it relies on ID having been set above.
            double totalArea = GetArea();

            // Only Basic takes the single-coefficient path; every other area definition type is
            // handled as composite.
            if (areaDefinitionType == AreaDefinitionTypeEnum.Basic)
            {
                SetSingleArea(CurrentID, runoffType, totalArea);
            }
            else
            {
                SetCompositeArea(CurrentID, runoffType, totalArea);
            }

            return _CurrentCatchment;
        }

        #endregion

        #region Implementation

        void SetSingleArea(int id, RunoffMethodTypeEnum runoffMethod, double catchmentArea)
        {
            // Cv is stored in both branches; only Area depends on the weighting flag.
            double cvValue = GetCvValue(id, runoffMethod);
            _CurrentCatchment.Cv = cvValue;
            if (_UseWeightedAreas)
            {
                // Example: a Rational C of 0.6 on 2 ha gives an Area of 1.2.
                _CurrentCatchment.Area = cvValue * catchmentArea;  // Area should be weighted by CV value.
            }
            else
            {
                _CurrentCatchment.Area = catchmentArea;  // Area is not weighted by CV
            }
        }

        void SetCompositeArea(int id, RunoffMethodTypeEnum runoffMethod, double catchmentArea)
        {
            MDFactory.ValidationManager.ApplyMessage(MessageKeys.RunoffMethodNotSupportedInCompositeTypes, id, (int)DomainElementType.CatchmentElementManager, "");

            // Only Ixsalio, Rational and ModifiedRational count as supported; any other method
            // makes the composite helpers skip the subarea table.
            Boolean isSupportedRunoffMethod = IsSupportedRunoffMethod(runoffMethod);

            if (_UseWeightedAreas)
            {
                _CurrentCatchment.Area = GetCompositeCVArea(id, isSupportedRunoffMethod, catchmentArea);
            }
            // Area should always be set to the total catchment area, even for unsupported runoff types.
            else
            {
                _CurrentCatchment.Area = catchmentArea;
                // With the subarea fractions adding up to 1, this is the area-weighted mean
                // coefficient.
                _CurrentCatchment.Cv = GetCompositeCV(id, isSupportedRunoffMethod);
            }
        }

        private double GetArea()
        {
            // The scaled-area flag is stored on the catchment and also decides which of the two
            // hectare fields supplies the area.
            _CurrentCatchment.IsScaledArea = (bool)GetFieldValue("Hydrologic_UseScaledArea", _CurrentCatchment.ID);

            if (_CurrentCatchment.IsScaledArea)
            {
                return (double)GetFieldValue(_CurrentCatchment.ID, DomainElementType.CatchmentElementManager, "HMIGeometryScaledArea");
            }
            else
            {
                return (double)GetFieldValue(_CurrentCatchment.ID, DomainElementType.CatchmentElementManager, "Hydrologic_Area");
            }
        }

        /// <summary>
        /// Both rational variants read the C coefficient, and Ixsalio reads Cv. Any other method
        /// gets 1.0, so its weighted area equals its plain area.
        /// </summary>
        private double GetCvValue(int catchmentID, RunoffMethodTypeEnum runoffMethod)
        {
            double cvValue;

            switch (runoffMethod)
            {
                case RunoffMethodTypeEnum.ModifiedRational:
                case RunoffMethodTypeEnum.Rational:
                    cvValue = (double)GetFieldValue(catchmentID, DomainElementType.CatchmentElementManager, "RationalMethodType_RationalCCoefficient");
                    break;

                case RunoffMethodTypeEnum.Ixsalio:
                    cvValue = (double)GetFieldValue(catchmentID, DomainElementType.CatchmentElementManager, "Hydrologic_Cv");
                    break;

                default:
                    cvValue = 1.0;
                    break;
            }

            return cvValue;
        }

        /// <summary>
        /// Returns the sum of coefficient × fraction × total area over the subareas. Example: 40%
        /// at C 0.5 and 60% at C 0.8 on 10 ha gives 2.0 + 4.8 = 6.8. An unsupported method returns
        /// the total area unchanged.
        /// </summary>
        private double GetCompositeCVArea(int id, bool isSupportedRunoffMethod, double totalCatchmentArea)
        {
            if (!isSupportedRunoffMethod)
            {
                return totalCatchmentArea;
            }

            ICollectionFieldListManager subareaListManager = (ICollectionFieldListManager)GetFieldValue(id, DomainElementType.CatchmentElementManager, "SubareaCollection");
            IUnitizedField percentArea = (IUnitizedField)subareaListManager.Field("SubareaCollection_PercentOfTotalArea");
            // With a unitless working unit the percent column is read as a fraction, so 40% reads
            // as 0.4, which the multiplication by total area below depends on.
            percentArea.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;

            Syrofen.Support.Support.IField cvField = subareaListManager.Field("SubareaCollection_RunoffCoefficient");

            // An empty subarea collection leaves the sum at 0.
            int rows = subareaListManager.Count;
            double cvDotAreaSum = 0;
            for (int row = 0; row < rows; row++)
            {
                double cv = (double)cvField.GetValue(row);
                double area = (double)percentArea.GetValue(row) * totalCatchmentArea;

                cvDotAreaSum += cv * area;
            }

            return cvDotAreaSum;
        }

        /// <summary>
        /// Returns the sum of coefficient × fraction over the subareas, without the total area.
        /// With the same 40%/60% example this gives 0.2 + 0.48 = 0.68. An unsupported method
        /// returns 1.0.
        /// </summary>
        private double GetCompositeCV(int id, bool isSupportedRunoffMethod)
        {
            if (!isSupportedRunoffMethod)
            {
                return 1.0;
            }

            ICollectionFieldListManager subareaListManager = (ICollectionFieldListManager)GetFieldValue(id, DomainElementType.CatchmentElementManager, "SubareaCollection");
            IUnitizedField percentArea = (IUnitizedField)subareaListManager.Field("SubareaCollection_PercentOfTotalArea");
            percentArea.WorkingUnitIndex = UnitConversionManager.UnitIndex.UnitlessUnit;

            Syrofen.Support.Support.IField cvField = subareaListManager.Field("SubareaCollection_RunoffCoefficient");

            int rows = subareaListManager.Count;
            double cvDotAreaSum = 0;
            for (int row = 0; row < rows; row++)
            {
                double cv = (double)cvField.GetValue(row);
                // Unlike GetCompositeCVArea, the fraction is not scaled by the catchment area
                // here.
                double area = (double)percentArea.GetValue(row);

                cvDotAreaSum += cv * area;
            }

            return cvDotAreaSum;
        }

        private bool IsSupportedRunoffMethod(RunoffMethodTypeEnum runoffMethod)
        {
            return (runoffMethod == RunoffMethodTypeEnum.Ixsalio ||
                    runoffMethod == RunoffMethodTypeEnum.Rational ||
                    runoffMethod == RunoffMethodTypeEnum.ModifiedRational);
        }

        #endregion
    }
}
