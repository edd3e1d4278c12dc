using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
	public class ConduitVirtualEnforcer : LinkVirtualEnforcer
	{
		public ConduitVirtualEnforcer(IDomainDataSet dataSet)
			: base(dataSet, DomainElementType.Conduit)
		{ }
		/// <summary>
		/// This override replaces the base setters, so the default user-defined length is not
		/// applied to conduits.
		/// </summary>
		protected override void InitializeAlternativeFields()
		{
			AddSetter("ConduitType", AlternativeType.Physical, 0);
			AddSetter("ConduitShape", AlternativeType.Physical, 11);
		}
	}
}
