/*
 * Adds start-element and end-element calls to the attribute-writing stream.
 */
namespace Syrofen.Support.Storage
   {
   public interface IStorageXmlWriteStream : IStorageWriteStream
      {
      void           WriteStartElement (string asLocalName);
      void           WriteEndElement ();
      }
   }
