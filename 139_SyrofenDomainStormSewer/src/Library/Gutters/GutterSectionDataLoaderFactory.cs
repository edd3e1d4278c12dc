/*
 * Creates the three gutter loaders on first access and keeps one instance of each. It passes
 * itself to each loader so they can reach one another; the link loader, for example, asks the
 * catch basin and catalog loaders for sections. GetDataLoaderForType is not supported, so loaders
 * are reached only through these properties.
 */
using System;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Library.Gutters {

   public class GutterSectionDataLoaderFactory : DataLoaderFactoryBase {
      private CatchBasinGutterDataLoader _CatchBasinDataLoader;
      private GutterCatalogSectionDataLoader _CatDataLoader;
      private GutterSectionDataLoader _GutterDataLoader;

      public CatchBasinGutterDataLoader CatchBasinGutterDataLoader {
         get {
            // Built on first access and reused after that, so all callers share one catch basin
            // loader.
            if (_CatchBasinDataLoader == null) {
               _CatchBasinDataLoader = new CatchBasinGutterDataLoader(LoaderReadMethod.Single, this);
            }
            return _CatchBasinDataLoader;
         }
      }

      public GutterCatalogSectionDataLoader GutterCatalogSectionDataLoader {
         get {
            if (_CatDataLoader == null) {
               _CatDataLoader = new GutterCatalogSectionDataLoader(LoaderReadMethod.Single,this);
            }
            return _CatDataLoader;
         }
      }

      public GutterSectionDataLoader GutterSectionDataLoader {
         get {
            if (_GutterDataLoader == null) {
               // This loader receives the factory so it can reach the other two loaders through
               // the properties above.
               _GutterDataLoader = new GutterSectionDataLoader(this);
            }
            return _GutterDataLoader;
         }
      }

      public GutterSectionDataLoaderFactory(IDomainDataSet dataSet, int scenarioID) 
               : base(dataSet, scenarioID, LoaderReadMethod.Single) {}

      public override object GetDataLoaderForType(DomainElementType domType) {
         // Always throws NotSupportedException, whatever the element type.
         throw new NotSupportedException();
      }
   }
}
