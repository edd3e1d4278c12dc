using System;

namespace Syrofen.Support.Storage
   {
   /// <summary>
   /// This interface provides the product information used when writing.
   /// </summary>
   public interface IStorageWriteContext
      {
      // get product
      int Product
         {
         // Product identifier recorded in the header as the last product to modify the file.
         get;
         }

      // get version
      Version Version
         {
         get;
         }

      // get registration number
      string RegistrationNumber
         {
         get;
         }
      }
   }
