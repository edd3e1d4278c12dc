/*
 * Builds a sanitary-load node for each property connection by reading its loading fields and
 * adding the loads it finds. The base class creates the node for the current ID and stores it
 * before calling ApplyLoads, so the derived Apply methods can add to CurrentNode. The derived
 * loader adds a direct pattern load, then a unit load turned into a pattern load, then one
 * hydrograph curve, and reports validation messages along the way.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.StormSewer.Library.SanitaryLoads
{
    /// <summary>
    /// Loads the pattern, unit-load and hydrograph fields of property connections into
    /// SanitaryLoadsNode instances.
    /// </summary>
    public class PropertyConnectionNodeDataLoader: SanitaryLoadsDataLoaderBase
    {
        #region Fileds
        private CollectionValidator _HydrographValidator;
        #endregion
        #region Constructor
        public PropertyConnectionNodeDataLoader(SanitaryLoadsNodeDataFactory factory)
            : base(DomainElementType.PropertyConnectionElementManager, LoaderReadMethod.All, factory)
        {
        }
        #endregion

        #region Overrides
        protected override void InitializeFields()
        {
            // The scalar loading fields are registered with the loader-wide read method.
            AddFieldsToDataMap(AlternativeType.SanitaryLoadingAlternative, DomainElementType.PropertyConnectionElementManager,
                new string[] { "PropertyConnectionSanitaryPatternLoadType_PatternID",
                               "PropertyConnectionSanitaryPatternLoadType_BaseFlow",
                               "PropertyConnectionSanitaryUnitLoadType_UnitLoadId",
                               "PropertyConnectionSanitaryUnitLoadType_LoadingUnitNumber",
                               "PropertyConnectionSanitaryHydrographType_HydrographCount"
                             });
            // The hydrograph collection is registered separately with LoaderReadMethod.Single.
            AddFieldsToDataMap(AlternativeType.SanitaryLoadingAlternative, DomainElementType.PropertyConnectionElementManager,
                LoaderReadMethod.Single, 
                new string[] { "PropertyConnectionSanitaryHydrographType_Hydrograph" 
                             });
        }
        #endregion

        /// <summary>
        /// Three matches the three loads ApplyLoads can add: one pattern load, one unit load as a
        /// pattern, and one hydrograph.
        /// </summary>
        protected override int GetEntryCapacity(int id)
        {
            return 3;
        }

        #region Private Loading Implementation
        /// <summary>
        /// Order sets the order of entries in the node, though pattern loads may merge into earlier
        /// entries instead of adding new ones.
        /// </summary>
        protected override void ApplyLoads(int id)
        {
            ApplyPatternLoad(id);
            ApplyUnitLoadAsPattern(id);
            ApplyHydrographLoad(id);
        }

        /// <summary>
        /// Without a pattern, a zero base flow is allowed, so only negatives are flagged. With a
        /// pattern, the base flow must be above zero. Either way, only a positive base flow creates
        /// an entry.
        /// </summary>
        private void ApplyPatternLoad(int id)
        {
            int? patternID = ((int?)GetValidatedFieldValue(id, "PropertyConnectionSanitaryPatternLoadType_PatternID", MessageKeys.ReferenceDoesNotExist));
            MessageKeys baseFlowMinMessageKey = patternID == null ? MessageKeys.ValCannotBeNegative : MessageKeys.ValMustBeGreaterThanZero;
            double baseFlow = (double)GetValidatedFieldValue(id, "PropertyConnectionSanitaryPatternLoadType_BaseFlow", baseFlowMinMessageKey);
            if (baseFlow > 0)
            {
                CurrentNode.AddPatternLoad(baseFlow, patternID);
            }
        }

        private void ApplyUnitLoad(int id)
        {
            int? loadID = (int?)GetFieldValue(id, DomainElementType.PropertyConnectionElementManager, "PropertyConnectionSanitaryUnitLoadType_UnitLoadId");
            if (loadID != null)
            {
                Validate(MessageKeys.InvalidReference, id, "PropertyConnectionSanitaryUnitLoadType_UnitLoadId", loadID.Value);
                double count = (double)GetFieldValue(id, DomainElementType.PropertyConnectionElementManager, "PropertyConnectionSanitaryUnitLoadType_LoadingUnitNumber");
                Validate(MessageKeys.ValMustBeGreaterThanZero, id, "PropertyConnectionSanitaryUnitLoadType_LoadingUnitNumber", count);
                CurrentNode.AddUnitLoad(count, loadID);
            }
        }

        /// <summary>
        /// With a unit load ID, a count that passes the greater-than-zero check becomes a pattern
        /// load. Without an ID, a nonzero count is reported as a bad reference and also checked for
        /// being negative; a count of zero with no ID is silently ignored.
        /// </summary>
        private void ApplyUnitLoadAsPattern(int id)
        {
            int? loadID = (int?)GetFieldValue(id, DomainElementType.PropertyConnectionElementManager, "PropertyConnectionSanitaryUnitLoadType_UnitLoadId");
            double count = (double)GetFieldValue(id, DomainElementType.PropertyConnectionElementManager, "PropertyConnectionSanitaryUnitLoadType_LoadingUnitNumber");
            if(loadID != null && Validate(MessageKeys.ValMustBeGreaterThanZero, id, "PropertyConnectionSanitaryUnitLoadType_LoadingUnitNumber", count))
                ApplyUnitLoadAsPattern(loadID.Value, count);
            else if(loadID == null && count != 0)
            {
                SanFactory.ValidationManager.ApplyMessage(MessageKeys.InvalidReference, id, (int)DomainElementType.PropertyConnectionElementManager, "PropertyConnectionSanitaryUnitLoadType_UnitLoadId");
                Validate(MessageKeys.ValCannotBeNegative, id, "PropertyConnectionSanitaryUnitLoadType_LoadingUnitNumber", count);
            }
                
        }

        /// <summary>
        /// Forces the collection to report time in hours and flow in cubic feet per second before
        /// reading, so the curve's declared units match the values. Points are added in collection
        /// order.
        /// </summary>
        private void ApplyHydrographLoad(int id)
        {
            int count = (int)GetFieldValue(id, DomainElementType.PropertyConnectionElementManager, "PropertyConnectionSanitaryHydrographType_HydrographCount");
            if (count > 0)
            {
                var collection = (ICollectionFieldListManager)GetFieldValue(id, DomainElementType.PropertyConnectionElementManager, "PropertyConnectionSanitaryHydrographType_Hydrograph");
                IUnitizedField timeField = (IUnitizedField)collection.Field("PropertyConnectionSanitaryHydrographType_Hydrograph_Time");
                timeField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Hours; 
                IUnitizedField flowField = (IUnitizedField)collection.Field("PropertyConnectionSanitaryHydrographType_Hydrograph_Flow");
                flowField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                ICurve curve = new Curve(Syrofen.Support.Units.UnitConversionManager.UnitIndex.Hours, Syrofen.Support.Units.UnitConversionManager.UnitIndex.CubicFeetPerSecond);
                for (var i = 0; i < count; i++)
                {
                    double timeInHours = timeField.GetDoubleValue(i);
                    double flowInCfs = flowField.GetDoubleValue(i);
                    // Validation is collected per point, and messages are applied once for the
                    // whole element after the loop.
                    HydrogrographValidator.Validate("PropertyConnectionSanitaryHydrographType_Hydrograph_Time", timeInHours);
                    HydrogrographValidator.Validate("PropertyConnectionSanitaryHydrographType_Hydrograph_Flow", flowInCfs);
                    curve.AddPoint(timeInHours, flowInCfs);
                }
                HydrogrographValidator.ApplyUserNotificationsIfAny(id, (int)DomainElementType.PropertyConnectionElementManager);
                CurrentNode.AddTimeSeries(curve);
            }
        }

        /// <summary>
        /// Created on first use and reused for every element this loader reads.
        /// </summary>
        private CollectionValidator HydrogrographValidator
        {
            get
            {
                if (_HydrographValidator == null)
                    InitializeHydrographValidator();

                return _HydrographValidator;
            }
        }

        private void InitializeHydrographValidator()
        {
            _HydrographValidator = new CollectionValidator("PropertyConnectionSanitaryHydrographType_Hydrograph",
                SanFactory.ValidationManager);
            _HydrographValidator.AddCollectionFieldValidator("PropertyConnectionSanitaryHydrographType_Hydrograph_Time", 
                MessageKeys.DataValMinHydrograph);
            _HydrographValidator.AddCollectionFieldValidator("PropertyConnectionSanitaryHydrographType_Hydrograph_Flow", 
                MessageKeys.DataValMinHydrograph);
        }
        #endregion
    }

    /// <summary>
    /// Base for sanitary loaders: it owns the node under construction and the conversion of unit
    /// loads into pattern loads.
    /// </summary>
    public abstract class SanitaryLoadsDataLoaderBase : DomainElementDataLoaderBase<SanitaryLoadsNode>
    {
        #region Fields
        private SanitaryLoadsNode _CurrentNode;
        #endregion

        #region Constructors
        public SanitaryLoadsDataLoaderBase(DomainElementType domType, LoaderReadMethod method, SanitaryLoadsNodeDataFactory factory)
            : base(domType, method, factory, true)
        {
        }
        #endregion

        #region Private Methods
        protected override SanitaryLoadsNode GetNewElementImpl()
        {
            // CurrentNode must be set before ApplyLoads, because every Add call in the derived
            // class goes through it.
            _CurrentNode = new SanitaryLoadsNode(CurrentID, GetEntryCapacity(CurrentID));
            ApplyLoads(CurrentID);
            return _CurrentNode;
        }

        protected abstract int GetEntryCapacity(int id);

        protected abstract void ApplyLoads(int id);
        #endregion

        #region Protected implementation
        public SanitaryLoadsNodeDataFactory SanFactory
        {
            get
            {
                return (SanitaryLoadsNodeDataFactory)Factory;
            }
        }

        /// <summary>
        /// Multiplies count by the unit load's load per count, e.g. 10 units × 0.002 gives a
        /// pattern load of 0.02 on the unit load's own pattern.
        /// </summary>
        protected void ApplyUnitLoadAsPattern(int unitLoadID, double count)
        {
            UnitLoadElement unitLoadElement = SanFactory.UnitLoadLoader.GetElement(unitLoadID);
            double patternLoad = count * unitLoadElement.LoadPerCount;
            CurrentNode.AddPatternLoad(patternLoad, unitLoadElement.PatternID);
        }
        #endregion

        #region Properties

        protected SanitaryLoadsNode CurrentNode
        {
            get
            {
                return _CurrentNode;
            }
        }
        #endregion
    }
}
