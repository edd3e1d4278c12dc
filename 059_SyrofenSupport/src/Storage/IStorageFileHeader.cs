/*
 * Lists the formats a storage file may have, and defines a project file header: format version,
 * Guid id, creating and last-modifying products and versions, and an open count.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Support.Storage
   {
   public enum FileType
      {
      Unrecognized,
      SyrofenBinary,
      SyrofenDatabase,
      SyrofenLog,
      SyrofenXml,
      }

   /// <summary>
   /// Describes the header for  HAMMER project files
   /// </summary>
   public interface IStorageFileHeader : ILabeled
      { 
      int      Version                    {get;}
      Guid     Id                         {get;}
      int      ProductCreated             {get;}
      int      ProductLastModified        {get;}
      Version  ProductVersionCreated      {get;}
      Version  ProductVersionLastModified {get;}
      string   RegistrationNumberLastModified {get;}
      /// <summary>
      /// TotalNumberOfOpens is the only member with a setter, so it can change on a header already
      /// read.
      /// </summary>
      uint     TotalNumberOfOpens         {get;set;}
      }
   }
