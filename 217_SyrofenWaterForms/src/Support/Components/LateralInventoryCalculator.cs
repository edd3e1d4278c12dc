/*
 * Specializes the pipe inventory calculator for lateral links by supplying the lateral element
 * manager, length field, and lateral material and diameter field names. Material and diameter
 * values are read from the Physical alternative that the active scenario uses. Diameters are read
 * in inches.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components
{
	#region Class: LateralInventoryCalculator
	public class LateralInventoryCalculator : PipeInventoryCalculator
	{
		#region Constructor

		public LateralInventoryCalculator(IDomainDataSet domainDataSet)
			: base(domainDataSet)
		{
		}

		#endregion

		#region Protected members

		protected override IDomainElementManager GetPipeManager()
		{
			return DomainDataSet.DomainElementManager((int)DomainElementType.LateralLinkElementManager);
		}

		protected override IField GetUnifiedLengthField(IDomainElementManager pipeManager)
		{
			// The pipeManager argument is not used; the field is chosen by the same 24 type index
			// used for the alternative record below.
			return Syrofen.Domain.StandardFieldNameLibrary.GetUnifiedLengthField(24, DomainDataSet);
		}

		protected override void InitializeMaterialAndDiameterDictionaries(IDomainElementManager pipeManager)
		{
			IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID);
			IAlternativeManager pipeAlternativeManager = DomainDataSet.AlternativeManager("Physical");
			// Finds the active alternative by asking the scenario which alternative of the
			// Physical type it uses.
			IAlternative activePipeAlternative = (IAlternative)pipeAlternativeManager.Element(scenario.AlternativeID(pipeAlternativeManager.AlternativeType().Id));
			IAlternativeRecord activePipeRecord = activePipeAlternative.AlternativeRecord(24);
			IAlternativeRecordDataReader activePipeReader = null;
			// Limits the reader to the two columns, named by the overridable getters so a subclass
			// that renames them stays consistent with the reads below.
			activePipeReader = activePipeRecord.GetDataReader(new String[] { GetMaterialFieldName(), GetDiameterFieldName() });
			MaterialDictionary = activePipeReader.GetValues(GetMaterialFieldName());
			// Diameter values are requested in inches, independent of the field's working unit.
			DiameterDictionary = activePipeReader.GetValues(GetDiameterFieldName(), Syrofen.Support.Units.UnitConversionManager.UnitIndex.Inches);
		}

		protected override string GetDiameterFieldName()
		{
			return "Physical_LateralDiameter";
		}

		protected override string GetMaterialFieldName()
		{
			return "Physical_LateralMaterial";
		}

		#endregion
	}
	#endregion
}
