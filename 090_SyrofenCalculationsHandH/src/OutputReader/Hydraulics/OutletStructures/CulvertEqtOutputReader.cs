/*
 * Supplies the conduit variant of the rating-curve reader. Ids may carry a sign: ValidateElementId
 * checks the absolute value, and the base class picks the overtopping weir progress title for a
 * negative id. HasResults validates the id and, only when the result connection reports results,
 * opens it if inactive and asks the engine's results file reader whether its OspwWeirs header
 * section contains the id as passed, sign included.
 */
using System;
using Syrofen.Calculations.HandH.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HandH.OutputReader.Hydraulics.OutletStructures
{
	public class CulvertEqtOutputReader : EqtOutputReaderBase
	{
		public CulvertEqtOutputReader(IDomainDataSet domainDataSet) : base(domainDataSet)
		{
		}

		public override bool HasResults(int id, int scenarioId)
		{
			this.ValidateElementId(id);
			bool result = false;
			// Unlike the composite reader, the results test here runs before the connection is
			// opened.
			if (this.HHResultDataConnection.HasResults(id))
			{
				if (!this.HHResultDataConnection.IsActive(id))
				{
					this.HHResultDataConnection.Open(id);
				}
				IStormSewerHHNumericalEngine iStormSewerHHNumericalEngine = this.DomainDataSet.NumericalEngine("PondPackNumericalEngine") as IStormSewerHHNumericalEngine;
				Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection hhresultDataConnection = iStormSewerHHNumericalEngine.ResultDataConnection as Syrofen.Calculations.HydrologyAndHydraulics.Domain.HHResultDataConnection;
				Syrofen.Calculations.HHSolver.Domain.IHHResultsFileReader ihhresultsFileReader = hhresultDataConnection.OutputReader(id);
				if (ihhresultsFileReader != null)
				{
					result = ihhresultsFileReader.HeaderSection.ContainsElement(Syrofen.Calculations.HHSolver.Domain.OutputSectionType.OspwWeirs, id);
				}
			}
			return result;
		}

		protected override void ValidateElementId(int aintId)
		{
			// Math.Abs lets -5 and 5 both pass as conduit 5; the signed value is still what
			// HasResults hands to the results reader.
			if (Math.Abs(aintId) == 0)
			{
				throw new InvalidOperationException("Invalid ID provided.  Must provide a valid and existing conduit id.");
			}
			if (this.DomainDataSet.ModelingElementType(Math.Abs(aintId)) != ModelingElementType.DomainElement)
			{
				throw new InvalidOperationException("The wrong Id was provided.  Please pass in the conduit id.");
			}
			// Only elements of the conduit manager type pass; any other domain element throws.
			if (this.DomainDataSet.DomainElementTypeID(Math.Abs(aintId)) != (int)DomainElementType.ConduitElementManager)
			{
				throw new InvalidOperationException("The wrong id was provided.  Please pass in the conduit id.");
			}
		}
	}
}
