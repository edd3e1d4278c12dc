/*
 * Builds a composite outlet structure for one element. It reads the headwater and tailwater
 * through child data loaders, then turns each row of the outlet structure list into a typed header
 * that another loader from the factory reads into an outlet structure. ReadStructureData drives
 * the read: headwater and tailwater come first, then each row is sent by structure type to a Read
 * method that picks the solver data type and numbers the header with a per-type counter.
 * ValidateImpl rereads the structure, validates every child loader and gathers its messages, then
 * checks that outlet IDs are unique, that downstream IDs resolve, and that at least one structure
 * was read. ReadHeaders reports which tailwater channel the element depends on.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Montana.Support.Components.Hydraulics;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures
{
   public class CompositeOutletStructureDataLoader : HHDomainElementLoaderBase
   {
      /// <summary>
      /// The factory kept in DataReader is where every child loader used here comes from, for the
      /// headwater, the tailwater and each outlet structure.
      /// </summary>
      public CompositeOutletStructureDataLoader(int ownerId, int id, IDataLoaderFactory dataReader, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
         : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
      { DataReader = dataReader; }

      public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
      { configuration.IncrementCountFor(CalculationType.Outlet); }

      public override CalculationType GetCalculationType()
      { return CalculationType.Outlet; }

      /// <summary>
      /// A single bool argument sets validation mode before the tailwater is read. The returned
      /// list holds the header of the channel the tailwater draws on, or is empty when the
      /// tailwater type is none of the three channel-based types.
      /// </summary>
      public override IList<IDataHeader> ReadHeaders(params object[] args)
      {
         if (args != null && args.Length == 1 && args[0] is bool)
            IsValidating = (bool)args[0];

         IList<IDataHeader> headers = new List<IDataHeader>();
         IDataHeader tailwaterHeader = NewTailwaterHeader();
         // The tailwater is read through its own loader so the header list follows the stored
         // tailwater type; the cast throws if the factory returns something that is not an
         // IDataInput.
         IDataInput dataInput = (IDataInput)DataReader.GetDataLoader(tailwaterHeader);
         IOutletTailwater outletTailwater = dataInput.ReadData(IsValidating) as IOutletTailwater;

         switch (outletTailwater.TailwaterType)
         {
            case TailwaterTypeEnum.Channel:
               // A channel tailwater with no downstream channel assigned adds no header, whereas
               // the known water surface and area cases add their channel without a null check.
               if (outletTailwater.DownstreamChannel != null)
                  headers.Add(outletTailwater.DownstreamChannel);
               break;

            case TailwaterTypeEnum.KnownWS:
               headers.Add(outletTailwater.ElevationFlowChannel);
               break;

            case TailwaterTypeEnum.WSvAreaKnown:
               headers.Add(outletTailwater.ElevationFlowAreaChannel);
               break;
         }

         return headers;
      }

      /// <summary>
      /// The args are not used here. The ID and count checks run only when not validating;
      /// ValidateImpl runs the same two checks itself after its own read.
      /// </summary>
      protected override IHHElement ReadDataImpl(params object[] args)
      {
         ICollectionFieldListManager cflm = GetOutletListCollection();
         ICompositeOutletStructure cos = ReadStructureData(cflm);

         if (!IsValidating)
         {
            ValidateOutletStructureIDs(cos);
            ValidateStructureCount(Syrofen.Support.Support.TextManager.Current["OutletStructureList"], cos);
         }
         return cos;
      }

      /// <summary>
      /// The as operator gives null if the stored value is not a collection field list manager;
      /// being virtual, a subclass can take the list from elsewhere.
      /// </summary>
      protected virtual ICollectionFieldListManager GetOutletListCollection()
      {
         return GetSupportElementValue("CompositeOutletStructure", "OutletStructureList", ID) as ICollectionFieldListManager;
      }

      /// <summary>
      /// The structure is reread first, then each child outlet loader is validated and only its
      /// fatal errors are copied. After that headwater and tailwater are validated, and the ID and
      /// count checks come last.
      /// </summary>
      protected override void ValidateImpl(bool isComputing)
      {
         ICompositeOutletStructure cos = ReadData(true) as ICompositeOutletStructure;
         IHHDataLoader dataLoader = null;

         for (int i = 0; i < cos.Count; i++)
         {
            // Each child's loader is looked up again from the header its outlet structure carries,
            // so the loader validated is whatever the factory returns for that header.
            IDataHeader outletHeader = cos[i].GetHeader();
            dataLoader = DataReader.GetDataLoader(outletHeader);
            dataLoader.Validate(isComputing);

            for (int j = 0; j < dataLoader.FatalErrorMessages.Count; j++)
            {
               FatalErrorMessages.Add(dataLoader.FatalErrorMessages[j]);
            }
         }

         ValidateHeadwater(isComputing, cos);
         ValidateTailwater(isComputing, cos);
         ValidateOutletStructureIDs(cos);
         ValidateStructureCount(Syrofen.Support.Support.TextManager.Current["OutletStructureList"], cos);
      }

      /// <summary>
      /// The headwater header uses ID for both owner and element, unlike the tailwater and list
      /// headers, which use OwnerID; the header's tag is copied onto the headwater that was read.
      /// </summary>
      protected IHHDataLoader ReadHeadwater(ICompositeOutletStructure cos)
      {
         IDataHeader headerHeadwater = NewHeadwaterHeader();
         IHHDataLoader headwaterDataLoader = DataReader.GetDataLoader(headerHeadwater);
         IOutletHeadwater headwater = headwaterDataLoader.ReadData(IsValidating) as IOutletHeadwater;
         headwater.Tag = headerHeadwater.Tag;
         ((CompositeOutletStructure)cos).SetHeadwater(headwater);
         return headwaterDataLoader;
      }

      protected void ReadTailwater(ICompositeOutletStructure cos)
      {
         IDataHeader tailwaterHeader = NewTailwaterHeader();
         IDataInput dataInput = (IDataInput)DataReader.GetDataLoader(tailwaterHeader);
         IOutletTailwater outletTailwater = dataInput.ReadData(IsValidating) as IOutletTailwater;
         outletTailwater.Tag = tailwaterHeader.Tag;
         ((CompositeOutletStructure)cos).SetTailwater(outletTailwater);
      }

      protected virtual IDataHeader NewOutletStructureHeader()
      {
         return new DataHeader(HHSolver.Domain.DataType.FRMOUTLETS, EngTimeBasedSetTypeID.NoTime, EngSetTypeID.Default, OwnerID, ID, Label, string.Empty);
      }

      protected virtual IDataHeader NewHeadwaterHeader()
      {
         return new DataHeader(HHSolver.Domain.DataType.FRMOTHWELV, EngTimeBasedSetTypeID.NoTime, EngSetTypeID.Default, ID, ID, Label, string.Empty);
      }

      protected virtual IDataHeader NewTailwaterHeader()
      {
         return new DataHeader(HHSolver.Domain.DataType.FRMOTTWNRM, EngTimeBasedSetTypeID.NoTime, EngSetTypeID.Default, OwnerID, ID, Label, string.Empty);
      }

      /// <summary>
      /// Headwater and tailwater are attached before any list row is read. Each row's
      /// OutletStructureType picks a Read method that returns a header or null. A null header, as
      /// for pumps, unknown types or unsupported subtypes, leaves that row out, so cos can hold
      /// fewer structures than the list has rows.
      /// </summary>
      protected virtual ICompositeOutletStructure ReadStructureData(ICollectionFieldListManager cflm)
      {
         CompositeOutletStructure cos = new CompositeOutletStructure(OwnerID, ID);

         ReadHeadwater(cos);
         ReadTailwater(cos);

         // The type field is fetched once and read per row by index i.
         IField fieldType = cflm.Field("OutletStructureType");

         for (int i = 0; i < cflm.Count; i++)
         {
            IDataHeader header = null;

            switch ((OutletStructureType)(fieldType.GetValue(i)))
            {
               case OutletStructureType.Orifice:
                  header = ReadOrifice(cflm, i);
                  break;
               case OutletStructureType.Riser:
                  header = ReadRiser(cflm, i);
                  break;
               case OutletStructureType.Weir:
                  header = ReadWeir(cflm, i);
                  break;
               case OutletStructureType.RatingTable:
                  header = ReadRatingTable(cflm, i);
                  break;
               case OutletStructureType.Culvert:
                  header = ReadCulvert(cflm, i);
                  break;
               // no support for pump stations, so don't read
               case OutletStructureType.Pump:
                  header = null;
                  break;
               case OutletStructureType.VortexValve:
                  header = ReadVortexValve(cflm, i);
                  break;
               default:
                  header = null;
                  break;
            }

            if (header != null)
            {
               // The composite is set as the header's tag before the factory is asked for a
               // loader, and the structure read is tagged with it too.
               header.Tag = cos;

               IHHDataLoader outletDataLoader = DataReader.GetDataLoader(header);
               IOutletStructure outletStruct = outletDataLoader.ReadData(IsValidating) as IOutletStructure;
               outletStruct.Tag = cos;

               // Only warnings from each outlet loader are passed on while reading; its fatal
               // errors are gathered later in ValidateImpl.
               foreach (IUserNotification warningMsg in outletDataLoader.WarningMessages)
               {
                  AddUserNotification(warningMsg);
               }

               cos.Add(outletStruct);
            }
         }

         // Runs after all rows are added; the base implementation does nothing.
         PostReadStructureData(cflm, cos);
         return cos;
      }

      protected virtual void PostReadStructureData(ICollectionFieldListManager cflm, CompositeOutletStructure compositeOutletStructure)
      {}

      /// <summary>
      /// The counter goes up before the subtype check, so a row with an unsupported orifice type
      /// still uses up a number. Orifice rows typed PipeInMaterial, unknown, PipeInWall get
      /// ordinals "1", none, "3". The header carries the composite ID, the row index, the row's
      /// outlet ID and that ordinal.
      /// </summary>
      protected virtual IDataHeader ReadOrifice(ICollectionFieldListManager cflm, int index)
      {
         DataType type;

         OrificeCount++;

         IField fieldType = cflm.Field("OrificeType");

         switch ((OrificeType)(fieldType.GetValue(index)))
         {
            case OrificeType.PipeInMaterial:
               type = HHSolver.Domain.DataType.FRMOTORFVC;
               break;
            case OrificeType.PipeInWall:
               type = HHSolver.Domain.DataType.FRMOTORFAR;
               break;

            default:
               return null;
         }

         string outletID = (string)(cflm.Field("OutletStructureList_OutletID").GetValue(index));

         return new DataHeader(type, EngTimeBasedSetTypeID.NoTime, EngSetTypeID.Default, ID, index, outletID, OrificeCount.ToString());
      }

      /// <summary>
      /// Same scheme as ReadOrifice: circular and rectangular risers map to their data types, and
      /// any other riser type returns null after RiserCount has already gone up.
      /// </summary>
      protected virtual IDataHeader ReadRiser(ICollectionFieldListManager cflm, int index)
      {
         DataType type;

         RiserCount++;

         IField fieldType = cflm.Field("RiserType");

         switch ((RiserType)(fieldType.GetValue(index)))
         {
            case RiserType.Circular:
               type = HHSolver.Domain.DataType.FRMOTSTAND;
               break;
            case RiserType.Rectangular:
               type = HHSolver.Domain.DataType.FRMOTINLBX;
               break;

            default:
               return null;
         }

         string outletID = (string)(cflm.Field("OutletStructureList_OutletID").GetValue(index));

         return new DataHeader(type, EngTimeBasedSetTypeID.NoTime, EngSetTypeID.Default, ID, index, outletID, RiserCount.ToString());
      }

      /// <summary>
      /// Three weir types are mapped; any other returns null after WeirCount has already gone up.
      /// </summary>
      protected virtual IDataHeader ReadWeir(ICollectionFieldListManager cflm, int index)
      {
         DataType type;

         WeirCount++;

         IField fieldType = cflm.Field("WeirType");

         switch ((WeirType)(fieldType.GetValue(index)))
         {
            case WeirType.SuppressedRectangular:
               type = HHSolver.Domain.DataType.FRMOTWRVR;
               break;
            case WeirType.SharpCrested:
               type = HHSolver.Domain.DataType.FRMOTWRVN;
               break;
            case WeirType.Trapezoidal:
               type = HHSolver.Domain.DataType.FRMOTWRXY;
               break;

            default:
               return null;
         }

         string outletID = (string)(cflm.Field("OutletStructureList_OutletID").GetValue(index));

         return new DataHeader(type, EngTimeBasedSetTypeID.NoTime, EngSetTypeID.Default, ID, index, outletID, WeirCount.ToString());
      }

      /// <summary>
      /// Rating tables have no subtype, so a header is always returned and the counter rises only
      /// here. The header label is the composite's Label rather than the row's outlet ID.
      /// </summary>
      protected virtual IDataHeader ReadRatingTable(ICollectionFieldListManager cflm, int index)
      {
         DataType type = HHSolver.Domain.DataType.FRMOTTBL;

         return new DataHeader(type, EngTimeBasedSetTypeID.NoTime, EngSetTypeID.Default, ID, index, Label, (++RatingTableCount).ToString());
      }

      /// <summary>
      /// Circular and box culverts are mapped; any other returns null after CulvertCount has
      /// already gone up.
      /// </summary>
      protected virtual IDataHeader ReadCulvert(ICollectionFieldListManager cflm, int index)
      {
         DataType type;

         CulvertCount++;

         IField fieldType = cflm.Field("CulvertType");

         switch ((CulvertType)(fieldType.GetValue(index)))
         {
            case CulvertType.Circular:
               type = HHSolver.Domain.DataType.FRMOTCLVCR;
               break;
            case CulvertType.Box:
               type = HHSolver.Domain.DataType.FRMOTCLVBX;
               break;

            default:
               return null;
         }

         string outletID = (string)(cflm.Field("OutletStructureList_OutletID").GetValue(index));

         return new DataHeader(type, EngTimeBasedSetTypeID.NoTime, EngSetTypeID.Default, ID, index, outletID, CulvertCount.ToString());
      }

      /// <summary>
      /// Like ReadRatingTable: always returns a header, labelled with the composite's Label, with
      /// the counter raised as it is built.
      /// </summary>
      protected virtual IDataHeader ReadVortexValve(ICollectionFieldListManager cflm, int index)
      {
         DataType type = HHSolver.Domain.DataType.FRMOTVORTEXT;

         return new DataHeader(type, EngTimeBasedSetTypeID.NoTime, EngSetTypeID.Default, ID, index, Label, (++VortexValveCount).ToString());
      }

      /// <summary>
      /// Only fatal errors are copied from the headwater loader, whereas ValidateTailwater also
      /// copies warnings.
      /// </summary>
      void ValidateHeadwater(bool isComputing, ICompositeOutletStructure cos)
      {
         IHHDataLoader outletDataLoader = DataReader.GetDataLoader(cos.Headwater.GetHeader());
         outletDataLoader.Validate(isComputing);

         for (int j = 0; j < outletDataLoader.FatalErrorMessages.Count; j++)
         {
            FatalErrorMessages.Add(outletDataLoader.FatalErrorMessages[j]);
         }
      }

      void ValidateTailwater(bool isComputing, ICompositeOutletStructure cos)
      {
         IDataHeader headerTailwater = cos.Tailwater.GetHeader();
         IHHDataLoader outletTailwaterDataLoader = DataReader.GetDataLoader(headerTailwater);
         outletTailwaterDataLoader.Validate(isComputing);

         for (int j = 0; j < outletTailwaterDataLoader.FatalErrorMessages.Count; j++)
         {
            FatalErrorMessages.Add(outletTailwaterDataLoader.FatalErrorMessages[j]);
         }
         for (int j = 0; j < outletTailwaterDataLoader.WarningMessages.Count; j++)
         {
            WarningMessages.Add(outletTailwaterDataLoader.WarningMessages[j]);
         }
      }

      /// <summary>
      /// IDs are counted with case kept, and null or empty IDs are ignored. Each ID seen more than
      /// once gives one error carrying that ID: A, A, A gives a single error for A, while A and a
      /// give none.
      /// </summary>
      private void ValidateOutletStructureIDs(ICompositeOutletStructure cos)
      {
         IDictionary<string, int> outletStructIDCountMap = new Dictionary<string, int>(cos.Count);

         for (int i = 0; i < cos.Count; i++)
         {
            string strID = cos[i].OutletID;

            if (!String.IsNullOrEmpty(strID))
            {
               if (!outletStructIDCountMap.ContainsKey(strID))
               {
                  outletStructIDCountMap.Add(strID, 0);
               }

               outletStructIDCountMap[strID]++;
            }
         }

         // Validate Upstream/Current Outlet IDs
         foreach (KeyValuePair<string, int> kvp in outletStructIDCountMap)
         {
            if (kvp.Value > 1)
            {
               AddUserNotification(2,
                                     NotificationLevel.Error,
                                     "OutletStructureIDsNotValid", 
                                     "PreCalculationSource",
                                     ID,
                                     DomainDataSet.ScenarioManager.ActiveScenarioID,
                                     new object[] { kvp.Key },
                                     new Unit[] { Unit.None },
                                     new string[1]);
            }
         }

         // The downstream check runs every time the uniqueness check does.
         ValidateDownstreamOutletID(cos);
      }

      /// <summary>
      /// The lookup is keyed by upper-cased outlet ID and keeps the first index for each, so
      /// downstream IDs match regardless of case. A structure whose downstream ID is null, empty or
      /// matches no outlet ID raises one error that does not name the ID. A structure naming its
      /// own ID passes.
      /// </summary>
      private void ValidateDownstreamOutletID(ICompositeOutletStructure cos)
      {
         IDictionary<string, int> outletStructIDCountMap = new Dictionary<string, int>(cos.Count);

         for (int i = 0; i < cos.Count; i++)
         {
            if (!String.IsNullOrEmpty(cos[i].OutletID) &&
                 !outletStructIDCountMap.ContainsKey(cos[i].OutletID.ToUpperInvariant()))
               outletStructIDCountMap.Add(cos[i].OutletID.ToUpperInvariant(), i);
         }

         // Downstream IDs must all exist
         for (int i = 0; i < cos.Count; i++)
         {
            string id = cos[i].DownstreamOutletID;

            if (id != null) id = id.ToUpperInvariant();
            // A downstream ID of TW in any letter case is taken as the tailwater and needs no
            // matching outlet.
            if (id != "TW" &&
                id != "Tailwater")
            {
               if (!string.IsNullOrEmpty(id))
               {
                  bool containsKey = outletStructIDCountMap.ContainsKey(id);

                  if (!containsKey)
                     AddUserNotification(2,
                                           NotificationLevel.Error,
                                           "OutletStructureDownstreamIDInvalid",
                                           "PreCalculationSource",
                                           ID,
                                           EngineInput.ActiveScenario);
               }
               else
               {
                  AddUserNotification(2,
                                           NotificationLevel.Error,
                                           "OutletStructureDownstreamIDInvalid",
                                           "PreCalculationSource",
                                           ID,
                                           EngineInput.ActiveScenario);
               }
            }
         }
      }

      /// <summary>
      /// A list made only of pumps or unsupported subtypes also leaves cos empty and raises this
      /// error; the message arguments are 1 and the lower-cased field label.
      /// </summary>
      private void ValidateStructureCount(string fieldLabel, ICompositeOutletStructure cos)
      {
         if (cos.Count == 0)
         {
            AddUserNotification(2,
                                 NotificationLevel.Error,
                                 "TableNoItem",
                                 "PreCalculationSource",
                                 ID,
                                 DomainDataSet.ScenarioManager.ActiveScenarioID,
                                 new object[] { 1, fieldLabel.ToLower() },
                                 new Unit[] { Unit.None, Unit.None },
                                 new string[2]);
         }
      }

      /// <summary>
      /// Set only in the constructor.
      /// </summary>
      protected IDataLoaderFactory DataReader { get; private set; }
      /// <summary>
      /// Per-type counters giving each outlet header its ordinal; the orifice, riser, weir and
      /// culvert counters go up for every row of their type, including rows later skipped.
      /// </summary>
      protected int OrificeCount { get; set; }
      protected int RiserCount { get; set; }
      protected int WeirCount { get; set; }
      protected int RatingTableCount { get; set; }
      protected int CulvertCount { get; set; }
      protected int VortexValveCount { get; set; }
   }
}
