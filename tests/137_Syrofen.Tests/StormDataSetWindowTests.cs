using Xunit;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Tests
{
    /// <summary>
    /// What the window's panels and drawing read of a new storm data set (the IxsalioDataSet, as the
    /// storm product's prototype store is made) while a project opens.
    /// </summary>
    public class StormDataSetWindowTests
    {
        // The alternatives tree (146's AlternativesTreeEditorModel) reads each alternative type as an
        // IAlternativeTypeUI; the data set type hides its geometry and topology types through it (136).
        [Fact]
        public void TheAlternativesTreeHidesTheGeometryAlternativeTypeAndShowsThePhysicalOne()
        {
            using (DynamicModel model = DynamicModel.Ixsalio())
            {
                IDomainDataSetType type = model.Create().DomainDataSetType();
                Assert.True(((IAlternativeTypeUI)type.AlternativeType("HmiDataSetGeometry")).GetHideInUI());
                Assert.False(((IAlternativeTypeUI)type.AlternativeType("Physical")).GetHideInUI());
            }
        }

        // The drawing's controlled-element decoration (142's PredefinedQueries) tells simple from
        // composite control actions and conditions (support types 55 and 56).
        [Fact]
        public void TheControlActionsAndConditionsHaveTheirKind()
        {
            using (DynamicModel model = DynamicModel.Ixsalio())
            {
                IDomainDataSet dataSet = model.Create();
                Assert.NotNull(dataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager).SupportElementField("ControlActionType"));
                Assert.NotNull(dataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager).SupportElementField("ConditionType"));
            }
        }

        // The controlled-element decoration (142's PredefinedQueries) and SewerControlledField run the stored queries of
        // the elements that the then and else actions of a control set's controls act on, on a domain element manager.
        [Fact]
        public void TheControlQueriesListTheElementsAControlSetActsOn()
        {
            using (DynamicModel model = DynamicModel.Ixsalio())
            {
                IDomainDataSet dataSet = model.Create();
                IDomainElementManager pumps = dataSet.DomainElementManager((int)DomainElementType.PumpElementManager);
                int thenPump = pumps.Add(), elsePump = pumps.Add(), otherPump = pumps.Add();
                ISupportElementManager actions = dataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager);
                int thenAction = actions.Add(), elseAction = actions.Add();
                ((IEditField)actions.SupportElementField("SimpleActionType_Element")).SetValue(thenAction, thenPump);
                ((IEditField)actions.SupportElementField("SimpleActionType_Element")).SetValue(elseAction, elsePump);
                ISupportElementManager controls = dataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager);
                int control = controls.Add();
                ((IEditField)controls.SupportElementField("IdahoControl_ControlAction")).SetValue(control, thenAction);
                ((IEditField)controls.SupportElementField("LogicalType_ElseAction")).SetValue(control, elseAction);
                ISupportElementManager sets = dataSet.SupportElementManager((int)SupportElementType.IdahoLogicalControlSetElementManager);
                int controlSet = sets.Add();
                IEditField collection = (IEditField)sets.SupportElementField("LogicalControlCollection");
                ICollectionFieldListManager rows = (ICollectionFieldListManager)collection.GetValue(controlSet);
                ((IEditField)rows.Field("LogicalControlCollection_IdahoLogicalControlID")).SetValue(rows.Add(), control);
                collection.SetValue(controlSet, rows);

                System.Collections.IDictionary parameters = new System.Collections.Hashtable();
                parameters.Add("[@ControlSetID]", controlSet);
                parameters.Add("[@DomainElementTypeID1]", ((int)DomainElementType.PumpElementManager).ToString());
                for (int i = 2; i <= 6; i++)
                    parameters.Add("[@DomainElementTypeID" + i + "]", System.DBNull.Value);
                FieldTypeCollection fields = new FieldTypeCollection();
                fields.Add(dataSet.DomainDataSetType().ModelingElementType(ModelingElementType.DomainElement).ModelingElementFieldType("ElementID"));
                ISelectableManager manager = dataSet.DomainElementManager((int)DomainElementType.PressureJunctionElementManager);
                using (IFieldCollectionDataReader then = manager.GetDataReader("HMIIdahoControl_ThenActionElementIDsQueryDef", fields, parameters))
                using (IFieldCollectionDataReader otherwise = manager.GetDataReader("HMIIdahoControl_ElseActionElementIDsQueryDef", fields, parameters))
                {
                    System.Collections.IDictionary thenIds = then.GetValues("ElementID"), elseIds = otherwise.GetValues("ElementID");
                    Assert.Equal(new[] { thenPump }, new System.Collections.Generic.List<int>(System.Linq.Enumerable.Cast<int>(thenIds.Keys)));
                    Assert.Equal(new[] { elsePump }, new System.Collections.Generic.List<int>(System.Linq.Enumerable.Cast<int>(elseIds.Keys)));
                }
            }
        }

        // The drawing's flow arrows (142's DrawingSynchronizerBase) read the link flow direction at the
        // scenario's time step from the active engine's standard result record.
        [Fact]
        public void TheFlowDirectionIsReadPerTimeStep()
        {
            using (DynamicModel model = DynamicModel.Ixsalio())
            {
                IDomainDataSet dataSet = model.Create();
                int scenarioId = dataSet.ScenarioManager.ActiveScenarioID;
                if (scenarioId == 0)
                    dataSet.ScenarioManager.ActiveScenarioID = scenarioId = dataSet.ScenarioManager.Add();
                IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(scenarioId);
                IField flowDirection = dataSet.FieldManager.ResultField("LandaVioion",
                    scenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord"), "HMIStandardResultRecord");
                Assert.IsAssignableFrom<IResultTimeVariantField>(flowDirection);
            }
        }
    }
}
