/*
 * Parses a number from the EPANET file and converts it into the field's storage unit. The
 * constructor fixes both units once. The target comes from the field. The source comes from a unit
 * named in the field attributes for the file's SI or US system, or else from the data source's
 * unit for that dimension. TransformValueImpl then parses the value and converts it.
 */
using System;
using System.Collections;
using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Idaho.Importer.Epanet
{
	/// <summary>
	/// Summary description for UnitizedDataTransform.
	/// </summary>
	public class EpanetUnitizedDataTransformation : DataTransformationBase, IUnitizedDataTransformation
	{
		/// <summary>
		/// Stays null for a field without units, and then TransformValueImpl returns values
		/// unconverted.
		/// </summary>
		protected Unit m_toUnit;
		protected Unit m_fromUnit;
		/// <summary>
		/// When true, string values are read as times in hours rather than as plain numbers.
		/// </summary>
		protected bool m_isTimeBased;

		public EpanetUnitizedDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer) : base(field, fieldAttributes, importer )
		{			
			IUnitizedField unitizedField = field as IUnitizedField;
			if( unitizedField != null )
			{
				Unit unit = Unit.FromIndex( unitizedField.StorageUnitIndex );
				m_toUnit = unit;
				m_isTimeBased = unit.Dimension == Dimension.Time;
				
				EpanetImporterDataSource dataSource = (EpanetImporterDataSource)m_importer.ImporterDataSource;
				if( fieldAttributes.Contains("sourcesiunit") || fieldAttributes.Contains("sourceusunit") )
				{
					string sourceUnitName;
					if( dataSource.UnitsAreSI() )
					{
						sourceUnitName = (string)fieldAttributes["sourcesiunit"];
					}
					else
					{
						sourceUnitName = (string)fieldAttributes["sourceusunit"];
					}
					// The attribute text must name a public static property of Unit, and that
					// property's value becomes the source unit.
					System.Reflection.PropertyInfo propertyInfo = typeof(Unit).GetProperty( sourceUnitName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public );
					m_fromUnit = (Unit)propertyInfo.GetValue( null, new object[0] );
				}
				else
				{
					m_fromUnit = dataSource.GetStorageUnit( m_toUnit.Dimension );
				}
			}
		}

		/// <summary>
		/// A number of the file (a time may be written as hours:minutes) in the field's storage
		/// unit; a field without units keeps the number as read.
		/// </summary>
		protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
		{
			if( sourceValue == null || sourceValue == DBNull.Value )
				return null;
			double value;
			string text = sourceValue as string;
			if( text == null )
				value = Convert.ToDouble( sourceValue, System.Globalization.CultureInfo.InvariantCulture );
			else if( m_isTimeBased )
				value = EpanetLibrary.GetTimeInHours( text );
			else
				value = Syrofen.Support.Library.StringLibrary.ParseDoubleAny( text, 0 );
			if( m_toUnit == null || m_fromUnit == null )
				return value;
			return m_toUnit.ConvertFrom( value, m_fromUnit );
		}

		/// <summary>
		/// Reports the file's unit, not the storage unit.
		/// </summary>
		public virtual Unit GetDisplayUnit()
		{
			return m_fromUnit;
		}
	}
}
