/*
 * Represents one channel element as a set of typed properties layered over its manager's field
 * handles. Every property forwards to the ChannelElementManager field of the same role, passing
 * this element's Id. The element keeps no attribute values of its own, so reads and writes go
 * wherever those fields store them. Getters unbox the returned object to the property's type. Of
 * the integer properties, only the topology node and control structure ones turn a null stored
 * value into 0. The private ChannelElementManager property downcasts the inherited Manager on
 * every access.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;


namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ChannelElement : DomainElementBase
	{
		/// <summary>
		/// Only passes its arguments to DomainElementBase, which supplies the Id and Manager used
		/// by every property below.
		/// </summary>
		public ChannelElement( int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker ) : 
				base( id, manager, domainElementDataBroker )
		{
		}

        #region SyrofenMethodBody.Associative.cs
        /// <summary>
        /// Uses GetPoints and SetPoints rather than GetValue and SetValue, and exchanges a
        /// GeometryPoint array for this Id.
        /// </summary>
        public GeometryPoint[] Geometry
        {
            get
            {
                return ChannelElementManager.GeometryField.GetPoints( Id );
            }
            set
            {
                ChannelElementManager.GeometryField.SetPoints( Id, value);
            }
        }

        public bool HMIActiveTopologyIsActive
        {
            get
            {
                // Unboxes to bool directly. A null stored value throws NullReferenceException, and
                // a boxed value of another type throws InvalidCastException. The same holds for
                // the other bool and double getters in this class.
                return (bool)ChannelElementManager.HMIActiveTopologyIsActiveField.GetValue( Id );
            }
            set
            {
                ChannelElementManager.HMIActiveTopologyIsActiveField.SetValue( Id, value );
            }
        }

        /// <summary>
        /// Has a getter only, so the scaled length can be read but not assigned through the
        /// element.
        /// </summary>
        public double HMIGeometryScaledLength
        {
            get
            {
                return (double)ChannelElementManager.HMIGeometryScaledLengthField.GetValue( Id );
            }
        }

        public int HMITopologyStartNodeID
        {
            get
            {
                // GetValue is called twice, once for the null test and once for the unboxing, and
                // a null value reads as 0. Because the setter stores 0 as a real value, both a
                // stored 0 and a missing value read back as 0, and callers cannot tell them apart.
                return ( ChannelElementManager.HMITopologyStartNodeIDField.GetValue( Id ) == null) ? 0 : (int)ChannelElementManager.HMITopologyStartNodeIDField.GetValue( Id );
            }
            set
            {
                ChannelElementManager.HMITopologyStartNodeIDField.SetValue( Id, value );
            }
        }

        public int HMITopologyStopNodeID
        {
            get
            {
                return ( ChannelElementManager.HMITopologyStopNodeIDField.GetValue( Id ) == null) ? 0 : (int)ChannelElementManager.HMITopologyStopNodeIDField.GetValue( Id );
            }
            set
            {
                ChannelElementManager.HMITopologyStopNodeIDField.SetValue( Id, value );
            }
        }

        public OutputOptionsTypeEnum OutputOptionsType
        {
            get
            {
                // Casts the stored object straight to OutputOptionsTypeEnum with no null check;
                // the setter passes the enum value through boxed.
                return (OutputOptionsTypeEnum)ChannelElementManager.OutputOptionsTypeField.GetValue( Id );
            }
            set
            {
                ChannelElementManager.OutputOptionsTypeField.SetValue( Id, value );
            }
        }

        public bool Physical_HasFlapGate
        {
            get
            {
                return (bool)ChannelElementManager.Physical_HasFlapGateField.GetValue( Id );
            }
            set
            {
                ChannelElementManager.Physical_HasFlapGateField.SetValue( Id, value );
            }
        }

        public bool Physical_HasStartControlStructure
        {
            get
            {
                return (bool)ChannelElementManager.Physical_HasStartControlStructureField.GetValue( Id );
            }
            set
            {
                ChannelElementManager.Physical_HasStartControlStructureField.SetValue( Id, value );
            }
        }

        public bool Physical_HasStopControlStructure
        {
            get
            {
                return (bool)ChannelElementManager.Physical_HasStopControlStructureField.GetValue( Id );
            }
            set
            {
                ChannelElementManager.Physical_HasStopControlStructureField.SetValue( Id, value );
            }
        }

        public bool Physical_IsUserDefined
        {
            get
            {
                return (bool)ChannelElementManager.Physical_IsUserDefinedField.GetValue( Id );
            }
            set
            {
                ChannelElementManager.Physical_IsUserDefinedField.SetValue( Id, value );
            }
        }

        public double Physical_LinkDownstreamInvert
        {
            get
            {
                return (double)ChannelElementManager.Physical_LinkDownstreamInvertField.GetValue( Id );
            }
            set
            {
                ChannelElementManager.Physical_LinkDownstreamInvertField.SetValue( Id, value );
            }
        }

        public double Physical_LinkUpstreamInvert
        {
            get
            {
                return (double)ChannelElementManager.Physical_LinkUpstreamInvertField.GetValue( Id );
            }
            set
            {
                ChannelElementManager.Physical_LinkUpstreamInvertField.SetValue( Id, value );
            }
        }

        public string Physical_Material
        {
            get
            {
                return (string)ChannelElementManager.Physical_MaterialField.GetValue( Id );
            }
            set
            {
                ChannelElementManager.Physical_MaterialField.SetValue( Id, value );
            }
        }

        public bool Physical_SetInvertToDownstream
        {
            get
            {
                return (bool)ChannelElementManager.Physical_SetInvertToDownstreamField.GetValue( Id );
            }
            set
            {
                ChannelElementManager.Physical_SetInvertToDownstreamField.SetValue( Id, value );
            }
        }

        public bool Physical_SetInvertToUpstream
        {
            get
            {
                return (bool)ChannelElementManager.Physical_SetInvertToUpstreamField.GetValue( Id );
            }
            set
            {
                ChannelElementManager.Physical_SetInvertToUpstreamField.SetValue( Id, value );
            }
        }

        public int Physical_StartControlStructureID
        {
            get
            {
                // Follows the same null-to-0 rule as the topology node IDs.
                // Physical_StopControlStructure below follows it too, even though its name lacks
                // the ID suffix.
                return ( ChannelElementManager.Physical_StartControlStructureIDField.GetValue( Id ) == null) ? 0 : (int)ChannelElementManager.Physical_StartControlStructureIDField.GetValue( Id );
            }
            set
            {
                ChannelElementManager.Physical_StartControlStructureIDField.SetValue( Id, value );
            }
        }

        public int Physical_StopControlStructure
        {
            get
            {
                return ( ChannelElementManager.Physical_StopControlStructureField.GetValue( Id ) == null) ? 0 : (int)ChannelElementManager.Physical_StopControlStructureField.GetValue( Id );
            }
            set
            {
                ChannelElementManager.Physical_StopControlStructureField.SetValue( Id, value );
            }
        }

        public double Physical_UserDefinedLength
        {
            get
            {
                return (double)ChannelElementManager.Physical_UserDefinedLengthField.GetValue( Id );
            }
            set
            {
                ChannelElementManager.Physical_UserDefinedLengthField.SetValue( Id, value );
            }
        }
        /// <summary>
        /// Re-casts Manager on every access. If the element was built with any other manager type,
        /// the cast throws InvalidCastException, so every property above fails for that element.
        /// </summary>
        private ChannelElementManager ChannelElementManager
        {
            get
            {
                return (ChannelElementManager)this.Manager;
            }
        }
        #endregion SyrofenMethodBody.Associative.cs
	}
}
