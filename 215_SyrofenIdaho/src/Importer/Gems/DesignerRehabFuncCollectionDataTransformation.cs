using System;
using System.Collections;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Importer.Gems
{
	public class DesignerRehabFuncCollectionDataTransformation : Syrofen.Domain.DataExchange.Gems.GemsCollectionDataTransformation
	{
		public DesignerRehabFuncCollectionDataTransformation( IField field, IDictionary fieldAttributes, DataExchangeBase importer ) : base( field, fieldAttributes, importer ){}
		
		#region IDataTransform Implementation

		protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
		{
			return base.TransformValueImpl( context, DeserializeStream( context.ElementID, (byte[])sourceValue ) );
		}
		
		#endregion

		/// <summary>
		/// Returns a list of two-element object arrays, or an empty list when the stream length
		/// does not match its header.
		/// </summary>
		protected IList DeserializeStream(int elementID, byte[] stream)
		{
			IList list;
			// The stream holds a 4-byte count of points followed by that many pairs of 8-byte
			// doubles.
			int n = BitConverter.ToInt32( stream, 0 );
			int i = 4; //i is byte Position in stream, skip past items in header

			// number of points + num points(8bytes)*num dem(2)*num double (2)  -  1st 4 bytes for num dem
			if( stream.Length != (n*2*8 + 4))
			{
				m_importer.AddWarningUserNotification( elementID, new EndOfStreamException(), "hwdg.info.SourceKey");
				return new ArrayList();
			}

			list = new ArrayList( n );
			
			// Each pass reads one point as two consecutive doubles, advancing the position by 16
			// bytes.
			for( ; ( n > 0 ); n-- )
			{
				// read a pair of 8 byte val from array and put into a tuple
				double val1 = BitConverter.ToDouble( stream, i );
				i += 8;
				double val2 = BitConverter.ToDouble( stream, i );
				i += 8;				
				object[] tuple = new object[2] { val1, val2 };
				list.Add( tuple );
			}

			return list;
		}
	}
}
