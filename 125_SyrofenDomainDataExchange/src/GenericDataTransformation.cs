/*
 * Holds simple transformations. GenericDataTransformation returns the source value unchanged. The
 * referenced-ID and enumerated classes read their "defaultvalue" and "enummembers" attributes once
 * at construction. GenericObjectToInt32EnumDataTransformation converts the source to an int before
 * passing it on to its base's TransformValueImpl.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange{
	public class GenericDataTransformation : DataTransformationBase {
		public GenericDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange ) 
			: base( field, fieldAttributes, dataExchange ){}

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue) {
			return sourceValue;
		}
	}


	public partial class GenericReferencedIDDataTransformation: DataTransformationBase{
		protected object m_defaultValue;
		public GenericReferencedIDDataTransformation( IField field, IDictionary fieldAttributes,
					DataExchangeBase dataExchange )
			: base( field, fieldAttributes, dataExchange ){
			// The default stays null when the attribute is missing; otherwise its text must parse
			// as an int, for example "7" gives 7, or construction throws.
			object defaultValue=fieldAttributes["defaultvalue"];
			m_defaultValue=defaultValue;
			if (defaultValue!=null){
				m_defaultValue=int.Parse((string)defaultValue);	
			}
		}
	}

	public partial class GenericEnumeratedDataTransformation: DataTransformationBase{
		protected IDictionary m_enumMembersDic;
		public GenericEnumeratedDataTransformation( IField field, IDictionary fieldAttributes,
				 DataExchangeBase dataExchange )
			: base( field, fieldAttributes, dataExchange ){
			this.m_enumMembersDic=(IDictionary)fieldAttributes["enummembers"];
		}
	}

	public class GenericObjectToInt32EnumDataTransformation: GenericEnumeratedDataTransformation{
		public GenericObjectToInt32EnumDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange )
			: base( field, fieldAttributes, dataExchange ){}


		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue) {
			// Convert.ToInt32 accepts numbers, numeric strings and booleans; a null source becomes
			// 0.
			int sourceIntValue=Convert.ToInt32(sourceValue);
			return base.TransformValueImpl( context,sourceIntValue );
		}
	}
} //end namespace
