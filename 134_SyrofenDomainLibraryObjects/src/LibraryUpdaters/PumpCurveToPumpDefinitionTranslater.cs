/*
 * Translates pump curve elements into pump definition elements as the per-element step of
 * LibraryTranslaterBase. The source curve type picks one definition type and one curve table.
 * Depth-flow and variable-speed curves both become a depth-flow definition with a
 * PumpFlowDepthCurve, the variable-speed one also flagged
 * IdahoPumpDefinition_IsVariableSpeedDrive. Head-flow becomes a multiple-point definition with
 * PumpCurve, and offline volume-flow becomes a volume-flow definition with PumpFlowVolumeCurve.
 * Each table is copied row by row into the new element's collection and written back.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System.Data;

namespace Syrofen.Domain.LibraryObjects.LibraryUpdaters
{
	public class PumpCurveToPumpDefinitionTranslater : LibraryTranslaterBase
	{
        protected override void CopyConcreteData()
        {
            // Unboxing means the field must hold a boxed int or PumpCurveType; a value with no
            // case leaves the new element with only its label and notes.
            PumpCurveType curveType = (PumpCurveType)GetSourceValue("PumpCurveType");
            switch (curveType)
            {
                case PumpCurveType.InlineDepthFlowType:
                    CopyDepthFlowData();
                    break;
                case PumpCurveType.InlineHeadFlowType:
                    CopyInlineHeadFlowData();
                    break;
                case PumpCurveType.InlineVSDType:
                    CopyVSDData();
                    break;
                case PumpCurveType.OfflineVolumeFlowType:
                    CopyVolumeFlowData();
                    break;
            }
        }

        private void CopyDepthFlowData()
        {
            // Example: a count of 2 adds rows 0 and 1 to PumpFlowDepthCurve, copying
            // DepthFlowCurve_PumpDepth into Depth and DepthFlowCurve_PumpDepthFlow into Flow.
            SetNewValue("PumpDefinitionType", PumpDefinitionType.DepthFlowType);
            int numConditions = (int)GetSourceValue("DepthFlowCurveCount");
            // With a count of zero or less no curve is written, only the definition type.
            if (numConditions > 0)
            {
                ICollectionFieldListManager existingCollection = (ICollectionFieldListManager)GetSourceValue("DepthFlowCurve");
                IField depthFlowField = existingCollection.Field("DepthFlowCurve_PumpDepth");
                IField pumpFlowField = existingCollection.Field("DepthFlowCurve_PumpDepthFlow");
                ICollectionFieldListManager commonCollection = GetNewCollection("PumpFlowDepthCurve");
                IEditField pumpFlowDepthCurveDepth = (IEditField)commonCollection.Field("PumpFlowDepthCurve_Depth");
                IEditField pumpFlowDepthCurveFlow = (IEditField)commonCollection.Field("PumpFlowDepthCurve_Flow");
                for (int i = 0; i < numConditions; i++)
                {
                    // Add precedes the SetValue calls so row i exists; the index lines up only
                    // while the new collection started empty.
                    commonCollection.Add();
                    pumpFlowDepthCurveDepth.SetValue(i, depthFlowField.GetValue(i));
                    pumpFlowDepthCurveFlow.SetValue(i, pumpFlowField.GetValue(i));
                }
                // Stores the filled collection back in the field it was taken from.
                SetNewValue("PumpFlowDepthCurve", commonCollection);
            }
        }

        private void CopyInlineHeadFlowData()
        {
            // Head-flow points become a multiple-point definition, with head mapped to
            // PumpCurve_Head and flow to PumpCurve_Discharge.
            SetNewValue("PumpDefinitionType", PumpDefinitionType.MultiplePointType);
            int numConditions = (int)GetSourceValue("HeadFlowCurveCount");
            if (numConditions > 0)
            {
                ICollectionFieldListManager existingCollection = (ICollectionFieldListManager)GetSourceValue("HeadFlowCurve");
                IField pumpHeadField = existingCollection.Field("HeadFlowCurve_PumpHead");
                IField pumpHeadFlowField = existingCollection.Field("HeadFlowCurve_PumpHeadFlow");
                ICollectionFieldListManager commonCollection = GetNewCollection("PumpCurve");
                IEditField pumpCurveHead = (IEditField)commonCollection.Field("PumpCurve_Head");
                IEditField pumpCurveFlow = (IEditField)commonCollection.Field("PumpCurve_Discharge");
                for (int i = 0; i < numConditions; i++)
                {
                    commonCollection.Add();
                    pumpCurveHead.SetValue(i, pumpHeadField.GetValue(i));
                    pumpCurveFlow.SetValue(i, pumpHeadFlowField.GetValue(i));
                }
                SetNewValue("PumpCurve", commonCollection);
            }
        }

        private void CopyVSDData()
        {
            // Variable-speed curves share the depth-flow target, so in this translator's output
            // only the flag set next tells them apart.
            SetNewValue("PumpDefinitionType", PumpDefinitionType.DepthFlowType);
            SetNewValue("IdahoPumpDefinition_IsVariableSpeedDrive", true);
            // The count and table come from the VSD fields rather than the depth-flow ones, though
            // the target collection is the same.
            int numConditions = (int)GetSourceValue("VSDDepthFlowCurveCount");
            if (numConditions > 0)
            {
                ICollectionFieldListManager existingCollection = (ICollectionFieldListManager)GetSourceValue("VSDDepthFlowCurve");
                IField vsdDepth = existingCollection.Field("VSDDepthFlowCurve_VsdDepth");
                IField vsdFlow = existingCollection.Field("VSDDepthFlowCurve_VsdFlow");

                ICollectionFieldListManager commonCollection = GetNewCollection("PumpFlowDepthCurve");
                IEditField pumpFlowDepthCurveDepth = (IEditField)commonCollection.Field("PumpFlowDepthCurve_Depth");
                IEditField pumpFlowDepthCurveFlow = (IEditField)commonCollection.Field("PumpFlowDepthCurve_Flow");
                for (int i = 0; i < numConditions; i++)
                {
                    commonCollection.Add();
                    pumpFlowDepthCurveDepth.SetValue(i, vsdDepth.GetValue(i));
                    pumpFlowDepthCurveFlow.SetValue(i, vsdFlow.GetValue(i));
                }
                SetNewValue("PumpFlowDepthCurve", commonCollection);
            }
        }

        private void CopyVolumeFlowData()
        {
            // Offline volume-flow curves map volume and flow into PumpFlowVolumeCurve under the
            // volume-flow definition type.
            SetNewValue("PumpDefinitionType", PumpDefinitionType.VolumeFlowType);
            int numConditions = (int)GetSourceValue("VolumeFlowCurveCount");
            // Same row-by-row copy as the other tables; no rows leaves only the type set.
            if (numConditions > 0)
            {
                ICollectionFieldListManager existingCollection = (ICollectionFieldListManager)GetSourceValue("VolumeFlowCurve");
                IField pumpVolume = existingCollection.Field("VolumeFlowCurve_PumpVolume");
                IField pumpVolumeFlow = existingCollection.Field("VolumeFlowCurve_PumpVolumeFlow");
                ICollectionFieldListManager commonCollection = GetNewCollection("PumpFlowVolumeCurve");
                IEditField pumpVolumeCurveVolume = (IEditField)commonCollection.Field("PumpFlowVolumeCurve_Volume");
                IEditField pumpVolumeCurveFlow = (IEditField)commonCollection.Field("PumpFlowVolumeCurve_Flow");
                for (int i = 0; i < numConditions; i++)
                {
                    commonCollection.Add();
                    pumpVolumeCurveVolume.SetValue(i, pumpVolume.GetValue(i));
                    pumpVolumeCurveFlow.SetValue(i, pumpVolumeFlow.GetValue(i));
                }
                SetNewValue("PumpFlowVolumeCurve", commonCollection);
            }
        }
	}
}
