/*
 * Registers, for conduit elements, physical-alternative setters that write 0 to ConduitType and 11
 * to ConduitShape. The override does not call the base InitializeAlternativeFields, so anything
 * that method would register is not added here.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
	public class ConduitVirtualEnforcer : LinkVirtualEnforcer
	{
		public ConduitVirtualEnforcer(IDomainDataSet dataSet)
			: base(dataSet, DomainElementType.ConduitElementManager)
		{ }
		protected override void InitializeAlternativeFields()
		{
			AddSetter("ConduitType", AlternativeType.PhysicalAlternative, 0);
			AddSetter("ConduitShape", AlternativeType.PhysicalAlternative, 11);
		}
	}
}
