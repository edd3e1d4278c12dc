/*
 * Builds per-gutter flow profiles from two result fields, start flow and stop flow, which the
 * constructor looks up once through the dataset's field manager. GetFlowDataForGutter is the entry
 * point. The first time a gutter ID is requested, it reads both fields for that ID and pairs them
 * with the gutter's length to form a linear profile. That profile is cached, so later requests for
 * the same ID get the same object.
 */
using System.Collections.Generic;
using Syrofen.Calculations.StormSewer.Hydraulics.Gutters;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library.Gutters;

namespace Syrofen.Calculations.Melrevik
{
   public class MelrevikGutterFlowDataGenerator : IGutterFlowGenerator
   {
      IResultField _GutterStartFlowField;
      IResultField _GutterStopFlowField;
      int _ScenarioID;
      Dictionary<int, IGutterFlowData> _GutterFlowMap;
      IDomainDataSet _DataSet;

      /// <summary>
      /// Reads the gutters' start and stop flows of the given scenario from the GVF engine's gutter flow results.
      /// </summary>
      public MelrevikGutterFlowDataGenerator(IDomainDataSet dataSet, int scenarioID)
      {
         _DataSet = dataSet;
         _ScenarioID = scenarioID;
         _GutterFlowMap = new Dictionary<int, IGutterFlowData>();
         _GutterStartFlowField = (IResultField)dataSet.FieldManager.ResultField("GutterFlowResults_StartFlow", "GVFEngine", "GutterFlowResults");
         _GutterStopFlowField = (IResultField)dataSet.FieldManager.ResultField("GutterFlowResults_StopFlow", "GVFEngine", "GutterFlowResults");
      }

      public IGutterFlowData GetFlowDataForGutter(IGutter gutter)
      {
         // The cache is keyed by gutter ID alone, so a gutter whose length changes later keeps its
         // first profile.
         if (_GutterFlowMap.ContainsKey(gutter.ID))
            return _GutterFlowMap[gutter.ID];

         IGutterFlowData data = CreateGutterData(gutter);
         _GutterFlowMap.Add(gutter.ID, data);

         return data;
      }

      IGutterFlowData CreateGutterData(IGutter gutter)
      {
         return new MelrevikGutterFlowData(GetGutterUpstreamFlow(gutter.ID),
                                          GetGutterDownstreamFlow(gutter.ID),
                                          gutter.Length);
      }

      double GetGutterUpstreamFlow(int gutterElementID)
      {
         // The cast unboxes the field value and throws if the stored value is null or not a
         // double.
         return (double)_GutterStartFlowField.GetValue(gutterElementID);
      }

      double GetGutterDownstreamFlow(int gutterElementID)
      {
         return (double)_GutterStopFlowField.GetValue(gutterElementID);
      }

   }
}
