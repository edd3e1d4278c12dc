/*
 * Each test makes a small sewer model, builds a network from its data set, splits it into gravity
 * and pressure sub-networks and runs the validator on them. The validator's result and the notices
 * it gathers are both checked: a valid layout gives true with no notices, and a faulty one gives
 * false with a single notice. PumpStation builds the shared upstream part, and each test adds what
 * lies downstream of its pump.
 */
using Syrofen.Domain;
using Syrofen.Network;
using Syrofen.NetworkBuilder;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Zendadex.Domain.Tests
{
    /// <summary>
    /// The sewer network validator (ZendadexNetworkValidator) on the gravity and pressure
    /// sub-networks the engine builds from a made sewer model (183's ZendadexNetworkBuilder, 182's
    /// HmiZendadexSubNetworks): manhole 1 drains by a conduit into a wet well, whose pump feeds a
    /// pressure main.
    /// </summary>
    public class NetworkValidatorTests
    {
        private static bool Validate(SewerModel model, ZendadexNetworkValidator validator)
        {
            // The network is built from the model's data set as it stands after all nodes and
            // links are added, and CreateSubNetworks runs before validation.
            HmiNetwork network = new ZendadexNetworkBuilder(model.DataSet).CreateNetwork();
            HmiZendadexSubNetworks subNetworks = new HmiZendadexSubNetworks(network);
            subNetworks.CreateSubNetworks();
            return validator.ValidateNetwork(subNetworks);
        }

        private static int PumpStation(SewerModel model)
        {
            // Manhole to wet well by conduit, then wet well to pump by pressure pipe. The pump is
            // returned so a pressure main can start there.
            int manhole = model.AddNode(DomainElementType.ManholeElementManager);
            int wetWell = model.AddNode(DomainElementType.WetWellElementManager);
            int pump = model.AddNode(DomainElementType.PumpElementManager);
            model.AddLink(DomainElementType.ConduitElementManager, manhole, wetWell);
            model.AddLink(DomainElementType.PressurePipeElementManager, wetWell, pump);
            return pump;
        }

        [Fact]
        public void APressureMainDischargingIntoAGravityManholeIsValid()
        {
            using (SewerModel model = new SewerModel())
            {
                int pump = PumpStation(model);
                int receiving = model.AddNode(DomainElementType.ManholeElementManager);
                int outfall = model.AddNode(DomainElementType.OutfallElementManager);
                model.AddLink(DomainElementType.PressurePipeElementManager, pump, receiving);
                model.AddLink(DomainElementType.ConduitElementManager, receiving, outfall);
                ZendadexNetworkValidator validator = new ZendadexNetworkValidator(model.DataSet);

                Assert.True(Validate(model, validator));
                // The layout must pass with no notice at all, not even a warning.
                Assert.Empty(validator.UserNotificationList);
            }
        }

        [Fact]
        public void AConduitDrainingIntoAPressureJunctionIsNamed()
        {
            using (SewerModel model = new SewerModel())
            {
                int manhole = model.AddNode(DomainElementType.ManholeElementManager);
                int junction = model.AddNode(DomainElementType.PressureJunctionElementManager);
                // The conduit's ID is kept because the notice is expected to name the conduit, not
                // either node.
                int conduit = model.AddLink(DomainElementType.ConduitElementManager, manhole, junction);
                ZendadexNetworkValidator validator = new ZendadexNetworkValidator(model.DataSet);

                Assert.False(Validate(model, validator));
                IUserNotification error = Assert.IsAssignableFrom<IUserNotification>(Assert.Single(validator.UserNotificationList));
                Assert.Equal(MessageKeys.Calculation_ZendadexConduitIsConnectedToPressureJunction.ToString(), error.MessageKey);
                Assert.Equal(conduit, error.ElementId);
            }
        }

        [Fact]
        public void ASewerWhosePressureMainEndsAtAPressureJunctionHasNoOutfall()
        {
            using (SewerModel model = new SewerModel())
            {
                int pump = PumpStation(model);
                int junction = model.AddNode(DomainElementType.PressureJunctionElementManager);
                model.AddLink(DomainElementType.PressurePipeElementManager, pump, junction);
                // The chain ends at the pressure junction, and no outfall exists anywhere in the
                // model.
                ZendadexNetworkValidator validator = new ZendadexNetworkValidator(model.DataSet);

                Assert.False(Validate(model, validator));
                IUserNotification error = Assert.IsAssignableFrom<IUserNotification>(Assert.Single(validator.UserNotificationList));
                Assert.Equal(MessageKeys.Calculation_ZendadexNetworkDoesNotContainAOutfall.ToString(), error.MessageKey);
                // Besides the missing outfall, a single notice at error level is all the validator
                // gathers for this model.
                Assert.Equal(NotificationLevel.Error, error.Level);
            }
        }
    }
}
