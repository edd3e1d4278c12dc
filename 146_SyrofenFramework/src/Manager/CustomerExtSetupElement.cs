/*
 * Holds the settings of one external data source connection and stores them to and from XML
 * storage streams. These cover file and ArcGIS locations, database type, user and Oracle service
 * names, key fields, the selected table and fields, and free-form connection properties. Write
 * emits one element named after Name: all scalar settings become attributes, followed by one child
 * per connection property and one child per selected field. Read walks the same layout in the same
 * order, using the written counts to know how many child nodes to consume. A field count of -1
 * stands for a null field list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
  /// <summary>
  /// Represents one Setup for a GIS data source
  /// </summary>
  public class CustomerExtSetupElement : 
    ElementListManagerElementBase,IStorageElement
  {
    /// <summary>
    /// The id and owning manager go to the base element; all settings start from the field
    /// initializers below.
    /// </summary>
    public CustomerExtSetupElement(int id,IElementListManager manager) : 
      base(id,manager)
    {
    }

    #region IElementListManagerElement Members

    /// <summary>
    /// The label is kept in memory only; Write does not store it.
    /// </summary>
    public override string Label
    {
      get { return m_label;}
      set { m_label = value; }
    }

    #endregion

    #region File Extension variables

    /// <summary>
    /// Write does not store this value; Read sets it from ModelFullPath.
    /// </summary>
    public string GemsMDBFilename
    {
      get {return m_gemsMDBFilename;}
      set {m_gemsMDBFilename=value;}
    }

    /// <summary>
    /// Starts empty until set directly or by Read.
    /// </summary>
    private string m_gemsMDBFilename = "";

    public string ExternalDatasource
    {
      get {return m_externalDataSource;}
      set {m_externalDataSource=value;}
    }

    public string ArcGisWorkspaceFactoryProgID
    {
        get {return m_arcGisWorkspaceFactoryProgID;}
      set {m_arcGisWorkspaceFactoryProgID=value;}
    }

    public string ArcGisFeatureDatasetName
    {
        get {return m_arcGisFeatureDatasetName;}
      set {m_arcGisFeatureDatasetName=value;}
    }

    public string ArcGisDatasetName
    {
        get {return m_arcGisDatasetName;}
      set {m_arcGisDatasetName=value;}
    }

    public string FileProxyObject
    {
        get {return m_fileProxyObject;}
      set {m_fileProxyObject=value;}
    }

    #endregion

    #region Shared variables

    public string UserName
    {
      get {return m_userName;}
      set {m_userName=value;}
    }

    /// <summary>
    /// Neither Write nor Read handles this value, so it lives only in memory.
    /// </summary>
    public string Password
    {
      get {return m_password;}
      set {m_password=value;}
    }
    #endregion

    #region Oracle variables

    public string ServiceName
    {
      get {return m_serviceName;}
      set {m_serviceName=value;}
    }

    public bool RetrieveOnlyUserTables
    {
      get {return m_retrieveOnlyUserTables;}
      set {m_retrieveOnlyUserTables=value;}
    }
    #endregion

    /// <summary>
    /// Read copies this value into GemsMDBFilename, so it must be set before Read for that copy to
    /// carry it.
    /// </summary>
    public string ModelFullPath
    {
      get {return m_modelFullPath;}
      set {m_modelFullPath=value;}
    }

    public string InternalKeyField
    {
      get {return m_internalKeyField;}
      set {m_internalKeyField=value;}
    }

    public string KeyField
    {
      get {return m_keyField;}
      set {m_keyField=value;}
    }

    public string ExternalDatabaseTypeLabel
    {
      get {return m_externalDatabaseTypeLabel;}
      set {m_externalDatabaseTypeLabel=value;}
    }

    public string ExternalDatabaseTypeName
    {
      get {return m_externalDatabaseTypeName;}
      set {m_externalDatabaseTypeName=value;}
    }

    public string FileExtension
    {
      get{return m_fileExtension;}
      set{m_fileExtension=value;}
    }

    public string ConnectionString
    {
      get{return m_connectionString;}
      set{m_connectionString=value;}
    }

    public int DatabaseTypeID
    {
      get{return m_databaseTypeID;}
      set{m_databaseTypeID = value;}
    }

    public string SelectedTableLabel
    {
      get {return m_tableLabel;}
      set {m_tableLabel=value;}
    }

    /// <summary>
    /// Null means the field list was never configured, and is written as a count of -1; an empty
    /// list is written as 0.
    /// </summary>
    public List<string> SelectedFieldList
    {
      get {return m_fieldLinks;}
      set {m_fieldLinks=value;}
    }

    public IDictionary PropertiesMap
    {
      get{return m_propertiesMap;}
      set{m_propertiesMap=value;}
    }

    /// <summary>
    /// Null until assigned, unlike the string settings further down that start empty.
    /// </summary>
    private string m_label;
    private int m_databaseTypeID;
    private string m_externalDataSource;
    private string m_password;
    private string m_externalDatabaseTypeLabel;
    private string m_externalDatabaseTypeName;
    private string m_modelFullPath;
    /// <summary>
    /// Starts null, so an element that is never given a list writes CountOfExternalFieldLinks as
    /// -1.
    /// </summary>
    private List<string> m_fieldLinks;

    private string m_fileExtension = "";
    private string m_connectionString = "";

    private string m_arcGisWorkspaceFactoryProgID = "";
    private string m_arcGisFeatureDatasetName = "";
    private string m_arcGisDatasetName = "";
    private string m_fileProxyObject = "";

    private string m_userName="";
    private string m_serviceName="";
    /// <summary>
    /// Defaults to true until set or read.
    /// </summary>
    private bool m_retrieveOnlyUserTables = true;

    private string m_internalKeyField="";

    private string m_tableLabel = "";
    private string m_keyField = "";

    /// <summary>
    /// Read clears and refills this map, and Write emits one ConnectionProperty child per entry.
    /// </summary>
    private IDictionary m_propertiesMap = new Hashtable(5);

    #region IStorageElement Members

    public string Name
    {
      // Used as the XML element name by Write, and by the manager to check the node name before
      // calling Read.
      get {return "CustomerExtSetupElement";}
    }

    public int Id
    {
      get {return 0;}
    }

    public bool LazyRead
    {
      get {return false;}
    }

    public int Version
    {
      get {return 1;}
    }

    /// <summary>
    /// The attributes must be read from the node that Write created.
    /// </summary>
    public void Read(IStorageReadStream astream,int aiVersion)
    {
      IStorageXmlReadStream streamxml=(IStorageXmlReadStream)astream;

      // The manager wraps each element's own start element in another of the same name, so this
      // step moves from the outer node onto the inner one that holds the attributes.
      streamxml.NextContentNode();
      // ModelFullPath is not read from the stream, so the filename takes whatever path was set
      // before Read.
      m_gemsMDBFilename = m_modelFullPath;
      m_externalDataSource = streamxml.ReadStringAttribute("ExternalDataSource");
      m_fileProxyObject = streamxml.ReadStringAttribute("FileProxyObject");
      m_arcGisWorkspaceFactoryProgID = streamxml.ReadStringAttribute("ArcGisWorkspaceFactoryProgID");
      m_arcGisFeatureDatasetName = streamxml.ReadStringAttribute("ArcGisFeatureDatasetName");
      m_arcGisDatasetName = streamxml.ReadStringAttribute("ArcGisDatasetName");

      m_externalDatabaseTypeName = streamxml.ReadStringAttribute("ExternalDatabaseTypeName");
      m_externalDatabaseTypeLabel = streamxml.ReadStringAttribute("ExternalDatabaseTypeLabel");
      m_databaseTypeID = streamxml.ReadIntAttribute("ExternalDatabaseTypeEnum");
      m_connectionString = streamxml.ReadStringAttribute("ExternalDatabaseTypeConnectionString");
      m_fileExtension = streamxml.ReadStringAttribute("ExternalDatabaseTypeExtention");


      m_tableLabel = streamxml.ReadStringAttribute("SelectedTableLabel");
      m_userName = streamxml.ReadStringAttribute("ExternalDatabaseUserName");
      m_serviceName = streamxml.ReadStringAttribute("ExternalDatabaseServiceName");
      m_retrieveOnlyUserTables = streamxml.ReadBooleanAttribute("RetrieveOnlyUserTables");


      m_internalKeyField = streamxml.ReadStringAttribute("SyncOptionInternalKeyField");
      m_keyField = streamxml.ReadStringAttribute("KeyField");


      // Clearing first keeps properties from an earlier read from mixing with the ones read now.
      PropertiesMap.Clear();

      // The default of 0 means data without the count attribute reads no properties.
      int numProperties = streamxml.ReadIntAttribute("ConnectionPropertyCount",0);
      for(int i = 0; i < numProperties; i++)
      {
        streamxml.NextContentNode();

        string key = streamxml.ReadStringAttribute("ConnectionPropertyKey",string.Empty);
        string val = streamxml.ReadStringAttribute("ConnectionPropertyValue",string.Empty);

        // The map is a Hashtable by default, whose Add throws ArgumentException if two properties
        // share a key.
        PropertiesMap.Add(key,val);
      }

      int numberOfFieldLinks = streamxml.ReadIntAttribute("CountOfExternalFieldLinks");

      if(numberOfFieldLinks < 0) //Field link count will be -1 if never configured.
        SelectedFieldList = null;
      else
      {
        // A count of 0 gives an empty list rather than null, keeping "configured with no fields"
        // apart from "never configured".
        SelectedFieldList = new List<string>();

        for(int i = 0; i < numberOfFieldLinks; i++)
        {
          // Each field link is its own child node, so the reader moves one node before reading its
          // Label.
          streamxml.NextContentNode();
          SelectedFieldList.Add(streamxml.ReadStringAttribute("Label"));
        }
      }
    }

    /// <summary>
    /// Attribute names must match those Read expects; the connection property children are written
    /// before the field link children, the same order Read consumes them in.
    /// </summary>
    public void Write(IStorageWriteStream astream)
    {
      IStorageXmlWriteStream streamxml=(IStorageXmlWriteStream)astream;
      streamxml.WriteStartElement(Name);
      streamxml.WriteAttribute("ExternalDataSource",ExternalDatasource);
      streamxml.WriteAttribute("FileProxyObject",FileProxyObject);
      streamxml.WriteAttribute("ArcGisWorkspaceFactoryProgID",ArcGisWorkspaceFactoryProgID);
      streamxml.WriteAttribute("ArcGisFeatureDatasetName",ArcGisFeatureDatasetName);
      streamxml.WriteAttribute("ArcGisDatasetName",ArcGisDatasetName);

      streamxml.WriteAttribute("ExternalDatabaseTypeLabel",ExternalDatabaseTypeLabel);
      streamxml.WriteAttribute("ExternalDatabaseTypeName",ExternalDatabaseTypeName);
      streamxml.WriteAttribute("ExternalDatabaseTypeConnectionString",ConnectionString);
      streamxml.WriteAttribute("ExternalDatabaseTypeExtention",FileExtension);
      streamxml.WriteAttribute("ExternalDatabaseTypeEnum",DatabaseTypeID);
      streamxml.WriteAttribute("ExternalDatabaseUserName",UserName);
      streamxml.WriteAttribute("ExternalDatabaseServiceName",ServiceName);
      streamxml.WriteAttribute("RetrieveOnlyUserTables",RetrieveOnlyUserTables);

      streamxml.WriteAttribute("SyncOptionInternalKeyField",InternalKeyField);
      streamxml.WriteAttribute("KeyField",KeyField);
      streamxml.WriteAttribute("SelectedTableLabel",SelectedTableLabel);

      // The count is written ahead of the children so Read knows how many ConnectionProperty nodes
      // to step through.
      streamxml.WriteAttribute("ConnectionPropertyCount",PropertiesMap.Count);
      IDictionaryEnumerator enumerator = PropertiesMap.GetEnumerator();

      while(enumerator.MoveNext())
      {
        streamxml.WriteStartElement("ConnectionProperty");
        // Keys and values are cast to string, so a non-string entry throws InvalidCastException.
        streamxml.WriteAttribute("ConnectionPropertyKey",(string)enumerator.Key);
        streamxml.WriteAttribute("ConnectionPropertyValue",(string)enumerator.Value);
        streamxml.WriteEndElement();//Connection Property
      }

      // A null list gives -1, which makes the loop below run zero times; a list ["A","B"] gives 2
      // and two ExternalFieldLink children.
      int countOfFields = SelectedFieldList == null ? -1 : SelectedFieldList.Count;
      streamxml.WriteAttribute("CountOfExternalFieldLinks",(countOfFields));

      for(int i = 0; i < countOfFields; i++)
      {
        streamxml.WriteStartElement("ExternalFieldLink");
        streamxml.WriteAttribute("Label",SelectedFieldList[i]);

        streamxml.WriteEndElement();//ExternalFieldLink
      }

      // Closes the element opened with Name at the start of Write.
      streamxml.WriteEndElement();
    }

    public void PostRead()
    {
    }

    #endregion
  }
}
