/*
 * Moves each control-structure support element's conduit control data from row 0 of its
 * "ConduitControlStructureList" collection into the element's own fields. RunPreUpdate keeps only
 * elements whose list count is above zero and builds one ConduitControlOutlet per element, which
 * reads its values at once. RunPostUpdate needs _Outlets from that call and writes the values
 * back. Each outlet picks a list of FieldPair objects from its control structure type. The
 * FieldPair subclasses change the copy: one rebuilds a rating-curve table, one falls back to false
 * when its read fails, and one copies only when a selector field holds a given value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.ConnectToConnectSP1
{
    public class ConduitControlStructureUpdater : SchemaUpdaterBase
    {
        ///<summary>Nested class representing a single pair in the field mapping</summary>
        private class FieldPair
        {
            /// <summary>
            /// Optional transform applied on write; when null, the value read is written unchanged.
            /// </summary>
            private Func<object, object> _ValueConverter;
            #region Construction
            public FieldPair( string sourceFieldLabel, string targetFieldLabel,
                                Func<object, object> valueConverter = null )
            {
                SourceFieldLabel = sourceFieldLabel;
                TargetFieldLabel = targetFieldLabel;
                _ValueConverter = valueConverter;
            }
            #endregion

            #region Methods
            /// <summary>
            /// Always reads row 0 of the source collection and keeps the result in Value until
            /// ApplyValue runs, so ReadValue must be called first.
            /// </summary>
            public virtual void ReadValue( ICollectionFieldListManager sourceCollection )
            {
                Value = sourceCollection.Field( SourceFieldLabel ).GetValue( 0 );
            }
            public virtual void ApplyValue( int elementID, IEditField targetField )
            {
                // With a converter, the stored Value stays as read and only the written copy is
                // converted.
                if ( _ValueConverter == null )
                {
                    targetField.SetValue( elementID, Value );
                }
                else
                {
                    targetField.SetValue( elementID, _ValueConverter( Value ) );
                }
            }
            #endregion

            /// <summary>
            /// Holds the source value between ReadValue and ApplyValue; it stays null for a pair
            /// that never reads.
            /// </summary>
            public object Value { get; set; }
            public string SourceFieldLabel
            { get; private set; }
            public string TargetFieldLabel
            { get; private set; }
        }

        ///<summary>Nested subclass for a <see cref="FieldPair"/> that holds a rating curve</summary>
        ///<remarks>This is an odd one because it needs to interface with a foreign collection</remarks>
        private class RatingCurveFieldPair : FieldPair
        {
            /// <summary>
            /// Only meaningful after ReadValue has stored the point array in Value.
            /// </summary>
            private GeometryPoint[] SourcePoints { get { return (GeometryPoint[])Value; } }

            #region Construction
            /// <summary>
            /// The overridden ReadValue names the table itself and ignores the source label. The
            /// target label picks the field that WriteTargetData passes to ApplyValue.
            /// </summary>
            public RatingCurveFieldPair() : base(
                "CsOutletRatingTableList", "OutletRatingCurve" )
            { }
            #endregion

            #region Methods
            /// <summary>
            /// Gets the element's existing rating-curve collection, adds one row per source point
            /// with X as depth and Y as discharge, then stores the collection back on the element.
            /// Three source points give three Add calls.
            /// </summary>
            public override void ApplyValue( int elementID, IEditField targetField )
            {
                ICollectionFieldListManager targetCollection =
                    (ICollectionFieldListManager)targetField.GetValue( elementID );
                foreach ( GeometryPoint point in SourcePoints )
                {
                    // Add gives the row index that this point's depth and discharge are written
                    // to.
                    int p = targetCollection.Add();
                    ( (IEditField)targetCollection.Field( "OutletRatingCurve_CsDepth" ) ).SetValue( p, point.X );
                    ( (IEditField)targetCollection.Field( "OutletRatingCurve_CsDischarge" ) ).SetValue( p, point.Y );
                }
                targetField.SetValue( elementID, targetCollection );
            }

            public override void ReadValue( ICollectionFieldListManager sourceCollection )
            {
                // The rating table is itself a collection held in row 0 of the source list.
                ICollectionFieldListManager source =
                    sourceCollection.Field( "CsOutletRatingTableList" ).GetValue( 0 ) as ICollectionFieldListManager;
                int total = source.Count;
                GeometryPoint[] points = new GeometryPoint[total];
                for ( int i = 0; i < total; i++ )
                {
                    GeometryPoint point = new GeometryPoint();
                    // The casts need boxed doubles; an entry of another type throws
                    // InvalidCastException.
                    point.X = (double)source.Field( "CsOutletRatingTableList_CsDepth" ).GetValue( i );
                    point.Y = (double)source.Field( "CsOutletRatingTableList_CsDischarge" ).GetValue( i );
                    points[i] = point;
                }
                // Example: a two-row table with depths 0.5 and 1.0 yields two points, each pairing
                // a depth with the discharge in the same row.
                Value = points;
            }
            #endregion
        }

        ///<summary>Nested <see cref="FieldPair"/> type for "Can Surcharge"</summary>
        private class CanSurchargeFieldPair : FieldPair
        {
            /// <summary>
            /// Source and target share one label, so the value is copied to a field of the same
            /// name.
            /// </summary>
            public CanSurchargeFieldPair()
                : base( "CsWeirStructureType_CsWeirCanSurcharge", "CsWeirStructureType_CsWeirCanSurcharge" )
            { }

            #region Methods
            public override void ReadValue( ICollectionFieldListManager sourceCollection )
            {
                // Any exception from the base read is caught and the value becomes false, so this
                // pair always has something to write.
                try
                {
                    base.ReadValue( sourceCollection );
                }
                catch
                {
                    Value = false;
                }
            }
            #endregion
        }

        ///<summary>Nested <see cref="FieldPair"/> type that applies its value
        /// only when another field has a certain value</summary>
        private class ConditionalFieldPair : FieldPair
        {
            /// <summary>
            /// Selector value seen by the last ReadValue; ApplyValue compares against it, so
            /// ReadValue must come first.
            /// </summary>
            private int _ConditionalValue;
            private int _TargetValue;
            private string _ConditionalFieldLabel;

            #region Construction
            public ConditionalFieldPair( string sourceFieldLabel, string targetFieldLabel,
                                string conditionFieldLabel, int targetValue,
                                    Func<object, object> valueConverter = null )
                : base( sourceFieldLabel, targetFieldLabel, valueConverter )
            {
                _ConditionalFieldLabel = conditionFieldLabel;
                _TargetValue = targetValue;
            }
            #endregion

            #region Methods
            public override void ApplyValue( int elementID, IEditField targetField )
            {
                // Example: when "CsStructureWeirType" holds the transverse weir value, the
                // transverse length pair writes "CsWeirStructureType_CsWeirLength". The side-flow,
                // trapezoidal and road length pairs target the same field but write nothing.
                if ( _ConditionalValue == _TargetValue )
                {
                    base.ApplyValue( elementID, targetField );
                }
            }

            public override void ReadValue( ICollectionFieldListManager sourceCollection )
            {
                // The selector is always read and unboxed as int; the source value itself is read
                // only when the selector matches.
                _ConditionalValue = (int)sourceCollection.Field( _ConditionalFieldLabel ).GetValue( 0 );
                if ( _ConditionalValue == _TargetValue )
                {
                    base.ReadValue( sourceCollection );
                }
            }
            #endregion
        }

        /// <summary>
        /// Per-element carrier: its constructor reads all source values for one control structure
        /// element, and WriteTargetData later writes them to that element's fields.
        /// </summary>
        private class ConduitControlOutlet
        {
            /// <summary>
            /// Pairs are kept in the order added, and both reading and writing follow this order.
            /// </summary>
            protected List<FieldPair> FieldPairs { get; private set; }
            private ICollectionFieldListManager _SourceCollection;

            #region Construction
            /// <summary>
            /// Order matters here. The collection must be set before GetActiveLabel reads from it,
            /// and FieldPairs must exist before ReadSourceData fills and reads it.
            /// </summary>
            public ConduitControlOutlet( int elementID, string label, ICollectionFieldListManager collection )
            {
                ID = elementID;
                _SourceCollection = collection;
                Label = GetActiveLabel( label );
                FieldPairs = new List<FieldPair>( 20 );
                ReadSourceData();
            }
            #endregion

            #region Methods
            /// <summary>
            /// Prefers the trimmed "ConduitControlStructureList_SWMMLabel" value from row 0; if
            /// that is empty or only spaces, the element's own label is kept. Example: "  A1 "
            /// becomes "A1".
            /// </summary>
            private string GetActiveLabel( string label )
            {
                string swmmLabel =
                    ReadCollectionValue( "ConduitControlStructureList_SWMMLabel" ).ToString().Trim();
                if ( !string.IsNullOrEmpty( swmmLabel ) )
                {
                    return swmmLabel;
                }
                return label;
            }

            private void ReadSourceData()
            {
                // The type is read first because InitializeFieldsForControlStructureType chooses
                // pairs by it.
                ControlStructureType =
                    (CsControlStructureEnum)ReadCollectionValue( "CsControlStructure" );
                InitializeFieldsForControlStructureType();
                // All pairs read here, inside the constructor, so source values are captured
                // during RunPreUpdate.
                FieldPairs.ForEach( pair => pair.ReadValue( _SourceCollection ) );
            }

            /// <summary>
            /// fieldGetter maps a target label to its editable field. The label is written first,
            /// then every pair in list order.
            /// </summary>
            public void WriteTargetData( Func<string, IEditField> fieldGetter )
            {
                fieldGetter( "Label" ).SetValue( ID, Label );
                FieldPairs.ForEach( pair => pair.ApplyValue( ID,
                                            fieldGetter( pair.TargetFieldLabel ) ) );
            }

            /// <summary>
            /// Reads row 0 of the list only.
            /// </summary>
            private object ReadCollectionValue( string fieldName )
            {
                return _SourceCollection.Field( fieldName ).GetValue( 0 );
            }

            #region Swiss cheese
            /// <summary>
            /// Every type gets the control structure, crest elevation and flap gate pairs; a type
            /// not named in the switch gets only those three.
            /// </summary>
            private void InitializeFieldsForControlStructureType()
            {
                AddFieldPair( "CsControlStructure", "CsControlStructure" );
                AddFieldPair( "ConduitControlStructureList_CsCrestElevation",
                              "ControlStructureElement_CsCrestElevation" );
                AddFieldPair( "ConduitControlStructureList_CsHasFlapGate",
                              "ControlStructureElement_CsHasFlapGate" );
                switch ( ControlStructureType )
                {
                    // Orifice: the coefficient, open/close time, shape and orifice type are
                    // copied, along with both the circle and rectangle dimensions, whatever the
                    // shape.
                    case CsControlStructureEnum.CsOrificeStructureType:
                        AddFieldPair( "CsOrificeStructureType_CsOrificeCoefficient",
                                      "CsOrificeStructureType_CsOrificeCoefficient" );
                        AddFieldPair( "CsOrificeStructureType_OrificeOpenCloseTime",
                                      "CsOrificeStructureType_OrificeOpenCloseTime" );
                        AddFieldPair( "CsOrificeShape", "CsOrificeShape" );
                        AddFieldPair( "CsStructureOrificeType", "CsStructureOrificeType" );
                        AddFieldPair( "CsCircleOrificeType_CsOrificeDiameter",
                                      "CsCircleOrificeType_CsOrificeDiameter" );
                        AddFieldPair( "CsRectangleOrificeType_CsOrificeWidth",
                                      "CsRectangleOrificeType_CsOrificeWidth" );
                        AddFieldPair( "CsRectangleOrificeType_CsOrificeHeight",
                                      "CsRectangleOrificeType_CsOrificeHeight" );
                        break;
                    // Both this case and the rating curve case copy the list's depth-or-head
                    // setting to "DepthOrHeadType".
                    case CsControlStructureEnum.CsConduitControlFunctionType:
                        AddFieldPair( "ConduitControlStructureList_DepthOrHeadType",
                                      "DepthOrHeadType" );
                        AddFieldPair( "CsConduitControlFunctionType_CsConduitControlCoefficient",
                                      "CsConduitControlFunctionType_CsConduitControlCoefficient" );
                        AddFieldPair( "CsConduitControlFunctionType_CsConduitControlExponent",
                                      "CsConduitControlFunctionType_CsConduitControlExponent" );
                        break;
                    case CsControlStructureEnum.CsOutletRatingCurveType:
                        AddFieldPair( "ConduitControlStructureList_DepthOrHeadType",
                              "DepthOrHeadType" );
                        // Rating curve: RatingCurveFieldPair rebuilds the table point by point.
                        AddFieldPair( new RatingCurveFieldPair() );
                        break;
                    // Weir: pairs for every weir shape are added. The conditional ones write only
                    // when "CsStructureWeirType" matches; the plain ones always write.
                    case CsControlStructureEnum.CsWeirStructureType:
                        AddFieldPair( "CsStructureWeirType", "CsStructureWeirType");
                        AddFieldPair( "CsWeirStructureType_CsWeirCoefficient",
                                        "CsWeirStructureType_CsWeirCoefficient" );
                        AddFieldPair( "CsWeirStructureType_CsTopElevation",
                                        "CsWeirStructureType_CsTopElevation" );
                        AddFieldPair( "CsWeirStructureType_CsSideWeirCoefficient",
                                        "CsWeirStructureType_CsSideWeirCoefficient" );
                        AddFieldPair( new CanSurchargeFieldPair() );
                        // The transverse and trapezoidal contraction counts share one target. Each
                        // is gated by its weir type and clamped to the range 0 through 2.
                        AddFieldPair( "CsTransverseWeirType_CsTransNumberOfContractions",
                                        "CsNumberOfContractions", "CsStructureWeirType",
                                        (int)CsStructureWeirTypeEnum.CsTransverseWeirType, NumbContractionsValueConverter);
                        AddFieldPair( "CsTransverseWeirType_CsTransLength",
                                        "CsWeirStructureType_CsWeirLength", "CsStructureWeirType",
                                        (int)CsStructureWeirTypeEnum.CsTransverseWeirType );
                        AddFieldPair( "CsSideFlowWeirType_SideFlowWeirLength",
                                        "CsWeirStructureType_CsWeirLength", "CsStructureWeirType",
                                        (int)CsStructureWeirTypeEnum.CsSideFlowWeirType );
                        AddFieldPair( "CsVNotchWeirType_WeirAngle",
                                        "CsVNotchWeirType_WeirAngle");
                        // The V-notch coefficient is derived from the weir coefficient as C ×
                        // 1.875 / √64.348 and is written for every weir type. Example: C = 3.0
                        // gives 5.625 / 8.0217 ≈ 0.701. The source must be a boxed double.
                        AddFieldPair( new FieldPair( "CsWeirStructureType_CsWeirCoefficient",
                                        "CsVNotchWeirType_WeirCoefficient", C =>
                                        1.875 * (double)C / Math.Sqrt(64.348) ) );
                        AddFieldPair( "CsTrapezoidalWeirType_WeirEndCoefficient",
                                        "CsTrapezoidalWeirType_WeirEndCoefficient" );
                        AddFieldPair( "CsTrapezoidalWeirType_TrapNumberOfContractions",
                                        "CsNumberOfContractions", "CsStructureWeirType",
                                        (int)CsStructureWeirTypeEnum.CsTrapezoidalWeirType, NumbContractionsValueConverter );
                        AddFieldPair( "CsTrapezoidalWeirType_TrapWeirLength",
                                        "CsWeirStructureType_CsWeirLength", "CsStructureWeirType",
                                        (int)CsStructureWeirTypeEnum.CsTrapezoidalWeirType );
                        AddFieldPair( "CsTrapezoidalWeirType_TrapSideSlope",
                                        "CsTrapezoidalWeirType_TrapSideSlope" );
                        // Road surface, road width and road weir length are written only for road
                        // weirs.
                        AddFieldPair( "CsrRoadSurfaceType",
                                        "CsrRoadSurfaceType", "CsStructureWeirType",
                                        (int)CsStructureWeirTypeEnum.CsRoadWeirType );
                        AddFieldPair( "CsRoadwayWeirType_CsWeirRoadWidth",
                                        "CsRoadwayWeirType_CsWeirRoadWidth", "CsStructureWeirType",
                                        (int)CsStructureWeirTypeEnum.CsRoadWeirType );
                        AddFieldPair( "CsRoadwayWeirType_WeirLength",
                                        "CsWeirStructureType_CsWeirLength", "CsStructureWeirType",
                                        (int)CsStructureWeirTypeEnum.CsRoadWeirType );
                        break;
                }
            }

            //<summary>This converter trims number of contractions to the proper range.  The InfoSWMM UI uses a
            //lookup table to represent the strings "No End Contractions", "1 End Contraction" and
            //"2 End Contractions"  but those aren't actually valid values for this field.  Numbers greater
            //than 1 are treated like 2 and numbers less than 0 like 0 as part of the InfoSWMM engine
            //logic.</summary>
            private object NumbContractionsValueConverter( object val )
            {
                // Example: 3 returns 2, -1 returns 0, and 1 returns the original boxed value; the
                // input must unbox as int.
                int intVal = (int)val;
                if ( intVal >= 2 )
                {
                    return 2;
                }
                else if ( intVal <= 0 )
                {
                    return 0;
                }
                return val;
            }

            private void AddFieldPair( FieldPair pair )
            {
                FieldPairs.Add( pair );
            }

            /// <summary>
            /// Plain pair: always read and written, with no converter.
            /// </summary>
            private void AddFieldPair( string sourceField, string targetField )
            {
                AddFieldPair( new FieldPair( sourceField, targetField ) );
            }

            /// <summary>
            /// Conditional pair: read and written only when the int value of conditionFieldLabel
            /// equals targetID.
            /// </summary>
            private void AddFieldPair( string sourceField, string targetField,
                            string conditionFieldLabel, int targetID,
                            Func<object, object> valueConverter = null )
            {
                AddFieldPair( new ConditionalFieldPair( sourceField, targetField,
                                                        conditionFieldLabel, targetID, valueConverter ) );
            }
            #endregion
            #endregion

            #region Accessors
            /// <summary>
            /// The active label from GetActiveLabel, written to the element's "Label" field.
            /// </summary>
            public string Label { get; private set; }
            public int ID { get; private set; }
            public CsControlStructureEnum ControlStructureType
            { get; private set; }
            #endregion
        }

        /// <summary>
        /// Set by RunPreUpdate and read by RunPostUpdate, so RunPostUpdate needs RunPreUpdate
        /// called first on the same instance.
        /// </summary>
        private List<ConduitControlOutlet> _Outlets;

        #region Construction
        public ConduitControlStructureUpdater( IDomainDataSetType dataSetType, IProgressIndicator progressIndicator )
            : base( new SchemaVersion( 10, 0, 1, 20 ), dataSetType, progressIndicator ) { }
        #endregion

        #region Methods
        public override void RunPostUpdate( IDomainDataSet dataSet )
        {
            // Looks up the field for each pair: "Label" comes from the modeling element fields,
            // and every other label from the support element fields of the control structure type.
            ISupportElementManager manager =
                dataSet.SupportElementManager( (int)IxsalioSupportElementType.ControlStructureElementElementManager );
            _Outlets.ForEach( outlet => outlet.WriteTargetData(
                                fieldName => fieldName == "Label" ?
                                    (IEditField)manager.ModelingElementField( fieldName ) :
                                    (IEditField)manager.SupportElementField( fieldName ) ) );
        }

        public override void RunPreUpdate( IDomainDataSet dataSet )
        {
            // These three fields are read per element below. The label comes from the modeling
            // element fields, and the list and its count from the support element fields.
            IField labelField = dataSet.FieldManager.ModelingElementField( "Label",
                                ModelingElementType.SupportElement,
                                (int)IxsalioSupportElementType.ControlStructureElementElementManager );
            IField controlListField = dataSet.FieldManager.SupportElementField(
                                                                        "ConduitControlStructureList",
                                                                        (int)IxsalioSupportElementType.ControlStructureElementElementManager );
            IField controlListCountField = dataSet.FieldManager.SupportElementField(
                                                                "ConduitControlStructureListCount",
                                                                (int)IxsalioSupportElementType.ControlStructureElementElementManager );
            IEnumerable<int> applicableIDs = dataSet.SupportElementManager(
                (int)IxsalioSupportElementType.ControlStructureElementElementManager ).ElementIDs()
                .ToArray().Where( id => (int)controlListCountField.GetValue( id ) > 0 );
            // ToList runs every ConduitControlOutlet constructor here, so all source values are
            // read during RunPreUpdate.
            _Outlets = applicableIDs.Select( id => new ConduitControlOutlet( id,
                                        labelField.GetValue( id ).ToString(),
                                        (ICollectionFieldListManager)controlListField.GetValue( id ) ) ).ToList();
        }
        #endregion
    }
}
