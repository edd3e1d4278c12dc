#region Using Directives

using Bentley.Civil.MX.Interop.MXDrainage;

using Syrofen.Domain;
using Syrofen.MX.Importers;
using Syrofen.Support.Support;
using Syrofen.MX.Base;

#endregion

namespace Syrofen.MX.Import
   {
   /// <summary>
   /// Project Importer
   /// </summary>
   public class MXProjectImporter : MXProjectBase
   {
   #region Constructors

      /// <summary>
      /// The default constructor.
      /// </summary>
      /// <param name="domainDataSet">The domain dataset</param>
      /// <param name="product">The instance of HmiProductBeta</param>
      public MXProjectImporter( IDomainDataSet domainDataSet, HmiProductBeta product ) :
         base( domainDataSet, product )
      {
      }

   #endregion //Constructors

   #region Public Methods

      /// <summary>
      /// Import Libraries
      /// </summary>
      /// <param name="MXSchemeData">The scheme data to import the libraries from</param>
      /// <returns>True if all libraries were imported</returns>
      public bool ImportLibraries( SchemeItem MXSchemeData )
      {
         // Replaces any earlier importer, so only the last scheme's library importer is kept for
         // resolving library ids later.
         LibraryImporter = new MXLibraryImporter( this );

         //Import Libraries first, since we need dependent library id's later.
         if( !LibraryImporter.ImportAll( MXSchemeData ) )
         {
            // Stops on the first failed library import.
            return false;
         }

         return true;
      }

      /// <summary>
      /// Create Domain Element
      /// </summary>
      /// <param name="domType">The type of element to create</param>
      /// <returns>The id of the new element</returns>
      public int CreateDomainElement( DomainElementType domType )
      {
         // The element manager for the type must also implement IListManager, or this cast throws
         // InvalidCastException. Add returns the id of the new element.
         int newElementIndex = ( (IListManager)DomainDataSet.DomainElementManager( (int)domType ) ).Add();
         return newElementIndex;
      }

      /// <summary>
      /// Morph Tap Node Into Junction Node
      /// </summary>
      /// <param name="tapNodeDomainElementID">The id of the tap node to replace</param>
      /// <returns>The id of the new junction node</returns>
      public int MorphTapNodeIntoJunctionNode( int tapNodeDomainElementID )
      {
         IDomainElementManager tapNodeManager = DomainDataSet.DomainElementManager( (int)DomainElementType.TapNodeElementManager );

         // A junction node is created even when no element with this id exists, so callers always
         // get a new junction id back. The tap node is only deleted.
         if( DomainDataSet.Exists( tapNodeDomainElementID ) )
         {
            tapNodeManager.Delete( tapNodeDomainElementID );
         }

         // Create a new junction node.
         int junctionDomainID = CreateDomainElement( DomainElementType.JunctionChamberElementManager );

         return junctionDomainID;
      }

   #endregion //Public Methods
   }
   }
