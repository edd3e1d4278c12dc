/*
 * Collects symbology and annotation data for feature types already registered in m_CreateFeatures.
 * AddAnnotation, UpdateFeaturesColor and UpdateFeaturesMultipliers each look up that type's entry
 * and attach their data to it. If the entry is null or not a FeaturesDataBase, the call stores
 * nothing. Any exception is caught and shown to the user as a warning, so it does not propagate to
 * the caller.
 */
using System;
using System.Runtime;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms;

using Syrofen.Drawing.Control;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.Drawing.Control.Application;
using Syrofen.Melrevik.AutoCAD;
using Syrofen.Drawing.Domain;

using Syrofen.Support.Support;

using Syrofen.Domain;

using Syrofen.Framework;
using System.Collections;
using System.Reflection;
using Syrofen.ComInterfaces;



public partial class SyrofenComBatchFeatureManager : GenericBatchFeatureManagerForCOM
{
    public unsafe AcadInterop.ISyrofenBatchFeatureManager* ptBatchFeatureManager;
    public int m_tickCount;
    public bool m_wasSent;

    // The key is the ElementTypeID
    public System.Collections.IDictionary m_CreateFeatures;

    public bool m_isTransacting;
    public BatchFeatureTransactionType m_transactionType;

    public  unsafe AcadInterop.ISyrofenFeatureAnnotationManager* ptFeatureAnnotationManager;

    #region OCX members

    public SyrofenComBatchFeatureManager()
    {
    }

    public virtual unsafe void AddAnnotation(
        IDomainProject __unnamed000,
        int annotationDefinitionID,
        int elementTypeID,
        int count,
        int[] ids,
        int[] lengths,
        byte[] strbuffer,
        GeometryPoint initialOffset,
        double scaleFactor)
    {
        ApplicationManager autoCADComponentData = CSyrofenComComponentData.Value;

        try
        {
            // An empty batch is dropped before the lookup, so an AnnotationData with zero items is
            // never stored.
            if (count == 0)
            {
                return;
            }

            // A null value or a value of another type leaves featData null through the as-cast,
            // and the annotation is discarded.
            FeaturesDataBase featData = m_CreateFeatures[elementTypeID] as FeaturesDataBase;

            if (featData != null)
            {
                AnnotationData annData = new AnnotationData(annotationDefinitionID, count, ids, lengths, strbuffer, initialOffset, scaleFactor);

                // A second annotation with the same definition ID for one element type makes
                // Hashtable.Add throw. The catch below turns that into a warning, and the first
                // entry stays in place.
                featData.m_Annotations.Add(annotationDefinitionID, annData);
            }
        }

        catch (Exception ex)
        {
            Module1.GetApplicationManager(Module1.pgComComponent).ShowWarning(ex.Message);
        }
    }

    public virtual unsafe void UpdateFeaturesColor(IDomainProject __unnamed000,
        int scenarioId,
        int symbologyDefinitionId,
        int elementTypeID,
        HmIDCollection ids,
        int[] colors)
    {
        ApplicationManager autoCADComponentData = CSyrofenComComponentData.Value;

        try
        {
            FeaturesDataBase fData = m_CreateFeatures[elementTypeID] as FeaturesDataBase;

            if (fData != null)
            {
                // Create a new copy of the array
                int[] temp = new int[ids.Count];
                // The IDs are copied out of the collection, so later changes to it don't reach
                // fData, while colors is stored by reference and stays shared with the caller.
                ids.CopyTo(temp);

                fData.m_colorIds = temp;
                // This replaces any earlier pair, so only the last call for each element type is
                // kept.
                fData.m_colors = colors;
            }
        }
        catch (Exception ex)
        {
            Module1.GetApplicationManager(Module1.pgComComponent).ShowWarning(ex.Message);
        }
    }

    public virtual unsafe void UpdateFeaturesMultipliers(IDomainProject __unnamed000, int scenarioId, int symbologyDefinitionId,
        int elementTypeID, HmIDCollection ids, double[] multipliers)
    {
        ApplicationManager autoCADComponentData = CSyrofenComComponentData.Value;

        try
        {
            FeaturesDataBase fData = m_CreateFeatures[elementTypeID] as FeaturesDataBase;

            if (fData != null)
            {
                // Create a new copy of the array
                int[] temp = new int[ids.Count];
                ids.CopyTo(temp);

                // Uses the same copy-and-replace steps as UpdateFeaturesColor, applied to the
                // multiplier pair.
                fData.m_multIds = temp;
                fData.m_multipliers = multipliers;
            }
        }
        catch (Exception ex)
        {
            Module1.GetApplicationManager(Module1.pgComComponent).ShowWarning(ex.Message);
        }
    }

    #endregion

    public void ReleaseBatchHandles()
    {
        // Runs the same finalization sequence as ReleaseNoOpHandles.
        GC.SuppressFinalize(this);
        typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
    }

}
