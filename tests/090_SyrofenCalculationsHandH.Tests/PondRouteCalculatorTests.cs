using System;
using System.Collections.Generic;
using Syrofen.Calculations.HandH.Calculations.Hydraulics.Routing;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.HandH.Tests
{
    /// <summary>
    /// The pond route calculator on a pond model: it finds the outlet structure a pond drains
    /// through, and refuses to route a pond that no outlet structure leaves.
    /// </summary>
    public class PondRouteCalculatorTests : IDisposable
    {
        private readonly PondModel m_model = new PondModel();

        public void Dispose()
        {
            m_model.Dispose();
        }

        private PondRouteCalculator NewCalculator()
        {
            INumericalEngineInput input = new GenericNumericalEngineInput(m_model.DataSet, false);
            input.SetActiveScenario(m_model.ScenarioID, null);
            return new PondRouteCalculator(m_model.DataSet, input);
        }

        /// <summary>The outlet structure whose upstream pond is the pond is the pond's; a pond no structure names has none (-1).</summary>
        [Fact]
        public void FindsTheOutletStructureThatAPondDrainsThrough()
        {
            int pond = m_model.AddElement(DomainElementType.PondElementManager, "Pond");
            int other = m_model.AddElement(DomainElementType.PondElementManager, "Other pond");
            int structure = m_model.AddElement(DomainElementType.PondOutletStructureElementManager, "Outlet structure");
            m_model.Set(DomainElementType.PondOutletStructureElementManager, "Physical", "Physical_UpstreamPondID", structure, pond);

            PondRouteCalculator calculator = NewCalculator();

            Assert.Equal(structure, calculator.GetPondOutletStructureID(pond));
            Assert.Equal(-1, calculator.GetPondOutletStructureID(other));
        }

        /// <summary>
        /// A pond that no active outlet structure leaves is refused before any engine is asked, with
        /// the PondOutletsNotFullyConnected error for the pond.
        /// </summary>
        [Fact]
        public void APondWithoutAnOutletStructureIsNotFullyConnected()
        {
            int pond = m_model.AddElement(DomainElementType.PondElementManager, "Pond");

            IList<IUserNotification> messages = NewCalculator().Validate(pond);

            IUserNotification message = Assert.Single(messages);
            Assert.Equal(MessageKeys.PondOutletsNotFullyConnected.ToString(), message.MessageKey);
            Assert.Equal(NotificationLevel.Error, message.Level);
            Assert.Equal(pond, message.ElementId);
        }
    }
}
