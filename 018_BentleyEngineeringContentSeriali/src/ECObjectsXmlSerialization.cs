namespace Bentley.EngineeringContent.Serialization.Xml
  {
  using System.Resources;
  using System.Reflection;
  using System.Xml;

  /// <summary>
  /// This class provides the shared string resources used by the Engineering Content XML serialization.
  /// </summary>
  internal class ECObjectsXmlSerialization
    {
    private static ResourceManager m_stringResourceManager;
    
    /// <summary>
    /// Gets the string resource manager.
    /// </summary>
    internal static ResourceManager StringResourceManager
      {
      get
        {
        // Created on first read and then reused, so every caller shares one ResourceManager. The
        // null check is not locked, so concurrent first reads may each build one and the last
        // write wins.
        if( m_stringResourceManager == null )
          {
          Assembly asm = Assembly.GetAssembly( typeof(ECSelectionCriteriaXmlFormatter) );  //this project
          
          // The base name must match the embedded resource's full name in this assembly, or
          // lookups through this manager find no strings.
          m_stringResourceManager = new ResourceManager( "Bentley.EngineeringContent.Serialization.Xml.LocalizableStrings", asm );
          }
        
        return m_stringResourceManager;
        }
      }

      /// <summary>
      /// Private constructor: the class is only a holder for the static property and is never
      /// instantiated.
      /// </summary>
      private ECObjectsXmlSerialization() { }
    }
  }
