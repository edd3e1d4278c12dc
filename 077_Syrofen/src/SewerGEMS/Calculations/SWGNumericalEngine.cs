/*
 * Supplies this CSD engine with an SWGFLDNumericalEngine as its FLD engine. The FLD engine is
 * created lazily, cached in a field, and wired to the same data set, engine type name, path and
 * event handlers.
 */
using System;

using Syrofen.CivilStorm.Calculations;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.SewerGEMS.Calculations.Dynamic.Domain;

namespace Syrofen.SewerGEMS.Calculations
{
	public class SWGNumericalEngine : CSDNumericalEngine
	{
		private INumericalEngine m_engineSWGFLD;

		public SWGNumericalEngine(IDomainDataSet domainDataSet, string numericalEngineTypeName)
			: base(domainDataSet, numericalEngineTypeName)
		{ }

		protected override INumericalEngine FldNumericalEngine
		{
			get
			{
				// Creation and event subscription run once, on first access, so repeated reads
				// never attach the handlers twice.
				if (m_engineSWGFLD == null)
				{
					m_engineSWGFLD = new SWGFLDNumericalEngine(DomainDataSet, NumericalEngineTypeName);
					// The path is copied only at creation, so later changes here are not passed to
					// the cached engine.
					m_engineSWGFLD.NumericalEnginePath = NumericalEnginePath;
					RegisterNumericalEngineEvents(m_engineSWGFLD);
					((SWGFLDNumericalEngine)m_engineSWGFLD).ValidationFailed += new EventHandler(CSDNumericalEngine_ValidationFailed);
					((SWGFLDNumericalEngine)m_engineSWGFLD).CalculationCancelled += new EventHandler(CSDNumericalEngine_CalculationCancelled);
				}
				((SWGFLDNumericalEngine)m_engineSWGFLD).OwnerWindow = OwnerWindow;

				// OwnerWindow was reassigned just above on every access, unlike the path.
				return m_engineSWGFLD;
			}
		}
	}
}
