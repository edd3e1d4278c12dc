/*
 * Two stateless static lookups translate GEMS type codes into the domain's enumerations: one turns
 * a GEMS element type into a DomainElementType, the other turns a GEMS attribute type into a
 * FieldDataType. Each is a single switch. A code it does not map throws IndexOutOfRangeException
 * instead of returning a default, so callers must avoid or catch unsupported codes.
 */
using System;

using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.Gems
{
    /// <summary>
    /// Moved here unchanged from GemsLibrary.cs and left out of the build (see the project file):
    /// these reverse lookups name GEMS and domain types that no enumeration here declares.
    /// </summary>
    public sealed partial class GemsLibrary
    {
        #region Type Library-Related Functions

        /// <summary>
        /// Codes that have a domain counterpart map to it, and every other code throws. For
        /// example, ReservoirElement gives Boundary, PipeElement gives Pipe, and the bare Pipe code
        /// gives LinkPipe.
        /// </summary>
        public static DomainElementType GetDomainElementTypeFor(hmiDomainElementType type)
        {
            switch (type)
            {
                case hmiDomainElementType.hmiDomainElementType_Physical: return DomainElementType.Physical;
                case hmiDomainElementType.hmiDomainElementType_NodeElement: return DomainElementType.Node;
                case hmiDomainElementType.hmiDomainElementType_PipeElement: return DomainElementType.Pipe;
                case hmiDomainElementType.hmiDomainElementType_TankElement: return DomainElementType.Tank;
                // A reservoir becomes the general Boundary type, since the domain has no reservoir
                // type of its own.
                case hmiDomainElementType.hmiDomainElementType_ReservoirElement: return DomainElementType.Boundary;
                case hmiDomainElementType.hmiDomainElementType_ValveElement: return DomainElementType.Valve;
                case hmiDomainElementType.hmiDomainElementType_PumpElement: return DomainElementType.Pump;
                case hmiDomainElementType.hmiDomainElementType_Junction: return DomainElementType.Junction;
                // The bare Pipe, Pump and Valve codes map to the Link variants. They stay distinct
                // from the PipeElement, PumpElement and ValveElement codes above, which map to
                // Pipe, Pump and Valve.
                case hmiDomainElementType.hmiDomainElementType_Pipe: return DomainElementType.LinkPipe;
                case hmiDomainElementType.hmiDomainElementType_Pump: return DomainElementType.LinkPump;
                case hmiDomainElementType.hmiDomainElementType_Valve: return DomainElementType.LinkValve;

                // These codes are listed by name but throw the same exception as an unknown code,
                // so none of them yields a domain type.
                case hmiDomainElementType.hmiDomainElementType_DynamicGeometry:
                case hmiDomainElementType.hmiDomainElementType_ProjectTopology:
                case hmiDomainElementType.hmiDomainElementType_ZoneTopology:
                case hmiDomainElementType.hmiDomainElementType_MinorLoss:
                case hmiDomainElementType.hmiDomainElementType_Engineering:
                case hmiDomainElementType.hmiDomainElementType_Visual:
                case hmiDomainElementType.hmiDomainElementType_Scenario:
                case hmiDomainElementType.hmiDomainElementType_FieldDataSet:
                case hmiDomainElementType.hmiDomainElementType_DesignAndCalibrationSet:
                case hmiDomainElementType.hmiDomainElementType_Support:
                case hmiDomainElementType.hmiDomainElementType_All:
                    throw new IndexOutOfRangeException();

                // The remaining mapped codes translate one-to-one to the domain type of the same
                // name.
                case hmiDomainElementType.hmiDomainElementType_Pattern: return DomainElementType.Pattern;
                case hmiDomainElementType.hmiDomainElementType_Zone: return DomainElementType.Zone;
                case hmiDomainElementType.hmiDomainElementType_Scada: return DomainElementType.Scada;
                case hmiDomainElementType.hmiDomainElementType_Constituent: return DomainElementType.Constituent;
                case hmiDomainElementType.hmiDomainElementType_Label: return DomainElementType.Label;
                default: throw new IndexOutOfRangeException();
            }
        }

        /// <summary>
        /// Only the eight scalar storage types are mapped, and any other attribute type throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static FieldDataType GetFieldDataTypeFor(hmiAttributeType type)
        {
            switch (type)
            {
                case hmiAttributeType.hmiBool: return FieldDataType.Bool;
                case hmiAttributeType.hmiByte: return FieldDataType.Byte;
                case hmiAttributeType.hmiInt16: return FieldDataType.Int16;
                case hmiAttributeType.hmiInt32: return FieldDataType.Int32;
                case hmiAttributeType.hmiSingle: return FieldDataType.Single;
                case hmiAttributeType.hmiDouble: return FieldDataType.Double;
                // hmiTime values are carried as DateTime fields, and hmiText below becomes String.
                case hmiAttributeType.hmiTime: return FieldDataType.DateTime;
                case hmiAttributeType.hmiText: return FieldDataType.String;

                default: throw new IndexOutOfRangeException();
            }
        }
        #endregion
    }
}
