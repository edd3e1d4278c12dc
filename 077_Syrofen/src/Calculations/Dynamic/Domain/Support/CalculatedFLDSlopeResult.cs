/*
 * Supplies the base slope calculation with a link's upstream and downstream inverts and its
 * length, all read from the dynamic engine's saved output for the current scenario and element.
 * Both inverts are fetched together when the upstream invert is requested, so the downstream value
 * is whatever that last request stored.
 */
using System;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
namespace Syrofen.Calculations.Dynamic.Domain.Support
{
	/// <summary>
	/// Uses saved engine results to calculate slope engine results.
	/// </summary>
	public class CalculatedFLDSlopeResult : CalculatedSlopeResult
	{
		private FLDResultDataConnection m_FLDResultDataConnection;
        /// <summary>
        /// Filled together with the downstream invert by GetStartAndStopSectionInverts, and zero
        /// until that first runs.
        /// </summary>
        private double m_UpstreamInvert;
        private double m_DownstreamInvert;
		public CalculatedFLDSlopeResult(IDomainDataSet project, DomainElementType linkType, FLDResultDataConnection results) : base(project, linkType)
		{
			m_FLDResultDataConnection = results;
		}

		protected override void InitializeFields()
		{
			base.InitializeFields();
		}

		protected override double GetUpstreamInvert()
		{
			// Refreshes both cached inverts, which GetDownstreamInvert depends on.
			GetStartAndStopSectionInverts();
			return m_UpstreamInvert;
		}

		protected override double GetDownstreamInvert()
		{
			// Not read afresh: this is the value cached by the latest GetUpstreamInvert call.
			return m_DownstreamInvert;
		}

		protected override double GetLinkLength(int linkID)
		{
			int firstSectionIndex;
			int lastSectionIndex;
			GetStartAndStopSectionIndices(out firstSectionIndex, out lastSectionIndex);
			double dFirstSection = m_FLDResultDataConnection.OutputReader(ScenarioID).Header.SectionPositionsOfAllSections[firstSectionIndex];
			double dLastSection = m_FLDResultDataConnection.OutputReader(ScenarioID).Header.SectionPositionsOfAllSections[lastSectionIndex];
			// The absolute difference makes section order irrelevant, e.g. positions 120 and 45
			// give 75 either way.
			return Math.Abs(dFirstSection-dLastSection);
		}

		private void GetStartAndStopSectionIndices(out int firstSection, out int lastSection)
		{
			Syrofen.Calculations.Dynamic.OutputReader.DWOutputReader outputReader = FLDResultDataConnection.OutputReader(ScenarioID);
			// Section indices are looked up by this object's ElementID.
			outputReader.LinkResults.GetLinkSectionIndices(ElementID, out firstSection, out lastSection);
		}

		private void GetStartAndStopSectionInverts()
		{
			Syrofen.Calculations.Dynamic.OutputReader.DWOutputReader outputReader = FLDResultDataConnection.OutputReader(ScenarioID);
            Syrofen.Calculations.Dynamic.OutputReader.FLDResultLibrary.GetStartAndStopSectionInverts(outputReader, ElementID, out m_UpstreamInvert, out m_DownstreamInvert);
		}

		private FLDResultDataConnection FLDResultDataConnection{get{return m_FLDResultDataConnection;}}
	}
}
