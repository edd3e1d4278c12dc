/*
 * Copies a link's physical data from the element it was morphed from (PreviousLinkID in
 * PreviousLinkManager) to the element it became (LinkID in LinkManager). It only reads from
 * PreviousLinkID and only writes to LinkID. The friction method settings come from the active
 * scenario's calculation options. A real pressure pipe becomes a user-defined circular conduit
 * with the same diameter and converted roughness, and a virtual one gets the dummy conduit shape.
 * A conduit becomes a pressure pipe by building its section through the sewer data loader to get
 * an equivalent diameter, or a dummy-shaped conduit becomes a virtual pipe; other type pairs write
 * nothing.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Support.LandXML;
using Syrofen.Drawing.Control.Support;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Drawing.Domain;
using Syrofen.Network;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Domain.ModelingObjects.Dynamic;

namespace Syrofen.StormSewerProduct.Support.Actions.Drawing
{
	/// <summary>
	/// Action that runs after a link morph; the managers and IDs it needs are fixed at construction
	/// and it has no further inputs.
	/// </summary>
	public class PostMorphLinkAction : ActionBase<bool, IQueryGraphicalApplicationState>
	{
		/// <summary>
		/// previousID must identify an element of previousLinkManager and newLinkID an element of
		/// newLinkManager, since each ID is only used with its own manager.
		/// </summary>
		public PostMorphLinkAction(string name, IQueryGraphicalApplicationState applicationState, FieldDescriptor[] commonFieldDescriptors,
			IDomainElementManager previousLinkManager, IDomainElementManager newLinkManager, int previousID, int newLinkID) : base(name, applicationState)
		{
			FieldDescriptors = commonFieldDescriptors;
			PreviousLinkManager = previousLinkManager;
			LinkManager = newLinkManager;
            PreviousLinkID = previousID;
            LinkID = newLinkID;
		}


		#region ActionBase Members

		/// <summary>
		/// Writes go straight to the new link through IEditField.SetValue; the method returns true
		/// whichever branch, if any, ran.
		/// </summary>
		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
			IDomainDataSet domainDataSet = queryApplicationState.QueryCurrentProject<IDomainProject>().DomainDataSet;

            /// Handle PressurePipe to Conduit Morph
            IField conduitTypeField = null;
            IField conduitShapeField = null;
            IField diameterField = null;
            IField riseField = null;
            IField spanField = null;
            IUnitizedField roughnessLengthField = null;
            IField roughnessTypeField = null;
            EpaNetEngine_FrictionMethodEnum pipeFrictionMethod = EpaNetEngine_FrictionMethodEnum.ManningsType;
            HmFrictionMethodEnum hmFrictionMethod = HmFrictionMethodEnum.NoFriction;

            // The options manager supplies the field definitions and the active scenario supplies
            // the row ID, so the friction methods follow whichever scenario is active when the
            // action runs.
            ICalculationOptionsManager calculationOptionsManager = domainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            IScenario scenario = domainDataSet.ScenarioManager.Element(domainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
            int calculationOptionsID = scenario.CalculationOptionsID("IxsalioProductEngine");

            IField hmFrictionMethodField = calculationOptionsManager.CalculationOptionsField("HmFrictionMethod");
            IField pressureFrictionMethodField = calculationOptionsManager.CalculationOptionsField("PressureFrictionMethod");

            {
                // Read on every run, even for type pairs neither branch handles; it selects which
                // stored roughness value ConvertPressurePipeToConduitRoughness uses as its source.
                pipeFrictionMethod = (EpaNetEngine_FrictionMethodEnum)pressureFrictionMethodField.GetValue(calculationOptionsID);
            }
            
            // The pair is matched by element type names, so at most one of the two branches runs
            // per call.
            if ((PreviousLinkManager.DomainElementType().Name == "PressurePipe") && (LinkManager.DomainElementType().Name == "Conduit"))
            {
                // The virtual flag is read from the old pressure pipe and decides between copying
                // real geometry and marking the conduit as a dummy.
                IEditField isVirtualField = PreviousLinkManager.DomainElementField("Physical_IsVirtual", "Physical") as IEditField;
                bool isVirtual = (bool)isVirtualField.GetValue(PreviousLinkID);
                
                // A real pipe becomes a user-defined circular conduit whose diameter is copied
                // unchanged, e.g. a Physical_PipeDiameter of 0.6 is written as ConduitDiameter
                // 0.6.
                if (!isVirtual)
                {
                    conduitTypeField = LinkManager.DomainElementField("ConduitType", "Physical");
                    conduitShapeField = LinkManager.DomainElementField("ConduitShape", "Physical");
                    diameterField = LinkManager.DomainElementField("ConduitDiameter", "Physical");
                    IUnitizedField pressurePipeDiameterFieldField = PreviousLinkManager.DomainElementField("Physical_PipeDiameter", "Physical") as IUnitizedField;

                    ((IEditField)conduitTypeField).SetValue(LinkID, (int)ConduitTypeEnum.UserDefined);
                    ((IEditField)conduitShapeField).SetValue(LinkID, (int)ConduitShapeEnum.CircularConduitType);
                    ((IEditField)diameterField).SetValue(LinkID, pressurePipeDiameterFieldField.GetDoubleValue(PreviousLinkID));

                    hmFrictionMethod = (HmFrictionMethodEnum)hmFrictionMethodField.GetValue(calculationOptionsID);

                    // Roughness is converted after the geometry is set, with the source column
                    // chosen by the pressure friction method rather than the conduit one.
                    ConvertPressurePipeToConduitRoughness(pipeFrictionMethod);
                }
                else
                {
                    // Virtual Pressure Pipe Morphing to Conduit
                    conduitTypeField = LinkManager.DomainElementField("ConduitType", "Physical");
                    // Only type and the dummy shape are set; the Conduit-to-PressurePipe branch
                    // checks this same dummy shape to set the virtual flag again, so a morph back
                    // keeps the pipe virtual.
                    conduitShapeField = LinkManager.DomainElementField("ConduitShape", "Physical");
                    ((IEditField)conduitTypeField).SetValue(LinkID, (int)ConduitTypeEnum.UserDefined);
                    ((IEditField)conduitShapeField).SetValue(LinkID, (int)ConduitShapeEnum.DummyConduitType);
                }

            }

            /// Handle Conduit to PressurePipe Morph
            if ((PreviousLinkManager.DomainElementType().Name == "Conduit") && (LinkManager.DomainElementType().Name == "PressurePipe"))
            {

                // DataLoader
                INumericalEngineInput numericalEngineInputTemp = new GenericNumericalEngineInput(domainDataSet);
                // Temporary engine input bound to the active scenario with an empty ID array; it
                // only serves to build the data loader whose conduit reader does the section and
                // friction lookups below.
                numericalEngineInputTemp.SetActiveScenario(domainDataSet.ScenarioManager.ActiveScenarioID, new int[0]);

                INumericalEngine gvfPressureEngine = domainDataSet.NumericalEngine("GVFPressureEngine");
                // The GVF pressure engine is handed to the loader cast to its loading-progress
                // interface.
                Syrofen.Calculations.Zendadex.SewerEngineDataLoader dataLoader = new Syrofen.Calculations.Zendadex.SewerEngineDataLoader(
                    numericalEngineInputTemp, gvfPressureEngine as Syrofen.Calculations.StormSewer.IGVFPressureEngineLoadingProgress, null);
                Syrofen.Calculations.Zendadex.SewerConduitDataReader conduitDataReader =
                    (Syrofen.Calculations.Zendadex.SewerConduitDataReader)dataLoader.ConduitDataReader;
                // The batch field reader is initialized before GetFrictionMethod and the load and
                // read calls below use this reader.
                conduitDataReader.InitializeConduitBatchFieldDataReader();

                // All conduit geometry and roughness fields are taken from the old element's
                // manager, because the new pressure pipe does not carry them.
                conduitTypeField = PreviousLinkManager.DomainElementField("ConduitType", "Physical");
                conduitShapeField = PreviousLinkManager.DomainElementField("ConduitShape", "Physical");
                diameterField = PreviousLinkManager.DomainElementField("ConduitDiameter", "Physical");
                riseField = PreviousLinkManager.DomainElementField("ConduitRise", "Physical");
                spanField = PreviousLinkManager.DomainElementField("ConduitSpan", "Physical");
                roughnessLengthField = null;
                roughnessTypeField = PreviousLinkManager.DomainElementField("RoughnessType", "Physical");

                // The conduit friction method selects both the IFrictionMethod used to build the
                // section and the roughness column read for it, e.g. Mannings pairs
                // Mannings.Instance with Physical_ManningsN.
                hmFrictionMethod = conduitDataReader.GetFrictionMethod();

                IFrictionMethod frictionMethod = null;
                switch (hmFrictionMethod)
                {
                    case HmFrictionMethodEnum.Mannings:
                        frictionMethod = Mannings.Instance;
                        roughnessLengthField = PreviousLinkManager.DomainElementField("Physical_ManningsN", "Physical") as IUnitizedField;
                        break;
                    case HmFrictionMethodEnum.DarcyWeisbach:
                        // Darcy-Weisbach is built here with a SwameeJain solver, while the other
                        // three methods use shared Instance objects.
                        frictionMethod = new DarcyWeisbach(new SwameeJain(true));
                        roughnessLengthField = PreviousLinkManager.DomainElementField("Physical_DarcyWeisbachE", "Physical") as IUnitizedField;
                        break;
                    case HmFrictionMethodEnum.HazenWilliams:
                        frictionMethod = Syrofen.Hydraulics.FrictionMethods.HazenWilliams.Instance;
                        roughnessLengthField = PreviousLinkManager.DomainElementField("Physical_HazenWilliamsC", "Physical") as IUnitizedField;
                        break;
                    case HmFrictionMethodEnum.Kutters:
                        frictionMethod = Kutters.Instance;
                        roughnessLengthField = PreviousLinkManager.DomainElementField("Physical_KuttersN", "Physical") as IUnitizedField;
                        break;
                }

                // The conduit object carries the old link's ID so the reader fills in the section
                // for that element.
                GVFConduit gvfConduit = new GVFConduit();
                gvfConduit.HmiID = PreviousLinkID;
                ConduitTypeEnum conduitType = (ConduitTypeEnum)conduitTypeField.GetValue(PreviousLinkID);
                ConduitShapeEnum conduitShape = (ConduitShapeEnum)conduitShapeField.GetValue(PreviousLinkID);

                // A one-element ID collection is used because the reader's methods take ID-keyed
                // dictionaries rather than single values.
                HmIDCollection ids = new HmIDCollection();
                ids.Add(PreviousLinkID);
                IHmIDToObjectDictionary conduitShapeDict = conduitShapeField.GetValues(ids) as IHmIDToObjectDictionary;
                IHmIDToDoubleDictionary diameterDict = diameterField.GetValues(ids) as IHmIDToDoubleDictionary;
                IHmIDToDoubleDictionary riseDict = riseField.GetValues(ids) as IHmIDToDoubleDictionary;
                IHmIDToDoubleDictionary spanDict = spanField.GetValues(ids) as IHmIDToDoubleDictionary;
                IHmIDToDoubleDictionary roughnessLengthDict = roughnessLengthField.GetValues(ids) as IHmIDToDoubleDictionary;
                RoughnessTypeEnum roughnessType = (RoughnessTypeEnum)roughnessTypeField.GetValue(PreviousLinkID);
                bool isOrificeCalcNeeded = false;

                // A dummy-shaped conduit transfers no diameter or roughness; only the virtual flag
                // is set on the new pipe.
                if (conduitShape != ConduitShapeEnum.DummyConduitType)
                {
                    // Special handling for user defined conduits
                    if (conduitType == ConduitTypeEnum.UserDefined)
                    {
                        // User-defined conduits build their section from the stored shape,
                        // diameter, rise, span and roughness; other conduit types go through
                        // ReadCatalogConduit, which receives gvfConduit by ref.
                        conduitDataReader.LoadUserdefinedConduit(PreviousLinkID, gvfConduit, conduitType, true, conduitShapeDict,
                            diameterDict, riseDict, spanDict, frictionMethod, roughnessType, roughnessLengthDict, ref isOrificeCalcNeeded);
                    }
                    else
                    {
                        conduitDataReader.ReadCatalogConduit(PreviousLinkID, conduitShapeDict, ref gvfConduit,
                            DomainElementType.ConduitElementManager, frictionMethod, true);
                    }

                    // Starts at 0, so if no section was built the pipe's diameter is written as 0.
                    double equivalentDiameter = 0;
                    if (gvfConduit != null && gvfConduit.ConduitSection != null)
                    {
                        // The equivalent diameter turns the conduit section into the single
                        // circular size that Physical_PipeDiameter holds.
                        equivalentDiameter = gvfConduit.ConduitSection.ComputeEquivalentDiameter();
                    }

                    IEditField pressurePipeDiameterField = LinkManager.DomainElementField("Physical_PipeDiameter", "Physical") as IEditField;
                    pressurePipeDiameterField.SetValue(LinkID, equivalentDiameter);

                    // The conduit friction method is passed on, so the roughness source matches
                    // the column used to build the section.
                    ConvertConduitToPressurePipeRoughness(hmFrictionMethod);
                }
                else
                {
                    IEditField isVirtual = LinkManager.DomainElementField("Physical_IsVirtual", "Physical") as IEditField;
                    isVirtual.SetValue(LinkID, true);
                }



            }

			return true;
		}

        /// <summary>
        /// Reads one roughness value from the old pipe, turns it into Manning's n, and writes all
        /// four roughness forms on the new conduit from that n. Example with HazenWilliamsType: C
        /// is read from Physical_HazenWilliamsC, converted to n, and the conduit gets e, C and
        /// Kutter's n derived from n, so its C is a round trip through n rather than a direct copy.
        /// For a method with no case below, nothing is written.
        /// </summary>
        private void ConvertPressurePipeToConduitRoughness(EpaNetEngine_FrictionMethodEnum fromFrictionMethod)
        {
            IUnitizedField manningsNPressurePipeUnitizedField = PreviousLinkManager.DomainElementField("Physical_ManningsN", "Physical") as IUnitizedField;
            IUnitizedField darcyWeisbachEPressurePipeUnitizedField = PreviousLinkManager.DomainElementField("Physical_DarcyWeisbachE", "Physical") as IUnitizedField;
            IUnitizedField hazenWilliamsCPressurePipeUnitizedField = PreviousLinkManager.DomainElementField("Physical_HazenWilliamsC", "Physical") as IUnitizedField;
            IUnitizedField kuttersNPressurePipeUnitizedField = PreviousLinkManager.DomainElementField("Physical_KuttersN", "Physical") as IUnitizedField;

            IEditField manningsNConduitUnitizedField = LinkManager.DomainElementField("Physical_ManningsN", "Physical") as IEditField;
            IEditField darcyWeisbachEConduitUnitizedField = LinkManager.DomainElementField("Physical_DarcyWeisbachE", "Physical") as IEditField;
            IEditField hazenWilliamsCConduitUnitizedField = LinkManager.DomainElementField("Physical_HazenWilliamsC", "Physical") as IEditField;
            IEditField kuttersNConduitUnitizedField = LinkManager.DomainElementField("Physical_KuttersN", "Physical") as IEditField;

            switch (fromFrictionMethod)
            {
                case EpaNetEngine_FrictionMethodEnum.DarcyWeisbachType:
                    {
                        double mannings = RoughnessConversionLibrary.GetManningsNFromDarcyWeisbachE(darcyWeisbachEPressurePipeUnitizedField.GetDoubleValue(PreviousLinkID));
                        darcyWeisbachEConduitUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetDarcyWeisbachEFromManningsN(mannings));
                        hazenWilliamsCConduitUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetHazenWilliamsCFromManningsN(mannings));
                        kuttersNConduitUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetKuttersNFromManningsN(mannings));
                        manningsNConduitUnitizedField.SetValue(LinkID, mannings);
                    }
                    break;
                case EpaNetEngine_FrictionMethodEnum.HazenWilliamsType:
                    {
                        double mannings = RoughnessConversionLibrary.GetManningsNFromHazenWilliamsC(hazenWilliamsCPressurePipeUnitizedField.GetDoubleValue(PreviousLinkID));
                        darcyWeisbachEConduitUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetDarcyWeisbachEFromManningsN(mannings));
                        hazenWilliamsCConduitUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetHazenWilliamsCFromManningsN(mannings));
                        kuttersNConduitUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetKuttersNFromManningsN(mannings));
                        manningsNConduitUnitizedField.SetValue(LinkID, mannings);
                    }
                    break;

                case EpaNetEngine_FrictionMethodEnum.ManningsType:
                    {
                        // With Manning's as source no conversion into n is needed; n is copied as
                        // it is and the other three forms are derived from it.
                        double mannings = manningsNPressurePipeUnitizedField.GetDoubleValue(PreviousLinkID);
                        darcyWeisbachEConduitUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetDarcyWeisbachEFromManningsN(mannings));
                        hazenWilliamsCConduitUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetHazenWilliamsCFromManningsN(mannings));
                        kuttersNConduitUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetKuttersNFromManningsN(mannings));
                        manningsNConduitUnitizedField.SetValue(LinkID, mannings);
                    }
                    break;
            }

        }

        /// <summary>
        /// Same conversion in the other direction: the conduit friction method picks the source
        /// column, the value becomes Manning's n, and all four roughness fields of the new pressure
        /// pipe are written from that n.
        /// </summary>
        private void ConvertConduitToPressurePipeRoughness(HmFrictionMethodEnum fromFrictionMethod)
        {
            IUnitizedField manningsNConduitUnitizedField = PreviousLinkManager.DomainElementField("Physical_ManningsN", "Physical") as IUnitizedField;
            IUnitizedField darcyWeisbachEConduitUnitizedField = PreviousLinkManager.DomainElementField("Physical_DarcyWeisbachE", "Physical") as IUnitizedField;
            IUnitizedField hazenWilliamsCConduitUnitizedField = PreviousLinkManager.DomainElementField("Physical_HazenWilliamsC", "Physical") as IUnitizedField;
            IUnitizedField kuttersNConduitUnitizedField = PreviousLinkManager.DomainElementField("Physical_KuttersN", "Physical") as IUnitizedField;

            IEditField manningsNPressurePipeUnitizedField = LinkManager.DomainElementField("Physical_ManningsN", "Physical") as IEditField;
            IEditField darcyWeisbachEPressurePipeUnitizedField = LinkManager.DomainElementField("Physical_DarcyWeisbachE", "Physical") as IEditField;
            IEditField hazenWilliamsCPressurePipeUnitizedField = LinkManager.DomainElementField("Physical_HazenWilliamsC", "Physical") as IEditField;
            IEditField kuttersNPressurePipeUnitizedField = LinkManager.DomainElementField("Physical_KuttersN", "Physical") as IEditField;

            switch (fromFrictionMethod)
            {
                case HmFrictionMethodEnum.DarcyWeisbach:
                    {
                        double mannings = RoughnessConversionLibrary.GetManningsNFromDarcyWeisbachE(darcyWeisbachEConduitUnitizedField.GetDoubleValue(PreviousLinkID));
                        darcyWeisbachEPressurePipeUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetDarcyWeisbachEFromManningsN(mannings));
                        hazenWilliamsCPressurePipeUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetHazenWilliamsCFromManningsN(mannings));
                        kuttersNPressurePipeUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetKuttersNFromManningsN(mannings));
                        manningsNPressurePipeUnitizedField.SetValue(LinkID, mannings);
                    }
                    break;
                case HmFrictionMethodEnum.HazenWilliams:
                    {
                        double mannings = RoughnessConversionLibrary.GetManningsNFromHazenWilliamsC(hazenWilliamsCConduitUnitizedField.GetDoubleValue(PreviousLinkID));
                        darcyWeisbachEPressurePipeUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetDarcyWeisbachEFromManningsN(mannings));
                        hazenWilliamsCPressurePipeUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetHazenWilliamsCFromManningsN(mannings));
                        kuttersNPressurePipeUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetKuttersNFromManningsN(mannings));
                        manningsNPressurePipeUnitizedField.SetValue(LinkID, mannings);
                    }
                    break;
                case HmFrictionMethodEnum.Kutters:
                    {
                        double mannings = RoughnessConversionLibrary.GetManningsNFromKuttersN(kuttersNConduitUnitizedField.GetDoubleValue(PreviousLinkID));
                        darcyWeisbachEPressurePipeUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetDarcyWeisbachEFromManningsN(mannings));
                        hazenWilliamsCPressurePipeUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetHazenWilliamsCFromManningsN(mannings));
                        kuttersNPressurePipeUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetKuttersNFromManningsN(mannings));
                        manningsNPressurePipeUnitizedField.SetValue(LinkID, mannings);
                    }
                    break;
                case HmFrictionMethodEnum.Mannings:
                    {
                        double mannings = manningsNConduitUnitizedField.GetDoubleValue(PreviousLinkID);
                        darcyWeisbachEPressurePipeUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetDarcyWeisbachEFromManningsN(mannings));
                        hazenWilliamsCPressurePipeUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetHazenWilliamsCFromManningsN(mannings));
                        kuttersNPressurePipeUnitizedField.SetValue(LinkID, RoughnessConversionLibrary.GetKuttersNFromManningsN(mannings));
                        manningsNPressurePipeUnitizedField.SetValue(LinkID, mannings);
                    }
                    break;
            }

        }

		#region Properties

		private FieldDescriptor[] FieldDescriptors { get; set; }
        /// <summary>
        /// Values are only read through PreviousLinkManager at PreviousLinkID and only written
        /// through LinkManager at LinkID.
        /// </summary>
        private IDomainElementManager PreviousLinkManager { get; set; }
        private IDomainElementManager LinkManager { get; set; }
        private int PreviousLinkID { get; set; }
        private int LinkID { get; set; }
		#endregion

		#endregion
	}

}
