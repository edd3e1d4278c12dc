/*
 * Checks the sewer engine's pressure pipe invert validator on a model built for each test: a
 * manhole, a wet well and a pressure pipe from the wet well to the manhole. The validator type is
 * internal, so it is found by name in the engine's assembly and called through reflection, and the
 * caller's list collects its notifications. One test runs it in validation mode and expects a
 * single warning. The other deactivates the manhole, runs it with the flag off and expects a fatal
 * error.
 */
using System;
using System.Collections;
using System.Reflection;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.Zendadex.Domain;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Zendadex.Domain.Tests
{
    /// <summary>
    /// The sewer engine's pressure pipe invert check (ZendadexPressurePipeInvertValidator, which the
    /// engine runs on each scenario it validates or computes) on a made sewer model: a wet well whose
    /// pump feeds a pressure main that discharges into a gravity manhole.
    /// </summary>
    public class PressurePipeInvertTests : IDisposable
    {
        private readonly SewerModel model = new SewerModel();
        /// <summary>
        /// Ids the model returns, used to set fields and to match notifications.
        /// </summary>
        private readonly int manhole, wetWell, pipe;

        public PressurePipeInvertTests()
        {
            manhole = model.AddNode(DomainElementType.ManholeElementManager);
            model.Edit(DomainElementType.ManholeElementManager, "Physical_InvertElevation", "Physical").SetValue(manhole, 100.0);
            wetWell = model.AddNode(DomainElementType.WetWellElementManager);
            model.Edit(DomainElementType.WetWellElementManager, "Physical_TankBaseElevation", "Physical").SetValue(wetWell, 90.0);

            // The pressure main leaves the wet well a foot below its base and reaches the manhole
            // above its invert.
            pipe = model.AddLink(DomainElementType.PressurePipeElementManager, wetWell, manhole);
            // 89 is one below the wet well base of 90, so the pipe's start invert breaks the rule.
            model.Edit(DomainElementType.PressurePipeElementManager, "Physical_UpstreamInvert", "Physical").SetValue(pipe, 89.0);
            // 101 is one above the manhole invert of 100, so the stop end gives no warning.
            model.Edit(DomainElementType.PressurePipeElementManager, "Physical_DownstreamInvert", "Physical").SetValue(pipe, 101.0);
        }

        public void Dispose()
        {
            // xUnit builds a new instance, and so a new model, for each test and disposes it
            // afterwards.
            model.Dispose();
        }

        /// <summary>The engine's validator, which is internal to the engine's assembly.</summary>
        private void Validate(IList notifications, bool isValidating)
        {
            // Passing true makes GetType throw if the type is missing, instead of returning null.
            Type validator = typeof(ZendadexNetworkValidator).Assembly.GetType("Syrofen.Calculations.Zendadex.Domain.ZendadexPressurePipeInvertValidator", true);
            object instance = Activator.CreateInstance(validator, model.DataSet);
            try
            {
                validator.GetMethod("ValidatePressurePipeInverts").Invoke(instance, new object[] { notifications, isValidating });
            }
            catch (TargetInvocationException e)
            {
                // Reflection wraps the validator's exceptions, and rethrowing the inner one lets
                // Assert.Throws see the EngineFatalErrorException itself.
                throw e.InnerException;
            }
        }

        [Fact]
        public void APressurePipeBelowItsWetWellsBaseIsWarnedOf()
        {
            ArrayList notifications = new ArrayList();
            // In validation mode the warning is only collected, so this call returns normally.
            Validate(notifications, true);

            IUserNotification warning = Assert.IsAssignableFrom<IUserNotification>(Assert.Single(notifications));
            Assert.Equal(NotificationLevel.Warning, warning.Level);
            Assert.Equal(MessageKeys.StandAlonePipeInvertIsBelowNodeInvert.ToString(), warning.MessageKey);
            // The warning names the pipe, not the wet well.
            Assert.Equal(pipe, warning.ElementId);
            // The key, resolved with its parameters, gives the full text that names the start end
            // and the wet well base.
            Assert.Equal("The Start invert of the pressure pipe is below the Wet Well Base Elevation: the Start invert should not be lower than the Wet Well Base Elevation.",
                TextManager.Current[warning.MessageKey, warning.Parameters]);
        }

        [Fact]
        public void AnInactiveEndNodeStopsTheRun()
        {
            // Deactivating the manhole makes the pipe's stop node inactive.
            model.Edit(DomainElementType.ManholeElementManager, "HMIActiveTopologyIsActive", "HMIActiveTopology").SetValue(manhole, false);
            ArrayList notifications = new ArrayList();

            // With the flag false, the inactive end node makes the validator throw a fatal error
            // that carries its notifications.
            EngineFatalErrorException fatal = Assert.Throws<EngineFatalErrorException>(() => Validate(notifications, false));

            Assert.Equal(2, fatal.UserNotifications.Length);
            // The list is filled before the throw, and its second entry is the inactive-node
            // error.
            Assert.Equal(MessageKeys.CSDLinkStartStopNodeShouldBeActive.ToString(), ((IUserNotification)notifications[1]).MessageKey);
            Assert.Equal(NotificationLevel.Error, ((IUserNotification)notifications[1]).Level);
        }
    }
}
