/*
 * Rebuilds a rehabilitation roughness function from its stored byte stream. Each value pair
 * becomes a row of its first value plus one roughness value placed by m_frictionMethod, and the
 * list then goes to the collection base.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Importer.Gems
{
	public class DesignerRehabRoughFuncCollectionDataTransformation : DesignerRehabFuncCollectionDataTransformation
	{
      private int m_frictionMethod;

		protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
		{
			// RoughFunction Table:
			// cols:    n	dia	hazenWilliam	chezy	manning	darcy
			// rows:    n1 c1h c1hw c1chezy etc

			
			IList list = DeserializeStream(context.ElementID, (byte[])sourceValue);

			for( int i = 0; i < list.Count; i++ )
			{
				object[] input = (object[])list[i];
				// N 0 0 0
				object[] tuple = new object[] { input[0], 0.0, 0.0, 0.0};

				// Hazen-Williams, Chezy and Manning fill column 1, 2 or 3 and leave the other two
				// at 0.0. Manning with the pair (0.5, 0.013) gives [0.5, 0.0, 0.0, 0.013].
				switch( m_frictionMethod )
				{
					case (int)Syrofen.Domain.ModelingObjects.PipeFrictionMethod.HazenWilliam: 
						tuple[1] = input[1];
						break;
					case (int)Syrofen.Domain.ModelingObjects.PipeFrictionMethod.Chezy: 
						tuple[2] = input[1];
						break;
					case (int)Syrofen.Domain.ModelingObjects.PipeFrictionMethod.Manning: 
						tuple[3] = input[1];
						break;
					default:
						m_importer.AddWarningUserNotification( context.ElementID, "hwdg.error.InvalidFrictionMethod", "hwdg.info.SourceKey");
						// Any other method logs a warning and returns an empty collection,
						// dropping every row.
						return m_field.GetEmptyCollectionFieldListManager();
				}
				
				list[i] = tuple;
			}

			return base.TransformValueImpl( context, list );
		}
	}
}
