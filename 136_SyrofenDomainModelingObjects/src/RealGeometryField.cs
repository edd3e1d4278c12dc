/*
 * Stores and returns each element's geometry as an opaque byte array in the record of the current
 * alternative.
 */
using System.Runtime.CompilerServices;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.Domain.ModelingObjects
{
	public class RealGeometryField : DomainElementFieldBase, IRealGeometryField
	{
		public RealGeometryField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker dataBroker) 
			: base(domainDataSet, fieldType, domainElementType, dataBroker)
		{}

		#region IRealGeometryField Members

		public void SetGeometry(int id, byte[] bytes)
		{
			AlternativeRecordDataBroker.SetValue(id, AlternativeID(), Id, false, bytes);
		}
		
		public byte[] GetGeometry(int id)
		{
			byte[] bytes = (byte[])AlternativeRecordDataBroker.GetValue(id, AlternativeID(), Id);
            return bytes;
		}

        /// <summary>
        /// Fixed to US customary units; WorkingUnitSystem is a plain property that has no effect on
        /// the bytes stored here.
        /// </summary>
        public Syrofen.Support.Units.UnitSystem StorageUnitSystem
        {
            get
            {
                return UnitSystem.UsCustomary;
            }
        }

        public UnitSystem WorkingUnitSystem{get;set;}

		#endregion
	}
}
