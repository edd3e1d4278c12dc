/*
 * Extends the named-attribute read stream with node-by-node traversal of XML content and with
 * attribute reads that take a fallback value.
 */
using System;
using System.Xml;
using Syrofen.Support.Support;

namespace Syrofen.Support.Storage
   {
   public interface IStorageXmlReadStream : IStorageReadStream
      {
      string         Name                    {get;}
      /// <summary>
      /// The bool result lets a caller loop until it returns false, reading Name, NodeType and
      /// IsEmptyElement for each node it reaches.
      /// </summary>
      bool           NextContentNode         ();
      XmlNodeType    NodeType                {get;}
      /// <summary>
      /// An empty XML element is self-closing and has no end-element node, so this flag tells a
      /// reader not to wait for one.
      /// </summary>
      bool           IsEmptyElement          {get;}
      /// <summary>
      /// Each overload below adds a default argument beside the one-argument version inherited from
      /// IStorageReadStream, which takes no default.
      /// </summary>
      bool        ReadBooleanAttribute(string asName,bool aboolDefault);
      byte        ReadByteAttribute(string asName,byte abyteDefault);
      char        ReadCharAttribute(string asName,char acharDefault);
      DateTime        ReadDateTimeAttribute(string asName,DateTime adatetimeDefault);
      double      ReadDoubleAttribute(string asName,double adoubleDefault);
      DrawingColor ReadDrawingColorAttribute(string asName,DrawingColor adrawingcolorDefault);
      GeometryPoint ReadGeometryPointAttribute(string asName,GeometryPoint ageometrypointDefault);
      System.Guid ReadGuidAttribute(string asName,System.Guid aguidDefault);
      int         ReadIntAttribute(string asName,int aintDefault);
      long        ReadLongAttribute(string asName,long alongDefault);
      string      ReadStringAttribute(string asName,string astringDefault);
      uint        ReadUintAttribute(string asName,uint auintDefault);
      Units.Unit ReadUnitAttribute(string asName,Units.Unit aunitDefault);
      System.Version       ReadVersionAttribute(string asName,System.Version aversionDefault);
      }
   }
