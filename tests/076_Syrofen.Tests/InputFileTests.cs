using System;
using System.Collections;
using System.IO;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.DWNetworkParserBuilder;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Dynamic.Tests
{
    /// <summary>
    /// The dynamic-wave solver's input side: a node rule its input creators and validation rest
    /// on, and the input file of a small storm model on SQLite (the storm product's dynamic
    /// schema) written through FileCreator in DynamicEngineBase.Run's order, which waits on the
    /// schema (see its Skip reason).
    /// </summary>
    public class InputFileTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "076_Syrofen.Tests-" + Guid.NewGuid().ToString("N"));
        private DynamicDataSource source;

        public void Dispose()
        {
            if (source != null && source.IsOpen())
                source.Close();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        private static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }

        private IDomainDataSet NewModel()
        {
            Directory.CreateDirectory(folder);
            source = new GarvivikDataSource();
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model076.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(source.ExpectedDomainDataSetTypeName);
            source.EndSchemaEdit();
            return source.DynamicDomainDataSet;
        }

        private static int Manhole(IDomainDataSet dataSet, double invert, double ground, double rim, bool rimToGround)
        {
            int id = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", id, invert);
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_GroundElevation", id, ground);
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_RimElevation", id, rim);
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_SetRimToGroundElevation", id, rimToGround);
            return id;
        }

        private static int Conduit(IDomainDataSet dataSet, int start, int stop)
        {
            int conduit = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            Set(dataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStartNodeID", conduit, start);
            Set(dataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStopNodeID", conduit, stop);
            return conduit;
        }

        [Fact]
        public void HeadlossCoefficientRuleWarnsOnNegativeAndStopsTheRunOnTooLarge()
        {
            IList notifications = new ArrayList();
            ManholeCatchbasinPhysicalValidation.ValidateHeadLossCoefficient(1, 7, -0.5, notifications, true);
            ManholeCatchbasinPhysicalValidation.ValidateHeadLossCoefficient(1, 7, 0.5, notifications, true);
            Assert.Single(notifications);
            Assert.Equal(NotificationLevel.Warning, ((IUserNotification)notifications[0]).Level);

            Assert.ThrowsAny<Exception>(() => ManholeCatchbasinPhysicalValidation.ValidateHeadLossCoefficient(1, 7, 1000.0, notifications, true));
            Assert.Equal(NotificationLevel.Error, ((IUserNotification)notifications[1]).Level);
        }

        [Fact(Skip = "The network builder reads the headwall's HeadwallBoundaryType result (record type HeadwallNodeDerivedResults of the gravity-derived engine), which the dynamic schemas (137) do not declare; DomainNetworkElementInput's parent element types (GravitySurfaceStructure, GravityStructure) have no element type there either.")]
        public void InputFileOfASmallStormSewerHoldsItsNodes()
        {
            IDomainDataSet dataSet = NewModel();
            int up = Manhole(dataSet, 102.0, 110.0, 108.0, false);
            int down = Manhole(dataSet, 101.0, 109.0, 107.0, false);
            Conduit(dataSet, up, down);

            string inputFileName = Path.Combine(folder, "run.dwi");
            string engineName = DynamicDomainHelper.GetCalcOptionEngineName(dataSet);
            int scenarioId = dataSet.ScenarioManager.ActiveScenarioID;
            int calcOptionsId = ((IScenario)dataSet.ScenarioManager.Element(scenarioId)).CalculationOptionsID(engineName);
            ICalculationOptions calcOptions = (ICalculationOptions)dataSet.ScenarioManager.CalculationOptionsManager(engineName).Element(calcOptionsId);

            using (DomainNetworkElementInput domainInput = new DomainNetworkElementInput(dataSet))
            {
                SupportElementElementInput supportInput = new SupportElementElementInput(dataSet);
                new InputObjectUnitSetter(domainInput, supportInput).SetDomainNetworkAndSupportInputUnits();
                using (FileCreator creator = new FileCreator(inputFileName, false, null, new ArrayList(), new Hashtable(), null, null))
                {
                    IHFLDNetworkParser parser;
                    Assert.Equal(ParsingResultTypeEnum.ParsingResultSuccessful, creator.GetNetworkParser(domainInput, supportInput, null, calcOptions, out parser));
                    Assert.NotNull(creator.CreateInputFile());
                }
            }
            Assert.Contains("MHSO", File.ReadAllText(inputFileName));
        }
    }
}
