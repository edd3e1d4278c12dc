/*
 * Maps pond outlet structures onto the same element type through one physical alternator carrying
 * the upstream pond ID, the outlet data type and the composite outlet structure ID. The composite
 * ID map writes IDs through unchanged while recording which new outlet element first received each
 * composite ID. CompositeIDToPondOutletIDMap exposes that record once the alternator has written
 * values.
 */
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
	public class PondOutletStructureMap : DomainElementMap
	{
		CompositeOutletStructureIDFieldMap _CompositeOutletStructureIDFieldMap;

		DynamicAlternator _PhysAlter;

		public PondOutletStructureMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
			: base((int)DomainElementType.PondOutletStructureElementManager, (int)DomainElementType.PondOutletStructureElementManager, dataSetType, progressIndicator)
		{
		}

		protected override void InitializeFieldRenamers() { }

		protected override void InitializeAlternators()
		{
			_PhysAlter = new DynamicAlternator(DataSet,
				(int)AlternativeType.PhysicalAlternative,
				(int)AlternativeType.PhysicalAlternative,
				ProgressIndicator,
				"Pond Outlet Physical");

			Alternators.Add(_PhysAlter);
			_PhysAlter.AddFieldMap( "Physical_UpstreamPondID");
			
			_PhysAlter.AddFieldMap("PondOutletDataType");
			_CompositeOutletStructureIDFieldMap = new CompositeOutletStructureIDFieldMap();
			_PhysAlter.AddFieldMap(_CompositeOutletStructureIDFieldMap);
		}

		public Dictionary<int, int> CompositeIDToPondOutletIDMap
		{
			// Throws NullReferenceException if read before InitializeAlternators has created the
			// field map.
			get { return _CompositeOutletStructureIDFieldMap.CompositeIDToPondOutletID; }
		}

		protected override void InitializeFieldMaps() { }

		protected DynamicAlternator PhysAlter
		{
			get { return _PhysAlter; }
		}
	}

	public class CompositeOutletStructureIDFieldMap : DynamicAlternatorFieldMap
	{
		Dictionary<int, int> _CompositeIDToPondOutletID = new Dictionary<int, int>();

		public CompositeOutletStructureIDFieldMap()
			: base("PondCompositeOutletType_CompositeOutletStrucuteID","PondCompositeOutletType_CompositeOutletStrucuteID")
		{
		}

		protected override void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
		{
			// A null source writes nothing and records nothing.
			if (sourceVal != null)
			{
				// The first writer wins. For example, composite 7 written to outlets 40 then 41
				// keeps 7 mapped to 40, though both outlets get the value written.
				if (!_CompositeIDToPondOutletID.ContainsKey((int)sourceVal))
				{
					_CompositeIDToPondOutletID.Add((int)sourceVal, toElementID);
				}

				((IEditField)toField).SetValue(toElementID, sourceVal);
			}
		}

		public Dictionary<int, int> CompositeIDToPondOutletID
		{
			get { return _CompositeIDToPondOutletID; }
		}
	}
}
