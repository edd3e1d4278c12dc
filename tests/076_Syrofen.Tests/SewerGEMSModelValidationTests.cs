using System;
using System.Collections;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator;
using Syrofen.SewerGEMS.Calculations.Validation;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Dynamic.Tests
{
    /// <summary>
    /// The SewerGEMS conduit infiltration validation, read through the SewerGEMS input data from a
    /// storm and sewer product model (made through its data source as the program makes one): a
    /// manhole draining by a conduit to an outfall, the conduit's infiltration counted by units.
    /// </summary>
    public class SewerGEMSModelValidationTests
    {
        [Fact]
        public void ACountBasedInfiltrationWithANegativeUnitCountIsReportedForTheConduit()
        {
            string folder = Path.Combine(Path.GetTempPath(), "076-swg-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IxsalioDataSource source = new IxsalioDataSource();
            try
            {
                source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
                source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model.sqlite"));
                source.Create();
                source.Open();
                source.BeginSchemaEdit();
                source.AddDomainDataSetType(source.ExpectedDomainDataSetTypeName);
                DomainDataSetTypeSchema.AddTypes(source.DomainDataSetType(source.ActiveDataSetTypeID), GetType().Assembly, "SewerGEMSInfiltrationSchema.txt", null);
                source.EndSchemaEdit();
                DynamicDomainDataSet dataSet = source.DynamicDomainDataSet;

                int manhole = AddNode(dataSet, DomainElementType.ManholeElementManager, 0, 101.0);
                int outfall = AddNode(dataSet, DomainElementType.OutfallElementManager, 100, 100.0);
                DomainElementType conduitType = DomainElementType.ConduitElementManager;
                int conduit = dataSet.DomainElementManager((int)conduitType).Add();
                Set(dataSet, conduitType, "HmiDataSetGeometry", "HMIGeometry", conduit, new[] { new GeometryPoint(0, 0), new GeometryPoint(100, 0) });
                Set(dataSet, conduitType, "HMIActiveTopology", "HMIActiveTopologyIsActive", conduit, true);
                Set(dataSet, conduitType, "HMIDataSetTopology", "HMITopologyStartNodeID", conduit, manhole);
                Set(dataSet, conduitType, "HMIDataSetTopology", "HMITopologyStopNodeID", conduit, outfall);
                Set(dataSet, conduitType, "InfiltrationAndInflow", "InfiltrationLoadType", conduit, (int)InfiltrationLoadTypeEnum.InfCountBasedType);
                Set(dataSet, conduitType, "InfiltrationAndInflow", "InfiltrationRatePerLoadingUnit", conduit, 0.1);
                Set(dataSet, conduitType, "InfiltrationAndInflow", "InfCountBasedType_InfiltrationUnitNumber", conduit, -2.0);

                IxsalioDomainNetworkElementInput networkInput = new IxsalioDomainNetworkElementInput(dataSet);
                SWGInputData inputData = new SWGInputData(dataSet.ScenarioManager.ActiveScenarioID, networkInput,
                    new SupportElementElementInput(dataSet), new ArrayList(), null);
                IList notifications = new ArrayList();
                new ConduitInfiltrationValidation(inputData).Validate(dataSet.ScenarioManager.ActiveScenarioID, conduit, notifications, new Hashtable(), false);

                IUserNotification notification = (IUserNotification)Assert.Single(notifications);
                Assert.Equal(MessageKeys.SWGInfiltrationUnitCountLessThanZero.ToString(), notification.MessageKey);
                Assert.Equal(NotificationLevel.FatalError, notification.Level);
                Assert.Equal(conduit, notification.ElementId);
                Assert.Equal(new object[] { -2.0 }, notification.Parameters);
            }
            finally
            {
                if (source.IsOpen())
                    source.Close();
                Directory.Delete(folder, true);
            }
        }

        private static int AddNode(IDomainDataSet dataSet, DomainElementType type, double x, double invert)
        {
            int id = dataSet.DomainElementManager((int)type).Add();
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, new GeometryPoint(x, 0));
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "Physical", "Physical_InvertElevation", id, invert);
            return id;
        }

        private static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }
    }
}
