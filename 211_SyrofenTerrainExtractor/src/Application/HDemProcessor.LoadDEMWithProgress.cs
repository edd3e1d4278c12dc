using System.Collections;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.TerrainExtractor.Data.Store;
using Syrofen.TerrainExtractor.Support;
using DTM = Bentley.Civil.DTM.DTM;

namespace Syrofen.TerrainExtractor.Application
{
	public partial class HDemProcessor
	{
    /// <summary>
    /// Loads the chosen terrain source and gives the chosen nodes their ground elevations from it.
    /// A LandXML surface is read here and draped once for every junction and outfall; the other
    /// sources are loaded by the client, which gives each node's elevation. Returns null when the
    /// user declines to go on without a spatial reference, or when no node got an elevation.
    /// </summary>
    public IList LoadDEM(LayerSelectionData layerData, IDomainProject project, IFeatureManager featureManager, Form parentForm, bool showProgress)
    {
      if (!CheckForSpatialReferencePrompt(TRexClient.HasAllProjectionInfo))
      {
        return null;
      }

      m_nodeIdGroundElevMap = null;
      m_nodeIdIsValidMap = null;
      ProcessAnimationForm animation = showProgress ? StartAnimation(TextManager.Current["eewOpenDEMCaption"]) : null;
      try
      {
        if (layerData.DataSourceType.DEMType == DemTypes.LandXml)
        {
          DTM dtm = ReadLandXMLFile(layerData.ElevationFilename);
          try
          {
            CreateNodeIdElevationMap(layerData, dtm);
          }
          finally
          {
            DisposeDTM(dtm);
          }
        }
        else
        {
          IDemLoadable data = TRexClient.CreateDEMObject(layerData);
          int parentFormHandle = parentForm == null ? 0 : parentForm.Handle.ToInt32();
          TRexClient.DataLoad(data, layerData, project, new NullProgressIndicator(), parentFormHandle);
        }
      }
      finally
      {
        StopAnimation(animation);
      }

      return LoadElevationsFromDEM(layerData, project, featureManager, parentForm, showProgress);
    }
	}
}
