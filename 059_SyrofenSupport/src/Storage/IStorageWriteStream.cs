/*
 * Declares one WriteAttribute overload per value type, each pairing a local name with a value, as
 * the write side of IStorageReadStream's named Read...Attribute methods.
 */
using Syrofen.Support.Support;

namespace Syrofen.Support.Storage
   {
   /// <summary>
   /// This is the binary format write interface from which all binary format 
   /// streams will inherit and implement.
   /// </summary>
   public interface IStorageWriteStream : IStorageStream
      {
      /// <summary>
      /// The overload is picked by the argument's static type, so a literal 1 calls the int
      /// version; a short widens to int and a float to double, as neither has its own overload.
      /// </summary>
      void WriteAttribute(string asLocalName, bool abool);
      void WriteAttribute(string asLocalName, byte abyte);
      void WriteAttribute(string asLocalName, char achar);
      void WriteAttribute(string asLocalName, System.DateTime adatetime);
      void WriteAttribute(string asLocalName, double adouble);
      void WriteAttribute(string asLocalName, DrawingColor adrawingcolor);
      void WriteAttribute(string asLocalName, GeometryPoint ageometrypoint);
      void WriteAttribute(string asLocalName, System.Guid aguid);
      void WriteAttribute(string asLocalName, int aint);
      void WriteAttribute(string asLocalName, long along);
      /// <summary>
      /// A bare null as the value matches both the string and the Version overloads, so the call
      /// needs a cast to choose one.
      /// </summary>
      void WriteAttribute(string asLocalName, string asValue);
      void WriteAttribute(string asLocalName, uint auint);
      void WriteAttribute(string asLocalName, Units.Unit aunit);
      void WriteAttribute(string asLocalName, System.Version aversion);
      }
   }
