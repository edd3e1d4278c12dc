/*
 * Defines a field that is read-only everywhere. Every position reports read-only, ReadOnly always
 * returns true, and its setter ignores any assignment.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Domain; 

namespace Syrofen.StormSewer.EditorModel.StormEvents
{
	public class ReturnPeriodFieldDefinition : FieldDefinition
	{
		public ReturnPeriodFieldDefinition(IAttributeDefinition field)
			:base(field)
		{
		} 

		public override bool GetReadOnlyAt(int aposition)
		{
			return true; 
		}

        public override bool ReadOnly 
		{ 
			get 
			{
				return true; 
			} 
			set 
			{
				
			} 
		}
	}
}
