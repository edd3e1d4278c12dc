using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.Zendadex.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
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
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "model098-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly GenericDataSource source = new GenericDataSource();
        private readonly IDomainDataSet dataSet;
        private readonly int manhole, wetWell, pipe;

        public PressurePipeInvertTests()
        {
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            IDomainDataSetType type = source.AddDomainDataSetType("Sewer");
            DomainDataSetTypeSchema.AddTypes(type, GetType().Assembly, "SewerSchema.txt", null);
            source.EndSchemaEdit();
            source.ActiveDataSetTypeID = type.Id;

            dataSet = source.DomainDataSetManager.AddDomainDataSet(type.Id, "Model");
            int scenarioID = dataSet.ScenarioManager.Add();
            dataSet.ScenarioManager.ActiveScenarioID = scenarioID;
            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(scenarioID);
            foreach (string alternativeType in new[] { "HmiDataSetGeometry", "HMIDataSetTopology", "HMIActiveTopology", "Physical" })
                scenario.AlternativeID(alternativeType, dataSet.AlternativeManager(alternativeType).Add());

            manhole = AddNode(DomainElementType.ManholeElementManager);
            Edit(DomainElementType.ManholeElementManager, "Physical_InvertElevation", "Physical").SetValue(manhole, 100.0);
            wetWell = AddNode(DomainElementType.WetWellElementManager);
            Edit(DomainElementType.WetWellElementManager, "Physical_TankBaseElevation", "Physical").SetValue(wetWell, 90.0);

            // The pressure main leaves the wet well a foot below its base and reaches the manhole
            // above its invert.
            pipe = dataSet.DomainElementManager((int)DomainElementType.PressurePipeElementManager).Add();
            Edit(DomainElementType.PressurePipeElementManager, "HMIActiveTopologyIsActive", "HMIActiveTopology").SetValue(pipe, true);
            Edit(DomainElementType.PressurePipeElementManager, "HMITopologyStartNodeID", "HMIDataSetTopology").SetValue(pipe, wetWell);
            Edit(DomainElementType.PressurePipeElementManager, "HMITopologyStopNodeID", "HMIDataSetTopology").SetValue(pipe, manhole);
            Edit(DomainElementType.PressurePipeElementManager, "Physical_UpstreamInvert", "Physical").SetValue(pipe, 89.0);
            Edit(DomainElementType.PressurePipeElementManager, "Physical_DownstreamInvert", "Physical").SetValue(pipe, 101.0);
        }

        public void Dispose()
        {
            source.Close();
            File.Delete(fileName);
        }

        private int AddNode(DomainElementType type)
        {
            int id = dataSet.DomainElementManager((int)type).Add();
            Edit(type, "HMIActiveTopologyIsActive", "HMIActiveTopology").SetValue(id, true);
            return id;
        }

        private IEditField Edit(DomainElementType type, string fieldName, string alternativeTypeName)
        {
            return (IEditField)dataSet.DomainElementManager((int)type).DomainElementField(fieldName, alternativeTypeName);
        }

        /// <summary>The engine's validator, which is internal to the engine's assembly.</summary>
        private void Validate(IList notifications, bool isValidating)
        {
            Type validator = typeof(ZendadexNetworkValidator).Assembly.GetType("Syrofen.Calculations.Zendadex.Domain.ZendadexPressurePipeInvertValidator", true);
            object instance = Activator.CreateInstance(validator, dataSet);
            try
            {
                validator.GetMethod("ValidatePressurePipeInverts").Invoke(instance, new object[] { notifications, isValidating });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        [Fact]
        public void APressurePipeBelowItsWetWellsBaseIsWarnedOf()
        {
            ArrayList notifications = new ArrayList();
            Validate(notifications, true);

            IUserNotification warning = Assert.IsAssignableFrom<IUserNotification>(Assert.Single(notifications));
            Assert.Equal(NotificationLevel.Warning, warning.Level);
            Assert.Equal(MessageKeys.StandAlonePipeInvertIsBelowNodeInvert.ToString(), warning.MessageKey);
            Assert.Equal(pipe, warning.ElementId);
            Assert.Equal("The Start invert of the pressure pipe is below the Wet Well Base Elevation: the Start invert should not be lower than the Wet Well Base Elevation.",
                TextManager.Current[warning.MessageKey, warning.Parameters]);
        }

        [Fact]
        public void AnInactiveEndNodeStopsTheRun()
        {
            Edit(DomainElementType.ManholeElementManager, "HMIActiveTopologyIsActive", "HMIActiveTopology").SetValue(manhole, false);
            ArrayList notifications = new ArrayList();

            EngineFatalErrorException fatal = Assert.Throws<EngineFatalErrorException>(() => Validate(notifications, false));

            Assert.Equal(2, fatal.UserNotifications.Length);
            Assert.Equal(MessageKeys.CSDLinkStartStopNodeShouldBeActive.ToString(), ((IUserNotification)notifications[1]).MessageKey);
            Assert.Equal(NotificationLevel.Error, ((IUserNotification)notifications[1]).Level);
        }
    }
}
