/*
 * Reads a bounding box that is stored as bytes in a system record and returns it as two
 * GeometryPoints. The points are decoded in the storage unit and converted to a settable working
 * unit. Double reads are not supported.
 */
using System;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
    internal sealed class GenericGeometryBoundingBoxField 
           : SystemRecordReadOnlyFieldBase, IUnitizedField
	{               
        public override object GetValue(int alternativeID)
        {
            byte[] bytes = (byte[])base.GetValue(alternativeID);
            // With no stored bytes, a two-point array is returned with MaxValue in the first point
            // and MinValue in the second, so the first corner is larger than the second. No unit
            // conversion applies to this case.
            if (bytes == null)
            {
                return new GeometryPoint[] { 
                    new GeometryPoint(Double.MaxValue,Double.MaxValue), 
                    new GeometryPoint(Double.MinValue,Double.MinValue)};
            }

            // The decoded coordinates are in the storage unit.
            GeometryPoint[] points = GeometryLibraryEx.ReadPoints(bytes);

			if (WorkingUnitIndex != StorageUnitIndex)
			{
				Unit storageUnit = Unit.FromIndex(StorageUnitIndex);
				Unit workingUnit = Unit.FromIndex(WorkingUnitIndex);

                // Each point's X and Y are converted in place; for example, the point (1, 2) in
                // metres becomes about (3.28, 6.56) in feet.
                for(int i = 0; i < points.Length; i++)
                {
                    points[i].X = workingUnit.ConvertFrom(points[i].X, storageUnit);
                    points[i].Y =
                        workingUnit.ConvertFrom(points[i].Y, storageUnit);
                }
			}

            return points;
		}
		
		/// <summary>
		/// Gets or sets the working unit index.
		/// </summary>
		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get { return workingUnitIndex; }
			set { workingUnitIndex = value; }
		}

		/// <summary>
		/// Returns the storage unit.
		/// </summary>
		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get { return FieldType.StorageUnit(); }
		}

        public double GetDoubleValue(int elementID)
        {
            // A bounding box has no single numeric value, so this always throws
            // NotSupportedException.
            throw new NotSupportedException();
        }

		#region Constructors

		public GenericGeometryBoundingBoxField(IDomainDataSet domainDataSet, IFieldType fieldType,
			IAlternativeType alternativeType, ISystemAlternativeRecordDataBroker systemAlternativeRecordDataBroker)
			: base(domainDataSet, fieldType, alternativeType, systemAlternativeRecordDataBroker)
		{
			// The working unit starts equal to the storage unit, so points are returned
			// unconverted until it is changed.
			workingUnitIndex = StorageUnitIndex;
		}

		#endregion

		#region Fields

        private UnitConversionManager.UnitIndex workingUnitIndex;
	    
        #endregion
    }
}
