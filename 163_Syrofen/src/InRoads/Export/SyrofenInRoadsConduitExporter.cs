/*
 * Writes pipe links to the InRoads Pipes table, building on the closed-link exporter.
 * CreateElement makes an InRoadsPipe for each label and registers it in the project's LinkMap.
 * SetData then forces a single barrel and warns when the model has more. InitializeResultsFields
 * adds velocity and entrance/exit energy grade line fields on top of the base set, choosing the
 * velocity source by numerical engine. ExportElementSpecificDesignData writes those results to the
 * recordset, deriving the flow regime from the Froude number and, for the dynamic engine,
 * computing EGL from RENDATIA and velocity.
 */
using Syrofen.StormSewer.Support.InRoads.Export;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.Domain;
using System.Collections.Generic;
using System;
using Syrofen.Support.Support;

namespace Syrofen.InRoads.Export
{
	/// <summary>
	/// Exports Pipe data to InRoads
	/// </summary>
	public class SyrofenInRoadsConduitExporter : SyrofenInRoadsClosedLinkExporter
	{
	    public SyrofenInRoadsConduitExporter(InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, IDictionary<DomainElementType, InRoadsNodeProcessor> nodeProcessorDictionary, bool syncMode)
	        : base(proj, processor, dataSet, nodeProcessorDictionary, syncMode)
	    {
	    }

        protected override StormSewer.Support.InRoads.Data.InRoadsElement CreateElement( string label )
        {
            StormSewer.Support.InRoads.Data.InRoadsPipe newPipe = new StormSewer.Support.InRoads.Data.InRoadsPipe();
            newPipe.Name = label;
            // update the conduit map for inRoads
            ProjectData.LinkMap.Add( newPipe.Name, newPipe );
            return newPipe;
        }

        protected override void InitializeResultsFields()
        {
            // Base fields are added first so the keys added here join the same set;
            // ExportElementSpecificDesignData reads Velocity, EntranceEGL and ExitEGL from it.
            base.InitializeResultsFields();
            Syrofen.Domain.IDomainElementManager manager = ProjectData.DomainDataSet.DomainElementManager( (int)Syrofen.Domain.DomainElementType.BaseLinkElementManager );
            // GVF reports velocity as a basic result and other engines as a maximum-velocity
            // statistic; both are stored under the same Velocity key, so readers need not branch.
            if ( string.Equals( NumericalEngineName, "GVFEngine" ) )
            { 
                this.AddResultField( manager, "Velocity", "BasicVelocityResults_Velocity", "BasicVelocityResults", ProjectData.Units.VelocityUnit );
            }
            else
            { 
                this.AddResultField( manager, "Velocity", "VelocityStatistics_MaxVelocity", "VelocityStatistics", ProjectData.Units.VelocityUnit );
            }
            this.AddResultField( manager, "EntranceEGL", "BoundingEnergyGradeLineResults_EnergyGradeLineIn", "BoundingEnergyGradeLineResults", ProjectData.Units.LengthUnit );
            this.AddResultField( manager, "ExitEGL", "BoundingEnergyGradeLineResults_EnergyGradeLineOut", "BoundingEnergyGradeLineResults", ProjectData.Units.LengthUnit );
        }

        protected override void ExportElementSpecificDesignData(Syrofen.Domain.DaoInterop.DaoRecordset recordset)
        {
            // Base design data is written first. The keys read below, such as FroudeNumber,
            // EntranceRENDATIA and TotalFlow, are not added in this class's
            // InitializeResultsFields.
            base.ExportElementSpecificDesignData(recordset);
            double Q, froudeNumber, entrVelocity, exitVelocity, entranceRENDATIA, exitRENDATIA;

            // Only the dynamic engine derives energy grade lines here from RENDATIA and velocity; other
            // engines read them directly.
            bool isCivilStorm = string.Equals(NumericalEngineName, "CivilStormDynamicEngine");

            froudeNumber = GetFieldValueOverTime(recordset, ResultsFields["FroudeNumber"] as Syrofen.Domain.IResultTimeVariantField);
            this.SetFieldValue(recordset, "FroudeNumber", froudeNumber);
            // A Froude number below 1 is Subcritical, and 1.0 or above is SuperCritical; for
            // example 0.8 gives Subcritical and exactly 1.0 gives SuperCritical.
            if (froudeNumber < 1.0)
            { 
                this.SetFieldValue(recordset, "FlowRegime", "Subcritical");
            }
            else
            {
                this.SetFieldValue(recordset, "FlowRegime", "SuperCritical");
            }
            this.SetFieldValueOverTime(recordset, "DepthOfFlow");
            if (isCivilStorm)
            {
                entranceRENDATIA = GetFieldValueOverTime(recordset, ResultsFields["EntranceRENDATIA"] as Syrofen.Domain.IResultTimeVariantField);
                exitRENDATIA = GetFieldValueOverTime(recordset, ResultsFields["ExitRENDATIA"] as Syrofen.Domain.IResultTimeVariantField);
                entrVelocity = GetFieldValueOverTime(recordset, ResultsFields["EntranceVelocity"] as Syrofen.Domain.IResultTimeVariantField);
                exitVelocity = GetFieldValueOverTime(recordset, ResultsFields["ExitVelocity"] as Syrofen.Domain.IResultTimeVariantField);
                // EGL = V²/19.624 + RENDATIA, where 19.624 is 2g in metric units (2 × 9.812). For
                // example, V = 2 gives 4/19.624 ≈ 0.204 added to the RENDATIA.
                this.SetFieldValue(recordset, "EntranceEGL", entrVelocity * entrVelocity/19.624 + entranceRENDATIA);
                this.SetFieldValue(recordset, "ExitEGL", exitVelocity * exitVelocity / 19.624 + exitRENDATIA);
            }
            else
            {
                // Engines other than the dynamic one take EGL straight from the EntranceEGL and
                // ExitEGL result fields added in InitializeResultsFields.
                this.SetFieldValueOverTime(recordset, "EntranceEGL");
                this.SetFieldValueOverTime(recordset, "ExitEGL");
            }
            // For GVF the over-time TotalFlow is both written and kept as Q, and Velocity is
            // written too. Other engines read TotalFlow directly by the element's HMId without
            // writing it. In both cases Q ends up in StormFlow.
            if ( string.Equals( NumericalEngineName, "GVFEngine" ) )
            { 
                Q = this.SetFieldValueOverTime(recordset, "TotalFlow");
                this.SetFieldValueOverTime(recordset, "Velocity");
            }
            else
            {
                Q = (ResultsFields["TotalFlow"] as Syrofen.Domain.IUnitizedField).GetDoubleValue(this.CurrentInRoadsElement.HMId);
            }
            this.SetFieldValue(recordset, "StormFlow", Q);
        }


        protected override void SetData()
        {
            base.SetData();
            StormSewer.Support.InRoads.Data.InRoadsPipe pipe = this.CurrentInRoadsElement as StormSewer.Support.InRoads.Data.InRoadsPipe;
            // Only InRoadsPipe elements get barrel and UDX data; any other current element keeps
            // just the base data.
            if (pipe != null)
            {
                // A pipe with, say, 3 barrels raises an InRoadsNoMultiBarrelExport warning and is
                // still exported with NumBarrels = 1 below.
                if ((int)Processor.GetValue("Physical_NumberOfBarrels",CurrentId) > 1)
                {
                    ProjectData.AddNotification((int)Syrofen.Domain.DomainElementType.BaseLinkElementManager, CurrentId, Syrofen.Support.User.NotificationLevel.Warning, "InRoadsNoMultiBarrelExport", "InRoads");
                }
                pipe.NumBarrels = 1;
                SetUDXData(pipe.DomainElementType());
            }
        }

        /// <summary>
        /// returns "Pipes"
        /// </summary>
        /// <returns></returns>
        protected override string GetElementTable()
        {
            return "Pipes";
        }
    }
}
