/*
 * Supplies the composite outlet structure variant of the rating-curve reader, adding its own id
 * check, results test and id mapping on close. HasResults validates the id, opens the result
 * connection for it if not yet active, and returns true only when the engine's results file reader
 * lists the id in its OspwWeirs header section. Close accepts either the outlet structure id or a
 * pond outlet structure element id and maps the latter to its composite structure before closing.
 */
using System;
using Syrofen.Calculations.HandH.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HandH.OutputReader.Hydraulics.OutletStructures
{
	public class CompositeStructureEqtOutputReader : EqtOutputReaderBase
	{
		public CompositeStructureEqtOutputReader(IDomainDataSet domainDataSet) : base(domainDataSet)
		{
		}

		public override bool HasResults(int id, int scenarioId)
		{
			this.ValidateElementId(id);
			bool result = false;
			// Here the connection is opened before the HasResults check, so it is active when
			// results are queried.
			if (!this.HHResultDataConnection.IsActive(id))
			{
				this.HHResultDataConnection.Open(id);
			}
			if (this.HHResultDataConnection.HasResults(id))
			{
				IStormSewerHHNumericalEngine iStormSewerHHNumericalEngine = this.DomainDataSet.NumericalEngine("PondPackNumericalEngine") as IStormSewerHHNumericalEngine;
				Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection hhresultDataConnection = iStormSewerHHNumericalEngine.ResultDataConnection as Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection;
				Syrofen.Calculations.HHSolver.Domain.IHHResultsFileReader ihhresultsFileReader = hhresultDataConnection.OutputReader(id);
				// With no file reader for the id, the result stays false.
				if (ihhresultsFileReader != null)
				{
					result = ihhresultsFileReader.HeaderSection.ContainsElement(Syrofen.Calculations.HHSolver.Domain.OutputSectionType.OspwWeirs, id);
				}
			}
			return result;
		}

		public override void Close(int scenarioID)
		{
			int iD = scenarioID;
			// Only a positive id that is a pond outlet structure domain element is mapped; the
			// reference field on that element gives the composite outlet structure id that
			// base.Close receives. Any other id passes through unchanged, and the argument is
			// treated as an element id despite its name.
			if (iD > 0 && this.DomainDataSet.ModelingElementType(iD) == ModelingElementType.DomainElement && this.DomainDataSet.DomainElementTypeID(iD) == (int)DomainElementType.PondOutletStructureElementManager)
			{
				ReferenceField referenceField = new ReferenceField(this.DomainDataSet.FieldManager.DomainElementField("PondCompositeOutletType_CompositeOutletStrucuteID", "Physical", "PondOutletStructure") as IEditField);
				iD = (int)referenceField.GetValue(scenarioID);
			}
			base.Close(iD);
		}

		protected override void ValidateElementId(int aintId)
		{
			// Rejects zero, ids that are not support elements, and support elements whose type id
			// is not 2, each with an InvalidOperationException.
			if (aintId == 0)
			{
				throw new InvalidOperationException("Invalid ID provided.  Must provide a valid and existing composite outlet structure id.");
			}
			if (this.DomainDataSet.ModelingElementType(aintId) != ModelingElementType.SupportElement)
			{
				throw new InvalidOperationException("The wrong Id was provided.  Please pass in the outlet structure id.");
			}
			if (this.DomainDataSet.SupportElementTypeID(aintId) != 2)
			{
				throw new InvalidOperationException("The wrong id was provided.  Please pass in the outlet structure id.");
			}
		}
	}
}
