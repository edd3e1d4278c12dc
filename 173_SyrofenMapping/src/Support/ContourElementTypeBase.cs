/*
 * Turns the elements of one domain element type into contour input: X, Y, Z points for a TIN, and
 * the minimum and maximum of a field over this type. GetTinPoints and GetMinAndMax each resolve
 * the requested field through a private resolver. The resolver returns the field as given when
 * this element type supports it, swaps in the equivalent field for this type from the field
 * manager, or yields null so the caller produces nothing. The geometry field, is-active field and
 * element manager are looked up lazily and cached per instance. GetTinPoints resets the cached
 * is-active field's active alternative from the scenario on every call. The same file holds a
 * small mouse-move event relay and a plain holder for contour tip data.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Network;
using Syrofen.SurfaceModeling;
using Syrofen.Support.User;

namespace Syrofen.Mapping.Support
{
    /// <summary>
    /// Bound to one element type id and one data set for its whole life. Virtual members let a
    /// derived type change the flags, the point collection or the range lookup.
    /// </summary>
    public class ContourElementTypeBase : IContourElementType
    {
        /// <summary>
        /// Fixed at construction; used both to look up this type's own fields and to test whether a
        /// field's supported types include this type.
        /// </summary>
        int m_elementTypeId;
        IDomainDataSet m_domainDataSet;
        /// <summary>
        /// This and the next two fields stay null until their property is first read, then hold the
        /// looked-up object for the rest of the instance's life.
        /// </summary>
        IGeometryPointField m_geometryPointField;
        IAlternativeField m_isActiveField;
        IDomainElementManager m_domainElementManager;
        /// <summary>
        /// Opaque object stored by SetSupportData and only handed back through SupportData; nothing
        /// in this class reads its contents.
        /// </summary>
        object m_supportData;

        public ContourElementTypeBase(int elementTypeId, IDomainDataSet domainDataSet)
        {
            m_elementTypeId = elementTypeId;
            m_domainDataSet = domainDataSet;
        }

        #region IContourElementType interface methods

        public int ElementTypeID
        {
            get { return m_elementTypeId; }
        }

        /// <summary>
        /// Defaults to false here; only a derived type can report true.
        /// </summary>
        public virtual bool IsSpotElevation
        {
            get { return false; }
        }

        public virtual bool IsIsolationValve
        {
            get { return false; }
        }
        
        /// <summary>
        /// Passes a null selection set, so no element is dropped for selection reasons.
        /// </summary>
        public virtual void GetTinPoints(IDomainField domainField, int scenarioId,
            IHmIDToDoubleDictionary fieldValues, ref IList tinPoints)
        {
            GetTinPoints(domainField, scenarioId, fieldValues, null, ref tinPoints);
        }

        /// <summary>
        /// Appends to tinPoints and never clears it, so points from several element types can be
        /// gathered into one list. Returns with tinPoints untouched when the field doesn't resolve
        /// for this type. scenarioId is expected to name an IScenario in the scenario manager,
        /// because the result of the as-cast is used without a check.
        /// </summary>
        public virtual void GetTinPoints(IDomainField domainField, int scenarioId,
            IHmIDToDoubleDictionary fieldValues, IHmIDToObjectDictionary selectionSetElementIds, ref IList tinPoints)
        {
            // Either fieldValues itself or the values of the equivalent field for this element
            // type; in the second case the caller's dictionary is not read at all.
            IHmIDToDoubleDictionary actualFieldValues = GetActualFieldValues(domainField, fieldValues);

            if (actualFieldValues == null)
            {
                return;
            }

            IScenario activeScenario = DomainDataSet.ScenarioManager.Element(scenarioId) as IScenario;
            int DEPRECATED = 3;
            // The value 3 is passed as the alternative type id, the same value IsActiveField uses
            // when it creates the field.
            int scenarioAlternativeId = activeScenario.AlternativeID(DEPRECATED);
            IHmIDToObjectDictionary geometryPointValues = (IHmIDToObjectDictionary)GeometryPointField.GetValues();
            // Must come before GetValues so the active flags are read for this scenario's
            // alternative. The field is cached, so this setting stays on it after the call
            // returns.
            IsActiveField.ActiveAlternativeID = scenarioAlternativeId;
            IHmIDToObjectDictionary isActiveValues = (IHmIDToObjectDictionary)IsActiveField.GetValues();

            // Only ids with a geometry point are visited, so elements without geometry never
            // produce a point. The checks run in order: selection set, then active flag, then z
            // value.
            foreach (int elementId in geometryPointValues.Keys)
            {
                if (selectionSetElementIds != null && !selectionSetElementIds.Contains(elementId))
                {
                    continue;
                }

                // Unboxing cast; the is-active value for each visited id has to be a boxed bool.
                bool isActive = (bool)isActiveValues[elementId];

                if (!isActive)
                {
                    continue;
                }

                // For example, a NaN or infinite value for an element drops just that element
                // rather than the whole set.
                double zValue = actualFieldValues[elementId];

                if (!IsValidZValue(zValue))
                {
                    continue;
                }

                GeometryPoint point = (GeometryPoint)geometryPointValues[elementId];
                // X and Y come from the element's geometry and Z from the field value. For
                // example, geometry (100, 250) with value 12.5 adds the point (100, 250, 12.5).
                tinPoints.Add(new PointStruct(point.X, point.Y, zValue));
            }
        }
        /// <summary>
        /// Returns true with min and max filled, or false with both left at 0.0. It returns false
        /// when this type has no elements, when the field doesn't resolve for this type, when
        /// either statistic is NaN, or when the field is of another kind. estimate only matters for
        /// result fields.
        /// </summary>
        public virtual bool GetMinAndMax(IDomainField domainField, out double min, out double max, bool estimate)
        {
            min = 0.0;
            max = 0.0;
            // An element type with no elements has no range, so the field is not resolved at all.
            if (DomainElementManager.Count <= 0)
            {
                return false;
            }

            IField targetField = GetActualField(domainField);

            if (targetField == null)
            {
                return false;
            }

            // The order here fixes the result layout: minMax[0] is the minimum and minMax[1] the
            // maximum.
            StatisticType[] statisticTypes = new StatisticType[2] { 
                StatisticType.Minimum, 
                StatisticType.Maximum 
            };

            // Element and modeling fields compute their own statistics; the cast assumes the
            // resolved field implements IFieldStatistics.
            if (targetField is IDomainElementField ||
                targetField is IModelingElementField)
            {
                double[] minMax = ((IFieldStatistics)targetField).GetStatistics(statisticTypes);
                if (double.IsNaN(minMax[0]) || double.IsNaN(minMax[1]))
                {
                    return false;
                }

                min = minMax[0];
                max = minMax[1];
            }
            else if (targetField is IResultField)
            {
                double[] minMax;
                // The estimate spans every element type the field type supports, while the exact
                // branch below restricts statistics to this single type id. Both branches use the
                // active scenario rather than any passed-in scenario.
                if (estimate)
                {
                    HmIDCollection supportedDomainElementTypeIds = ((IResultFieldType)domainField.FieldType).SupportedDomainElementTypeIDs();
                    
                    minMax = ((IResultFieldStatistics)targetField).GetStatisticsEstimate(DomainDataSet.ScenarioManager.ActiveScenarioID,
                        supportedDomainElementTypeIds, statisticTypes, new FilterContextCollection());  
                }
                else
                {
                    HmIDCollection supportedDomainElementTypeIds =
                        new HmIDCollection(new int[] { ElementTypeID });
                    minMax = ((IResultFieldStatistics)targetField).GetStatistics(DomainDataSet.ScenarioManager.ActiveScenarioID,
                        supportedDomainElementTypeIds, statisticTypes, new FilterContextCollection());  
                }
                
                // NaN in either slot, for example when nothing has a value, is reported as failure
                // instead of as a range.
                if (double.IsNaN(minMax[0]) || double.IsNaN(minMax[1]))
                {
                    return false;
                }

                min = minMax[0];
                max = minMax[1];
            }
            else
            {
                // Fields that are neither element, modeling nor result fields have no statistics
                // here.
                return false;
            }

            return true;
        }
        
        public void SetSupportData(object supportData)
        {
            m_supportData = supportData;
        }

        #endregion
        
        //static
        public static bool GetOverallMinAndMaxForResultField(IDomainProject project, IResultField resultField,
            out double min, out double max)
        {
            // Needs no instance: computes the range of a result field over every element type its
            // field type supports, in the project's active scenario. The out values stay 0.0 on
            // each false return.
            min = 0.0;
            max = 0.0;

            if (resultField == null)
            {
                return false;
            }

            IDomainField targetField = resultField as IDomainField;
            if (targetField == null)
            {
                return false;
            }

            IResultFieldType fieldType = targetField.FieldType as IResultFieldType;
            if (fieldType == null)
            {
                return false;
            }

            HmIDCollection supportedDomainElementTypeIds = fieldType.SupportedDomainElementTypeIDs();
            // A null or empty supported-type list gives nothing to compute statistics over, so it
            // fails rather than querying.
            if (supportedDomainElementTypeIds == null || supportedDomainElementTypeIds.Count <= 0)
            {
                return false;
            }

            int scenarioId = project.ScenarioManager.ActiveScenarioID;
            StatisticType[] statisticTypes = new StatisticType[2] {
                StatisticType.Minimum, 
                StatisticType.Maximum 
            };

            FilterContextCollection filterContextCollection = new FilterContextCollection();

            // The cast assumes the result field also implements IResultFieldStatistics; a new,
            // empty filter collection is passed.
            double[] minMax = ((IResultFieldStatistics)resultField).GetStatistics(scenarioId, supportedDomainElementTypeIds,
                statisticTypes, filterContextCollection);

            if (double.IsNaN(minMax[0]) || double.IsNaN(minMax[1]))
            {
                return false;
            }
            
            min = minMax[0];
            max = minMax[1];

            return true;
        }

        /// <summary>
        /// Zero and negative elevations pass, so a value of -5.0 is kept; only non-finite values
        /// are rejected.
        /// </summary>
        protected bool IsValidZValue(double value)
        {
            // Z-VALUE FILTERING FOR INF AND NAN
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Alternative method used by OUT OF SCENARIO CONTEXT code (calculated results for Clear, Recording and Playback contexts).
        /// Retrieve result field values.
        /// </summary>
        protected IHmIDToDoubleDictionary GetResultFieldValuesForScenario(IDomainField domainField, int scenarioId)
        {
            // The cast requires domainField's type to be a result field type. Time-variant fields
            // are read at the scenario's ActiveTimeStep, and non-time-variant fields by scenario
            // alone.
            IResultFieldType fieldType = (IResultFieldType)domainField.FieldType;
            HmIDCollection supportedDomainElementTypeIds = fieldType.SupportedDomainElementTypeIDs();
            if (domainField is IResultTimeVariantField)
            {
                IResultTimeVariantField timeVariantResultField = domainField as IResultTimeVariantField;
                IScenario scenario = DomainDataSet.ScenarioManager.Element(scenarioId) as IScenario;
                return (IHmIDToDoubleDictionary)timeVariantResultField.GetValues(
                    supportedDomainElementTypeIds, scenarioId, scenario.ActiveTimeStep);
            }
            else if (domainField is IResultNonTimeVariantField)
            {
                IResultNonTimeVariantField nonTimeVariantResultField = domainField as IResultNonTimeVariantField;
                return (IHmIDToDoubleDictionary)nonTimeVariantResultField.GetValues(supportedDomainElementTypeIds, scenarioId);
            }

            // Fallback for other result fields: plain GetValues, which takes no scenario, so
            // scenarioId has no effect here.
            return (IHmIDToDoubleDictionary)domainField.GetValues();
        }

        /// <summary>
        /// Alternative method used by OUT OF SCENARIO CONTEXT code (calculated results for Clear, Recording and Playback contexts).
        /// Get any type of field values.
        /// </summary>
        protected IHmIDToDoubleDictionary GetFieldValuesForScenario(IDomainField domainField, int scenarioId)
        {
            // Chooses the read by field kind. An alternative field takes the scenario's
            // alternative for that field's alternative type, result fields go through
            // GetResultFieldValuesForScenario, and anything else is read as is.
            if (domainField is IAlternativeField)
            {
                IAlternativeField alternativeField = domainField as IAlternativeField;
                IScenario scenario = DomainDataSet.ScenarioManager.Element(scenarioId) as IScenario;
                int alternativeId = scenario.AlternativeID(alternativeField.AlternativeType.Id);
                // Sets the active alternative on the caller's own field object, so the change
                // remains after this method returns.
                alternativeField.ActiveAlternativeID = alternativeId;

                return (IHmIDToDoubleDictionary)alternativeField.GetValues();
            }
            else if (domainField is IResultField)
            {
                return GetResultFieldValuesForScenario(domainField, scenarioId);
            }

            return (IHmIDToDoubleDictionary)domainField.GetValues();
        }

        protected IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }
        
        /// <summary>
        /// Looked up through this type's element manager by the two names shown, then cached.
        /// </summary>
        protected IGeometryPointField GeometryPointField
        {
            get
            {
                if (m_geometryPointField == null)
                {
                    m_geometryPointField = (IGeometryPointField)DomainDataSet.DomainElementManager(ElementTypeID).DomainElementField(
                        "HMIGeometry",
                        "HmiDataSetGeometry");
                }
            
            return m_geometryPointField;
            }
        }

        /// <summary>
        /// Created with alternative type 3 and active alternative 0 for this element type;
        /// GetTinPoints overwrites the active alternative before each read.
        /// </summary>
        protected IAlternativeField IsActiveField
        {
            get
            {
                if (m_isActiveField == null)
                {
                    int DEPRECATED = 3;

                    m_isActiveField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField(
                        "HMIActiveTopologyIsActive", DEPRECATED, ElementTypeID, 0);
                }

                return m_isActiveField;
            }
        }
        
        /// <summary>
        /// Cached after the first call; GetMinAndMax reads its Count.
        /// </summary>
        protected IDomainElementManager DomainElementManager
        {
            get
            {
                if (m_domainElementManager == null)
                {
                    m_domainElementManager = DomainDataSet.DomainElementManager(ElementTypeID);
                }

                return m_domainElementManager;
            }
        }

        /// <summary>
        /// Only derived types can read it; it returns whatever SetSupportData last stored, or null.
        /// </summary>
        protected object SupportData
        {
            get { return m_supportData; }
        }

        #region Field processing

        /// <summary>
        /// Element field of this same type: values are returned as given. Element field of another
        /// type: the field type's supported ids are widened to concrete type ids, and when this
        /// type is among them the values are read from the field of the same name and alternative
        /// type made for this type. Result fields return the given values when this type is
        /// supported, directly or after widening. Every other case returns null, including modeling
        /// element fields. For example, a field on type 5 whose widened set holds 7 yields the
        /// type-7 field's values.
        /// </summary>
        private IHmIDToDoubleDictionary GetActualFieldValues(IDomainField domainField,
            IHmIDToDoubleDictionary fieldValues)
        {
            if (domainField is IDomainElementField)
            {
                if (((IDomainElementField)domainField).DomainElementType.Id == ElementTypeID)
                {
                    return fieldValues;
                }

                HmIDCollection fieldTypeElementTypes = ((IDomainElementFieldType)domainField.FieldType).
                    SupportedDomainElementTypeIDs();
                
                // Widening to concrete ids lets a field declared for a base type match a concrete
                // type id such as this one.
                fieldTypeElementTypes = DomainElementTypeLibrary.GetConcreteDomainElementTypeIDs(
                    DomainDataSet.DomainDataSetType(), fieldTypeElementTypes);
                
                if (fieldTypeElementTypes.Contains(ElementTypeID))
                {
                    if (domainField is IAlternativeField)
                    {
                        IAlternativeField alternativeField = (IAlternativeField)domainField;
                        // Keeps the caller's active alternative, so the equivalent field reads the
                        // same alternative as the field it replaces.
                        IAlternativeField equivalentField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField(
                            alternativeField.Name, alternativeField.AlternativeType.Id, ElementTypeID,
                            alternativeField.ActiveAlternativeID);

                        // When no equivalent field exists, control falls through to the final
                        // null.
                        if (equivalentField != null)
                        {
                            return (IHmIDToDoubleDictionary)equivalentField.GetValues();
                        }
                    }
                    else
                    {
                        IField equivalentField = DomainDataSet.FieldManager.DomainElementField(
                            domainField.Name, ((IDomainElementField)domainField).AlternativeType.Id, ElementTypeID);

                        if (equivalentField != null)
                        {
                            return (IHmIDToDoubleDictionary)equivalentField.GetValues();
                        }
                    }
                }
            }
            else if (domainField is IResultField)
            {
                // result fields and Elevation (special result field) only,
                HmIDCollection supportedDomainElementTypeIds = ((IResultFieldType)domainField.FieldType).
                    SupportedDomainElementTypeIDs();
                
                // Result values are shared across types, so the same dictionary is returned rather
                // than a per-type field being looked up.
                if (supportedDomainElementTypeIds.Contains(ElementTypeID))
                {
                    return fieldValues;
                }

                supportedDomainElementTypeIds = DomainElementTypeLibrary.GetConcreteDomainElementTypeIDs(
                    DomainDataSet.DomainDataSetType(), supportedDomainElementTypeIds);
                
                // note that results fields seem to only be valid for base element types and not concrete element types
                if (supportedDomainElementTypeIds.Contains(ElementTypeID))
                {
                    return fieldValues;
                }
            }

            // Null tells GetTinPoints to add nothing for this type.
            return null;
        }

        /// <summary>
        /// Same resolution rules as GetActualFieldValues, but returns the field for statistics, and
        /// also accepts a modeling element field whose type id matches. The equivalent field from
        /// the field manager is returned as is, so it may be null.
        /// </summary>
        private IField GetActualField(IDomainField domainField)
        {
            if (domainField is IDomainElementField)
            {
                if (((IDomainElementField)domainField).DomainElementType.Id == ElementTypeID)
                {
                    return domainField;
                }

                HmIDCollection fieldTypeElementTypes = ((IDomainElementFieldType)domainField.FieldType).
                    SupportedDomainElementTypeIDs();
                fieldTypeElementTypes = DomainElementTypeLibrary.GetConcreteDomainElementTypeIDs(
                    DomainDataSet.DomainDataSetType(), fieldTypeElementTypes);

                if (fieldTypeElementTypes.Contains(ElementTypeID))
                {
                    if (domainField is IAlternativeField)
                    {
                        IAlternativeField alternativeField = (IAlternativeField)domainField;
                        return DomainDataSet.FieldManager.AlternativeField(
                            alternativeField.Name, alternativeField.AlternativeType.Id, ElementTypeID,
                            alternativeField.ActiveAlternativeID);
                    }
                    else
                    {
                        return DomainDataSet.FieldManager.DomainElementField(
                            domainField.Name, ((IDomainElementField)domainField).AlternativeType.Id, ElementTypeID);
                    }
                }
            }
            else if (domainField is IResultField)
            {
                // result fields and Elevation (special result field) only,
                HmIDCollection supportedDomainElementTypeIds = ((IResultFieldType)domainField.FieldType).
                    SupportedDomainElementTypeIDs();

                if (supportedDomainElementTypeIds.Contains(ElementTypeID))
                {
                    return domainField;
                }

                supportedDomainElementTypeIds = DomainElementTypeLibrary.GetConcreteDomainElementTypeIDs(
                    DomainDataSet.DomainDataSetType(), supportedDomainElementTypeIds);
                
                // note that results fields seem to only be valid for base element types and not concrete element types
                if (supportedDomainElementTypeIds.Contains(ElementTypeID))
                {
                    return domainField;
                }
            }
            else if (domainField is IModelingElementField)
            {
                // Modeling fields are accepted only for an exact type match; no widening to
                // concrete ids is done.
                if (((IModelingElementField)domainField).ElementTypeID == ElementTypeID)
                {
                    return domainField;
                }
            }
            
            return null;
        }

        #endregion
    }

    #region IMouseMoveEx Implementation

    /// <summary>
    /// Immutable pair of coordinates, set once in the constructor.
    /// </summary>
    public class MouseMoveEventArgs
    {
        private double m_x;
        private double m_y;

        public MouseMoveEventArgs(double x, double y)
        {
            m_x = x;
            m_y = y;
        }

        public double X
        {
            get { return m_x; }
        }

        public double Y
        {
            get { return m_y; }
        }
    }

    /// <summary>
    /// Relays calls into events: SetLocation raises MouseMoved with the coordinates, and
    /// StopMouseMove raises MouseMoveEnded.
    /// </summary>
    public class ContourMouseMove : IMouseMoveEx
    {
        public event System.EventHandler MouseMoveEnded;
        public event MouseMoveEventHandler MouseMoved;

        public ContourMouseMove()
        {
        }

        #region IMouseMoveEx interface methods

        public void SetLocation(double x, double y)
        {
            OnMouseMove(x, y);
        }

        public void StopMouseMove()
        {
            // Raising an event that has no subscribers would throw, so each event is raised only
            // when something is attached.
            if (MouseMoveEnded != null)
            {
                MouseMoveEnded(this, System.EventArgs.Empty);
            }
        }

        #endregion

        private void OnMouseMove(double x, double y)
        {
            if (MouseMoved != null)
            {
                MouseMoved(this, new MouseMoveEventArgs(x, y));
            }
        }

    }

    #endregion

    /// <summary>
    /// Plain mutable holder with no validation. HasValue is a separate flag because ParameterValue
    /// defaults to 0.0 and cannot show on its own whether it was set.
    /// </summary>
    public class ContourTipDataElement
    {
        private double m_xLocation;
        private double m_yLocation;
        private double m_parameterValue;
        private bool m_hasValue;

        public ContourTipDataElement()
        {
        }

        public double XLocation
        {
            get
            {
                return m_xLocation;
            }
            set
            {
                m_xLocation = value;
            }
        }

        public double YLocation
        {
            get
            {
                return m_yLocation;
            }
            set
            {
                m_yLocation = value;
            }
        }

        public double ParameterValue
        {
            get
            {
                return m_parameterValue;
            }
            set
            {
                m_parameterValue = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return m_hasValue;
            }
            set
            {
                m_hasValue = value;
            }
        }
    }
}
