/*
 * Abstract base for pressure system node maps. It forwards the source and target element types,
 * appends the caller's alternators and registers no field renamers or field maps, leaving
 * InitializeAlternators to the base class or subclasses.
 */
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
	public abstract class PressureSystemNodeMap : DomainElementMap
	{
		public PressureSystemNodeMap(int sourceElementType, int elementType, IDomainDataSetType dataSetType, List<DynamicAlternator> alternators, IProgressIndicator progressIndicator)
			: base(sourceElementType, elementType, dataSetType, progressIndicator)
		{
			Alternators.AddRange(alternators);
		}

		protected override void InitializeFieldRenamers() { }

		protected override void InitializeFieldMaps() { }
	}
}
