using System;
using Syrofen.Support.Support;

namespace Syrofen.Support.Storage
   {
   /// <summary>
   /// Describes the header information for storage elements.
   /// </summary>
   public interface IStorageElementHeader : INamable
      { 
      /// <summary>
      /// Identifies the element within the file.
      /// </summary>
      int   Id            { get ;}
      /// <summary>
      /// Layout version the element was written with.
      /// </summary>
      int   Version      { get ; }
      string ElementName {get;}
      }
   }
