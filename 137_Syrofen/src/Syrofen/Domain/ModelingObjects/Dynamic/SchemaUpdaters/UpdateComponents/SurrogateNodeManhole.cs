using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class SurrogateNodeManhole : SurrogateNode
    {
        // Constructor
        public SurrogateNodeManhole( PumpStationData data, IDomainDataSet dataSet )
            : base( data, dataSet, DomainElementType.ManholeElementManager )
        {
        }

        protected override void InitializeFields()
        {
            // The base lookups come first because the base class also reads ElevationFieldLabel
            // here.
            base.InitializeFields();

            _IsBoltedField = (IAlternativeField)DataSet.FieldManager.AlternativeField("Physical_IsBolted",
                                                                                            (int)AlternativeType.PhysicalAlternative,
                                                                                            (int)DomainElementType.ManholeElementManager,
                                                                                            0 );

            _GroundElevationField = (IAlternativeField)DataSet.FieldManager.AlternativeField( "Physical_GroundElevation",
                                                                                              (int)AlternativeType.PhysicalAlternative,
                                                                                              (int)DomainElementType.ManholeElementManager,
                                                                                              0);
        }

        // fields

        protected override string ElevationFieldLabel
        {
            get { return "Physical_InvertElevation"; }
        }

        private IAlternativeField _IsBoltedField;
        private IAlternativeField _GroundElevationField;

        protected override void SetPhysicalData(int altID, PumpStationPhysicalAlternativeData data)
        {
            base.SetPhysicalData(altID, data);

            // The base class selects the alternative only on its own elevation field, so these two
            // fields need altID set before they are written.
            _IsBoltedField.ActiveAlternativeID = altID;
            _GroundElevationField.ActiveAlternativeID = altID;

            ((IEditField)_IsBoltedField).SetValue(ID, true);
            
            // The ground elevation sits a fixed 10.0 above the invert elevation; for example an
            // elevation of 95.5 gives 105.5.
            double ElevDiff = data.Elevation + 10.0;

            ((IEditField)_GroundElevationField).SetValue(ID, ElevDiff);
        }
    }
}
