/*
 * Per-element view of a pressure pipe: each property reads or writes this element's value, keyed
 * by Id, through a field owned by PressurePipeElementManager. Geometry is a polyline, an array of
 * points, rather than the single point a junction uses. Most getters cast the stored value
 * straight to bool, double or string, so the field must hold that type; the start and stop node
 * ids also accept null and report it as 0. The scaled length is read-only.
 */
namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
    using System.Data;
    using Syrofen.Domain;
    using Syrofen.Domain.DataObjects;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Domain.ModelingObjects.Dynamic;
    using Syrofen.Support.Support;

    public class PressurePipeElement : DomainElementBase
    {
        #region Constructor

        public PressurePipeElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker)
            : base(id, manager, domainElementDataBroker)
        {
        }

        #endregion

        #region Element Fields

        public GeometryPoint[] Geometry
        {
            // Get and set go through the polyline field's GetPoints and SetPoints rather than
            // GetValue and SetValue.
            get { return PressurePipeElementManager.GeometryField.GetPoints(Id); }
            set { PressurePipeElementManager.GeometryField.SetPoints(Id, value); }
        }

        public bool HmiActiveTopologyIsActive
        {
            get { return (bool)(PressurePipeElementManager.HmiActiveTopologyIsActiveField.GetValue(Id)); }
            set { PressurePipeElementManager.HmiActiveTopologyIsActiveField.SetValue(Id, value); }
        }

        public double HMIGeometryScaledLength
        {
            // No setter: the manager types this field as IField, and the element only reads it.
            get { return (double)(PressurePipeElementManager.HMIGeometryScaledLengthField.GetValue(Id)); }
        }

        public int HMITopologyStartNodeID
        {
            // Calls GetValue twice, once to test for null, which yields 0, and again to unbox; any
            // non-null value must be a boxed int, so a stored 12 returns 12.
            get { return (PressurePipeElementManager.HMITopologyStartNodeIDField.GetValue(Id) == null) ? 0 : (int)(PressurePipeElementManager.HMITopologyStartNodeIDField.GetValue(Id)); }
            set { PressurePipeElementManager.HMITopologyStartNodeIDField.SetValue(Id, value); }
        }

        public int HMITopologyStopNodeID
        {
            // Same null-to-0 rule as the start node: a stored null reads as 0, a stored 7 as 7.
            get { return (PressurePipeElementManager.HMITopologyStopNodeIDField.GetValue(Id) == null) ? 0 : (int)(PressurePipeElementManager.HMITopologyStopNodeIDField.GetValue(Id)); }
            set { PressurePipeElementManager.HMITopologyStopNodeIDField.SetValue(Id, value); }
        }

        public double Physical_PressurePipeDiameter
        {
            // The property name differs from the manager's field, which is looked up as
            // Physical_PipeDiameter.
            get { return (double)(PressurePipeElementManager.Physical_PipeDiameterField.GetValue(Id)); }
            set { PressurePipeElementManager.Physical_PipeDiameterField.SetValue(Id, value); }
        }

        public double Physical_PressurePipeHazenWilliamsC
        {
            get { return (double)(PressurePipeElementManager.Physical_HazenWilliamsCField.GetValue(Id)); }
            set { PressurePipeElementManager.Physical_HazenWilliamsCField.SetValue(Id, value); }
        }

        public double Physical_PressurePipeManningsN
        {
            get { return (double)(PressurePipeElementManager.Physical_ManningsNField.GetValue(Id)); }
            set { PressurePipeElementManager.Physical_ManningsNField.SetValue(Id, value); }
        }

        public string Physical_Material
        {
            // A reference cast, so a stored null is returned as null.
            get { return (string)(PressurePipeElementManager.Physical_MaterialField.GetValue(Id)); }
            set { PressurePipeElementManager.Physical_MaterialField.SetValue(Id, value); }
        }

        public bool Physical_SetInvertToUpstream
        {
            get { return (bool)(PressurePipeElementManager.Physical_SetInvertToUpStreamField.GetValue(Id)); }
            set { PressurePipeElementManager.Physical_SetInvertToUpStreamField.SetValue(Id, value); }
        }

        public bool Physical_SetInvertToDownstream
        {
            get { return (bool)(PressurePipeElementManager.Physical_SetInvertToDownStreamField.GetValue(Id)); }
            set { PressurePipeElementManager.Physical_SetInvertToDownStreamField.SetValue(Id, value); }
        }

        public double Physical_LinkUpstreamInvert
        {
            get { return (double)(PressurePipeElementManager.Physical_UpstreamInvertField.GetValue(Id)); }
            set { PressurePipeElementManager.Physical_UpstreamInvertField.SetValue(Id, value); }
        }

        public double Physical_LinkDownstreamInvert
        {
            get { return (double)(PressurePipeElementManager.Physical_DownstreamInvertField.GetValue(Id)); }
            set { PressurePipeElementManager.Physical_DownstreamInvertField.SetValue(Id, value); }
        }
        
        #endregion

        private PressurePipeElementManager PressurePipeElementManager
        {
            get
            {
                // Cast on each call; elements created by
                // PressurePipeElementManager.NewModelingElement receive that manager, so the cast
                // holds for them.
                return (PressurePipeElementManager)Manager; 
            }
        }

    }
}
