/*
 * Exports lateral links as circular InRoads pipes, building on the general link exporter.
 * CreateElement makes each pipe and registers it in the project's LinkMap under its label. SetData
 * lets the base fill in geometry, topology, inverts and slope, then sets diameter, material,
 * roughness and, when the user fixed it, the plan length. Results are read from the lateral link
 * manager, and the numerical engine picks the fields: under GVFEngine only flow is exported,
 * otherwise maximum flow and maximum velocity. InitializeResultsFields and
 * ExportElementSpecificDesignData must test the engine the same way, because velocity is read only
 * when its field was added.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DaoInterop;


using Syrofen.StormSewer.Support.InRoads;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer.Support.InRoads.Export;

namespace Syrofen.InRoads.Export
{
    public class InRoadsLateralExporter : SyrofenInRoadsLinkExporter
    {
        public InRoadsLateralExporter(InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, IDictionary<DomainElementType, InRoadsNodeProcessor> nodeProcessorDictionary, bool syncMode)
            : base(proj, processor, dataSet, nodeProcessorDictionary, syncMode)
        {
        }

        protected override InRoadsElement CreateElement(string label)
        {
            // The pipe is added to LinkMap under its label, which is how the export project finds
            // links by name.
            InRoadsPipe pipe = new InRoadsPipe();
            pipe.Name = label;
            ProjectData.LinkMap.Add(pipe.Name, pipe);
            return pipe;
        }

        protected override DomainElementType GetDomainElementType()
        {
            return DomainElementType.LateralLinkElementManager;
        }

        #region Overridden Methods

        protected override void SetData()
        {
            // The base computes the slope at the end of its SetData through GetSlopeForElement, so
            // the slope uses the scaled geometry length, not the user-defined length set below.
            base.SetData();
            InRoadsPipe pipe = CurrentInRoadsElement as InRoadsPipe;

            // The cast unboxes the processor value and throws if it is not a boolean.
            bool isUserDefinedLen = (bool)Processor.GetValue("Physical_IsUserDefinedLength", CurrentId);
            if (isUserDefinedLen)
            {
                pipe.PlanLength = (double)Processor.GetValue("Physical_UserDefinedLength", CurrentId);
            }
            pipe.IsUserDefinedLength = isUserDefinedLen;

            // A lateral is always exported as circular, so the height copies the diameter.
            pipe.Shape = InRoadsClosedLink.SHAPE_CIRCULAR;
            pipe.Width = (double)Processor.GetValue("Physical_LateralDiameter", CurrentId);
            pipe.Height = pipe.Width;
            // The "as" cast gives null if the stored material is not a string.
            pipe.Material = Processor.GetValue("Physical_LateralMaterial", CurrentId) as string;
            pipe.Roughness = (double)Processor.GetValue("Physical_LateralManningsN", CurrentId);
        }

        protected override string GetElementTable()
        {
            return "Pipes";
        }

        /// <summary>
        /// Replaces the base frequency export, so laterals write no Frequency or SizedFrequency
        /// fields.
        /// </summary>
        protected override void ExportElementSpecificDesignData(DaoRecordset recordset)
        {            
            //InRoads does not like us setting the frequency when we have size

            double qt = ((IUnitizedField)ResultsFields["TotalFlow"]).GetDoubleValue(CurrentInRoadsElement.HMId);

            SetFieldValue(recordset, "TotalFlow", qt);
            // The Velocity field is added only for engines other than GVFEngine, so it is read
            // only under the same condition.
            if (!string.Equals(NumericalEngineName, "GVFEngine"))
            {
                double fVelocity = ((IUnitizedField)ResultsFields["Velocity"]).GetDoubleValue(CurrentInRoadsElement.HMId);
                SetFieldValue(recordset, "Velocity", fVelocity);
            }
        }

        protected override void ExportDesignData(DaoDatabase db)
        {
            base.ExportDesignData(db);
        }        

        protected override void InitializeResultsFields()
        {
            IDomainElementManager manager = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.LateralLinkElementManager);
            if (string.Equals(NumericalEngineName, "GVFEngine"))
            {
                AddResultField(manager, "TotalFlow", "BasicFlowResults_Flow", "BasicFlowResults", ProjectData.Units.DischargeUnit);
            }
            else
            {
                AddResultField(manager, "TotalFlow", "FlowStatisticsResults_MaxFlow", "FlowStatisticsResults", ProjectData.Units.DischargeUnit);
                AddResultField(manager, "Velocity", "VelocityStatistics_MaxVelocity", "VelocityStatistics", ProjectData.Units.VelocityUnit);
            }
        }

        /// <summary>
        /// Slope is the drop per unit of plan length, for example InvertIn 102.0, InvertOut 101.0
        /// and PlanLength 50 give 0.02. A drop toward the outlet gives a positive slope.
        /// </summary>
        protected override double GetSlopeForElement()
        {
            InRoadsPipe pipe = CurrentInRoadsElement as InRoadsPipe;
            return (pipe.InvertIn - pipe.InvertOut) / pipe.PlanLength;
        }


        #endregion
    }
}
