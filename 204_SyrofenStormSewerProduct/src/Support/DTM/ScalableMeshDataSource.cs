/*
 * Turns a scalable mesh file path into a DTMSettingElement by getting a query for that path from a
 * lazily created ScalableMeshWrapper. The query for the most recent path is cached per instance,
 * so repeated requests for the same path reuse it.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;

namespace Syrofen.StormSewerProduct.Support.DTM
{
  /// <summary>
  /// Scalable Mesh Data Source.
  /// </summary>
  public class ScalableMeshDataSource
  {
    public ScalableMeshDataSource (){}

    public DTMSettingElement GetDTMSettingElement(string filePath, IDomainApplicationModel applicationModel)
    {
      ScalableMeshQuery scalableMeshQuery = GetScalableMeshQuery(filePath);
      DTMSettingElement dtmSetting = new ScalableMeshSettingElement(scalableMeshQuery, applicationModel);
      return dtmSetting;
    }

    /// <summary>
    /// Created on first access and then reused for the lifetime of this instance.
    /// </summary>
    public ScalableMeshWrapper ScalableMeshHost
    {
      get
      {
        if (m_meshHost == null)
        {
          m_meshHost = new ScalableMeshWrapper();
        }
        return m_meshHost;
      }
    }

    public ScalableMeshQuery GetScalableMeshQuery(string filePath)
    {
      // The cache is reused only when the path matches the last requested one and a query exists;
      // any other path replaces both the path and the query. A null filePath throws on Equals.
      if (filePath.Equals(m_scalableMeshFilePath) && m_meshQuery != null)
      {
        return m_meshQuery ;
      }

      m_scalableMeshFilePath = filePath;
      m_meshQuery = ScalableMeshHost.GetScalableMeshQueryFor(filePath);
      return m_meshQuery;
    }

    
    private ScalableMeshWrapper m_meshHost;
    private ScalableMeshQuery m_meshQuery;
    private string m_scalableMeshFilePath = string.Empty;
  }
}
