/*
 * Sums one element's loads into three parts: a constant flow, a map of pattern ID to base flow,
 * and one summed hydrograph curve. BuildLoads resets that state and binds the load fields the
 * subclass names. It then indexes the hydrograph table into point curves by ID and walks the load
 * rows, sending each to the pattern or hydrograph path by its type. Results are read back through
 * ConstFlow, GetAppliedPatterns, GetFlowForPatternID and Hydrograph, and ApplyAdditionalLoads
 * folds another builder's results into this one. The state persists between calls, so one builder
 * holds one element's results at a time.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Calculations.SWMM5.Helper;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// Handles loads for a 'base' type - such as Base and Channel
    /// </summary>
    public abstract class LoadBuilderBase
    {
        protected IDomainDataSet DomainDataSet { get; private set; }

        /// <summary>
        /// Field handles into the current loads list. InitializeCollectionFields rebinds them on
        /// every BuildLoads call, and they are read at _CurrentIndex.
        /// </summary>
        IField _LoadTypeField;
        IField _HydrographIndexField;
        IField _BaseFlowField;
        IField _PatternIDField;

        #region AbstractMethods

        /// <summary>
        /// Called from the base constructor, so a subclass override runs before the subclass's own
        /// constructor body.
        /// </summary>
        protected abstract void InitializeFields();

        protected abstract string LoadCollectionName { get; }
        protected abstract bool IsPatternType( int loadType );
        protected abstract bool IsHydrograph( int loadType );
        protected abstract string HydrographIndex { get; }
        protected abstract string PatternBaseFlow { get; }
        protected abstract string PatternID { get; }
        protected abstract string LoadType { get; }
        protected abstract bool ValidateSwmmPatternForLoadType( CachedPattern patternData );

        /// <summary>
        /// Hydrograph_Time and Hydrograph_Flow name the time and flow columns read from the
        /// hydrograph table.
        /// </summary>
        protected abstract string Hydrograph_Index { get; }
        protected abstract string Hydrograph_Time { get; }
        protected abstract string Hydrograph_Flow { get; }
        #endregion

        const int NO_PATTERN = -1;
        /// <summary>
        /// First pattern ID added since the last ClearState; later distinct IDs do not replace it.
        /// </summary>
        int _SinglePatternID = NO_PATTERN; //created during apply state
        int _CurrentIndex;

        /// <summary>
        /// Sum of pattern-less base flows plus any positive constant flow merged in by
        /// ApplyAdditionalLoads.
        /// </summary>
        double _ConstFlow;
        ICollectionFieldListManager _CurrentLoadsList;
        ICollectionFieldListManager _HydroCollection;
        ICurve _HydroCurve;
        /// <summary>
        /// Pattern ID to summed base flow; created by ClearState or by the first ApplyPatternLoad
        /// call.
        /// </summary>
        Dictionary<int,double> _PatternMap;
        /// <summary>
        /// Hydrograph ID to the point curve read from the hydrograph table; cleared on every
        /// BuildLoads.
        /// </summary>
        Dictionary<int,Curve> _HydrographMap = new Dictionary<int, Curve>();

        int _CurrentElementID;
        DomainElementType _CurrentDomType;

        public LoadBuilderBase(IDomainDataSet domainDataSet)
        {
            DomainDataSet = domainDataSet;
            InitializeFields();
        }

        #region Methods
        /// <summary>
        /// Order matters here. ClearState empties the hydrograph map before InitializeHydrographs
        /// refills it. Fields are bound and hydrographs indexed before CycleThroughLoads reads rows
        /// and looks up hydrograph IDs.
        /// </summary>
        public virtual void BuildLoads( ICollectionFieldListManager loads, ICollectionFieldListManager hydrographData, int elementID, DomainElementType domType )
        {
            _CurrentElementID = elementID;
            _CurrentDomType = domType;
            _CurrentLoadsList = loads;
            _HydroCollection = hydrographData;
            ClearState();
            InitializeCollectionFields();
            InitializeHydrographs();
            CycleThroughLoads();
        }

        /// <summary>
        /// This is used to incrementally apply loads. For ex, this is used for Channel/Inlet pairs
        /// where the Inlet has a few eloads and the associated channel also has a few eloads. This method provides
        /// a way to combine the results.
        /// </summary>
        /// <param name="loadBuilder"></param>
        public void ApplyAdditionalLoads( LoadBuilderBase loadBuilder )
        {
            // Only a positive constant flow from the other builder is added.
            if( loadBuilder.HasFixedLoad )
            {
                _ConstFlow += loadBuilder.ConstFlow;
            }

            if( loadBuilder.HasPatternFlows )
            {
                // Goes through ApplyPatternLoad, so a pattern ID used by both builders gets one
                // summed base flow. _SinglePatternID changes only if this builder had no pattern
                // yet.
                IList<int> appliedPatternIDs = loadBuilder.GetAppliedPatterns();


                foreach( int patternID in appliedPatternIDs )
                {
                    double baseFlow = loadBuilder.GetFlowForPatternID( patternID );
                    ApplyPatternLoad( baseFlow, patternID );
                }
            }

            if( loadBuilder.HasHydrograph )
            {
                // When this builder has no hydrograph, it takes the other builder's curve object
                // itself rather than a sum.
                if( _HydroCurve == null || _HydroCurve.Count == 0 ) //empty summation
                {
                    _HydroCurve = loadBuilder.Hydrograph;
                }
                else
                {
                    _HydroCurve = CurveAdder.Instance.AddCurves( _HydroCurve, loadBuilder.Hydrograph );
                }
            }
        }

        /// <summary>
        /// _CurrentIndex is stored for each row so the apply methods read that same row through the
        /// bound fields. E.g. rows with base flows 2 and 3 on pattern 5, plus a row with 1 and no
        /// pattern, give pattern 5 a flow of 5 and a constant flow of 1.
        /// </summary>
        protected virtual void CycleThroughLoads()
        {
            int count = _CurrentLoadsList.Count;

            for( int i = 0; i < count; i++ )
            {
                _CurrentIndex = i;

                int loadType = (int) _LoadTypeField.GetValue( _CurrentIndex );

                ApplyLoadForLoadType( loadType );
            }
        }

        /// <summary>
        /// Load types that are neither a pattern type nor a hydrograph type add nothing.
        /// </summary>
        protected virtual void ApplyLoadForLoadType( int loadType )
        {
            if( IsPatternType( loadType ) )
            {
                ApplyPatternLoad();
            }
            else if( IsHydrograph( loadType ) )
            {
                ApplyHydrograph();
            }
        }

        void ApplyPatternLoad()
        {
            double baseFlow = (double) _BaseFlowField.GetValue( _CurrentIndex );
            int? patternID = (int?) _PatternIDField.GetValue( _CurrentIndex ); //dbNull will result in 'HasValue' = false
            // A row with no pattern ID counts its base flow as constant flow.
            if( patternID.HasValue )
            {
                ApplyPatternLoad( baseFlow, patternID.Value );
            }
            else
            {
                ApplyFixedLoad( baseFlow );
            }
        }

        protected void ApplyFixedLoad( double flow )
        {
            _ConstFlow += flow;
        }

        /// <summary>
        /// E.g. adding pattern 5 with 2, then 7 with 1, then 5 with 3 leaves {5: 5, 7: 1} and a
        /// single pattern ID of 5.
        /// </summary>
        protected void ApplyPatternLoad( double flow, int patternID )
        {
            if( _PatternMap == null )
            {
                _PatternMap = new Dictionary<int, double>();
            }

            if( _PatternMap.ContainsKey( patternID ) )
            {
                _PatternMap[patternID] += flow;
                return; //don't need to keep track of the single pattern ID
            }

            if( _SinglePatternID == NO_PATTERN )
            {
                _SinglePatternID = patternID;
            }

            _PatternMap.Add( patternID, flow );
        }

        /// <summary>
        /// Assigns a new pattern map and a new hydrograph curve, so objects handed out earlier keep
        /// their values; the hydrograph map, by contrast, is cleared in place.
        /// </summary>
        public virtual void ClearState()
        {
            _SinglePatternID = NO_PATTERN;
            _ConstFlow = 0;
            _PatternMap = new Dictionary<int, double>();
            _HydroCurve = new Curve();
            _HydrographMap.Clear();
        }

        protected virtual void InitializeCollectionFields()
        {
            _HydrographIndexField = _CurrentLoadsList.Field( HydrographIndex );
            _BaseFlowField = _CurrentLoadsList.Field( PatternBaseFlow );
            _PatternIDField = _CurrentLoadsList.Field( PatternID );
            _LoadTypeField = _CurrentLoadsList.Field( LoadType );
        }
        #endregion

        #region Properties
        public ICurve Hydrograph
        {
            get { return _HydroCurve; }
            set { _HydroCurve = value; }
        }

        public IList<int> GetAppliedPatterns()
        {
            return new List<int>( _PatternMap.Keys );
        }

        /// <summary>
        /// Throws KeyNotFoundException for an ID not in the map; the IDs from GetAppliedPatterns
        /// are the valid ones.
        /// </summary>
        public double GetFlowForPatternID( int patternID )
        {
            return _PatternMap[patternID];
        }

        public double ConstFlow
        {
            get { return _ConstFlow; }
        }

        /// <summary>
        /// True only when exactly one pattern is mapped and the subclass accepts it; zero or
        /// several patterns give false.
        /// </summary>
        public bool HasValidSwmmPatterns()
        {
            //only need to check a single pattern, since these are stored in a dictionary and we can't tell which pattern was
            //stored first and, thus, we can't tell if there were additional pattern multipliers

            if( _PatternMap != null && _PatternMap.Count == 1 )
            {
                CachedPattern pattern = PatternDataManager.Instance.GetPatternData( _SinglePatternID );
                bool retValue = ValidateSwmmPatternForLoadType( pattern );
                return retValue;
            }
            return false;
        }

        public int SinglePatternID
        {
            get
            {
                return _SinglePatternID;
            }
        }

        public bool HasPatternFlows
        {
            get
            {
                return _PatternMap != null && _PatternMap.Count > 0;
            }
        }

        public bool HasHydrograph
        {
            get
            {
                return _HydroCurve != null && _HydroCurve.Count > 0;
            }
        }

        /// <summary>
        /// Only a positive total counts; a zero or negative total reads as no fixed load.
        /// </summary>
        public bool HasFixedLoad
        {
            get
            {
                return _ConstFlow > 0;
            }
        }
        #endregion 

        #region Hydrograph Methods
        /// <summary>
        /// Reads the DataTable behind the hydrograph collection directly, so the collection must be
        /// that in-memory type. Rows are keyed by DomainElementID when that column exists,
        /// otherwise by RecordID. Rows with a null key are skipped. Times are stored in seconds and
        /// converted to hours, e.g. 5400 becomes 1.5.
        /// </summary>
        protected virtual void InitializeHydrographs()
        {
            InMemoryCollectionFieldListManagerBase inMemCol = (InMemoryCollectionFieldListManagerBase) _HydroCollection;
            DataTable tbl = inMemCol.DataTable;
            int rowCount = tbl.Rows.Count;
            if( rowCount > 0 )
            {
                bool useDomID = tbl.Columns.Contains( "DomainElementID" );
                for( int i = 0; i < rowCount; i++ )
                {
                    DataRow r = tbl.Rows[i];
                    object domIDObj = useDomID ? r["DomainElementID"] : r["RecordID"];
                    if( !(domIDObj is System.DBNull) )
                    {
                        int hydroIndex = (int) domIDObj;
                        double time = (double) r[Hydrograph_Time];
                        time = Unit.Hours.ConvertFrom( time, Unit.Seconds );
                        double flow = (double) r[Hydrograph_Flow];

                        ApplyHydrographPoint( hydroIndex, time, flow );
                    }
                }
            }
        }

        /// <summary>
        /// Points are appended in table row order to one curve per ID, which is created on first
        /// use.
        /// </summary>
        void ApplyHydrographPoint( int hydroIndex, double time, double flow )
        {
            Curve hydroPointCurve = null;
            if( _HydrographMap.ContainsKey( hydroIndex ) )
            {
                hydroPointCurve = _HydrographMap[ hydroIndex ];
            }
            else
            {
                hydroPointCurve = new Curve();
                _HydrographMap.Add( hydroIndex, hydroPointCurve );
            }

            hydroPointCurve.AddPoint( time, flow );
        }

        /// <summary>
        /// The row's hydrograph index must match a key read from the table. The first match takes
        /// the stored curve object itself, and later ones are summed with CurveAdder. A missing
        /// index adds no flow and raises a notification naming LoadCollectionName for the current
        /// element.
        /// </summary>
        void ApplyHydrograph()
        {
            int hydroIndex = (int) _HydrographIndexField.GetValue( _CurrentIndex );

            if( _HydrographMap.ContainsKey( hydroIndex ) )
            {
                ICurve hydroCurve = _HydrographMap[ hydroIndex ];

                if( _HydroCurve.Count == 0 ) //empty summation
                {
                    _HydroCurve = hydroCurve;
                }
                else
                {
                    _HydroCurve = CurveAdder.Instance.AddCurves( _HydroCurve, hydroCurve );
                }

            }
            else
            {
                //this is a substitute for not being able to report hydrograph errors directly
                //instead, report on the element that used the hydrograph
                SwmmValidatorLibrary.Instance[MessageKeys.ElementHydrographMissingWithID].ApplyUserNotificationWithoutValidating( new ValidatorArgs( LoadCollectionName, _CurrentElementID, (int) _CurrentDomType, null ) );
            }
        }
        #endregion

        #region Protected Accessors

        protected int CurrentElementID
        {
            get { return _CurrentElementID; }
        }

        protected DomainElementType CurrentDomType
        {
            get { return _CurrentDomType; }
        }

        protected ICollectionFieldListManager CurrentLoadsList
        {
            get
            {
                return _CurrentLoadsList;
            }
        }

        protected int CurrentIndex
        {
            get
            {
                return _CurrentIndex;
            }
        }
        #endregion 
    }
}
