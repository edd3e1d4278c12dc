/*
 * Bing Maps background layer that extends the virtual maps definition with an imagery set number.
 * The number is persisted after the base data and restored from mementos. Each change pushes the
 * current key and imagery set into the existing provider through UpdateProvider, while
 * GetVirtualMapProvider builds a new provider from the same inputs.
 */
using Syrofen.Drawing;
using Syrofen.Framework.Application;
using Syrofen.Maps.Application;
using Syrofen.Maps.BingMaps;
using Syrofen.Maps.Domain;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
{
    public class BackgroundLayerBingMapsDefinitionData : BackgroundLayerVirtualMapsDefinitionDataBase, IBackgroundLayerBingMapsDefinitionData
    {
      /// <summary>
      /// Default imagery set, cast to EnumBingMapsImagerySet when it is handed to the provider.
      /// </summary>
      private int _bingMapsImagerySet = 4;
 
      public BackgroundLayerBingMapsDefinitionData(
          IGlobalUserOptions globalUserOptions, 
          ILicensedFeatureSet licensedFeatureSet,
          GetDrawingDelegate drawingDelegate)
          : base(EnumVirtualMapsType.eBingMaps, globalUserOptions, licensedFeatureSet, drawingDelegate)
      {
          Label = TextManager.Current["BackgroundLayerBingMapsDefinitionDataLabel"];
      }

      public override void SetBingMapMemento(VirtualMapsDefinitionDataMemento memento)
      {
          // The cast needs a BingMapsDefinitionDataMemento, the type
          // NewVirtualMapsDefinitionDataMemento creates; the imagery set is applied before the
          // base restores its own state.
          BingMapsImagerySet = ((BingMapsDefinitionDataMemento)memento).BingMapsImagerySet;
          base.SetBingMapMemento(memento);
      }

      public override string Name
      {
          get { return "BackgroundLayerBingMapsDefinitionData"; }
      }

      public int BingMapsImagerySet
      {
          get { return _bingMapsImagerySet; }
          set 
          {
              // Only a real change refreshes the provider, so setting the same value again does no
              // provider work.
              if (_bingMapsImagerySet != value)
              {
                  _bingMapsImagerySet = value;
                  UpdateProvider(VirtualMaps.VirtualMapsProvider);
              }
          }
      }

      protected override VirtualMapsDefinitionDataMemento NewVirtualMapsDefinitionDataMemento()
      {
          return new BingMapsDefinitionDataMemento();
      }

      protected override void WriteImpl(IStorageBinaryWriteStream writer)
      {
          base.WriteImpl(writer);
          writer.Write(BingMapsImagerySet);
      }

      protected override void ReadImpl(IStorageBinaryReadStream reader, int aiVersion)
      {
          base.ReadImpl(reader, aiVersion);
          // Read in the order WriteImpl writes, base fields first and then this int; assigning
          // through the property refreshes the provider when the value differs.
          BingMapsImagerySet = reader.ReadInt();
      }

      protected override IVirtualMapsProvider GetVirtualMapProvider()
      {
          // With no user options the key stays string.Empty; when the options ask for the product
          // key, the licensed feature set supplies it instead. UpdateProvider repeats this choice,
          // so the two must change together.
          string bingMapKey = GlobalUserOptions != null ? GlobalUserOptions.BingMapKey : string.Empty;
          if (GlobalUserOptions != null && GlobalUserOptions.UseBentleyBingMapKey)
          {
              bingMapKey = LicensedFeatureSet.GetProductBingMapKey();
          }

          BingMapsProvider provider = new BingMapsProvider(bingMapKey, (EnumBingMapsImagerySet)BingMapsImagerySet);
          return provider;
      }

      protected override void UpdateProvider(IVirtualMapsProvider virtualMapsProvider)
      {
          string bingMapKey = GlobalUserOptions != null ? GlobalUserOptions.BingMapKey : string.Empty;
          if (GlobalUserOptions != null && GlobalUserOptions.UseBentleyBingMapKey)
          {
              bingMapKey = LicensedFeatureSet.GetProductBingMapKey();
          }
          ((BingMapsProvider)virtualMapsProvider).Update(bingMapKey, (EnumBingMapsImagerySet)BingMapsImagerySet);
      }
    }
}
