/*
 * Maps ponds onto the pond element type with no field renamers, field maps or alternators of its
 * own. The empty overrides skip the base versions, so the only alternators carried are those
 * passed to the constructor.
 */
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
	public class PondMap : DomainElementMap
	{
		public PondMap(IDomainDataSetType dataSetType, List<DynamicAlternator> alternators, IProgressIndicator progressIndicator)
			: base((int)DomainElementType.PondElementManager, (int)DomainElementType.PondElementManager, dataSetType, progressIndicator)
		{
			Alternators.AddRange(alternators);
		}

		protected override void InitializeFieldRenamers() { }

		protected override void InitializeAlternators() { }

		protected override void InitializeFieldMaps() { }
	}
}
