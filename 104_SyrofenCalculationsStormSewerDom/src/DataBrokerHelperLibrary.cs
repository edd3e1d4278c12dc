/*
 * Looks up, for one scenario of a domain data set, a node's top elevation, a link's start and stop
 * node IDs, and a link's start and stop inverts. Each public method first rebinds the static field
 * handles it needs and then reads values by element ID, so those handles reflect the dataset and
 * scenario of the latest call. GetStartAndStopInvert builds on GetStartAndStopIDs. It then picks
 * pressure pipe, lateral link or general link invert fields by the link's element type. The
 * handles are static and shared by every caller of the class.
 */
namespace Syrofen.Calculations.StormSewer.Domain
{
	public class DataBrokerHelperLibrary
	{
		#region Forked
		/// <summary>
		/// Static field handles that the Initialize methods rebind on each public call and read
		/// right afterward; a caller should rely on none of them between calls.
		/// </summary>
		private static Syrofen.Domain.IAlternativeField m_StartNodeIDField;
		private static Syrofen.Domain.IAlternativeField m_StopNodeIDField;
		private static Syrofen.Domain.IDomainField m_NodeInvertField, m_StartInvertField, m_StopInvertField;
		private static Syrofen.Domain.IDomainField m_SetInvertToStartField, m_SetInvertToStopField;
		private static Syrofen.Domain.IDomainField m_StartInvertPressurePipeField, m_StopInvertPressurePipeField;
		private static Syrofen.Domain.IDomainField m_StartInvertLateralLinkField, m_StopInvertLateralLinkField;
		private static Syrofen.Domain.IDomainField m_SetInvertToStartPressurePipeField, m_SetInvertToStopPressurePipeField;
		private static Syrofen.Domain.IDomainField m_SetInvertToStartLateralLinkField, m_SetInvertToStopLateralLinkField;
		private static Syrofen.Domain.IAlternativeField m_SetRimField, m_GroundElevationField, m_RimElevationField;

		/// <summary>
		/// Returns the node's ground elevation when its set-rim-to-ground flag is true, otherwise
		/// its stored rim elevation; for example, flag true, ground 105.2 and rim 106.0 return
		/// 105.2. The unboxing casts require GetValue to return a boxed bool and double.
		/// </summary>
		public static double GetTopOfNode(Syrofen.Domain.IDomainDataSet dataset, int elementID, int scenarioID)
		{
			// Must run before the reads below, since it points the three node fields at this
			// scenario's physical alternative.
			InitializeNodeFields(scenarioID, dataset);

			bool setRim = (bool) m_SetRimField.GetValue(elementID);

			if (setRim)
			{
				return (double) m_GroundElevationField.GetValue(elementID);
			}

			return (double) m_RimElevationField.GetValue(elementID);
		}

		/// <summary>
		/// Both IDs are read through the topology bindings made just before, so they come from the
		/// same scenario alternative.
		/// </summary>
		public static void GetStartAndStopIDs(Syrofen.Domain.IDomainDataSet dataset, int elementID, int scenarioID, out int startId, out int stopId)
		{
			InitializeIdFields(scenarioID, dataset);

			startId = (int) m_StartNodeIDField.GetValue(elementID);
			stopId = (int) m_StopNodeIDField.GetValue(elementID);
		}

		/// <summary>
		/// Returns the link's end node IDs along with its inverts, so a caller gets both from one
		/// call; the start invert comes from the upstream invert field and the stop invert from the
		/// downstream one.
		/// </summary>
		public static void GetStartAndStopInvert(Syrofen.Domain.IDomainDataSet dataset, int linkID, int scenarioID, out double startInvert, out double stopInvert, out int startID, out int stopID)
		{
			// Runs first so the ID outputs are set on every path, including the early returns
			// below.
			GetStartAndStopIDs(dataset, linkID, scenarioID, out startID, out stopID);
			InitializeInvertFields(scenarioID, dataset);

			// Pressure pipes and lateral links use their own invert handles, and any other element
			// type falls through to the general upstream and downstream fields at the end.
			if (dataset.DomainElementTypeID(linkID) == (int) Syrofen.Domain.DomainElementType.PressurePipeElementManager)
			{
				startInvert = (double) m_StartInvertPressurePipeField.GetValue(linkID);
				stopInvert = (double) m_StopInvertPressurePipeField.GetValue(linkID);
				return;
			}
			else if (dataset.DomainElementTypeID(linkID) == (int)Syrofen.Domain.DomainElementType.LateralLinkElementManager)
			{
				startInvert = (double)m_StartInvertLateralLinkField.GetValue(linkID);
				stopInvert = (double)m_StopInvertLateralLinkField.GetValue(linkID);
				return;
			}

			// Reached for every element type other than the two checked above.
			startInvert = (double)m_StartInvertField.GetValue(linkID);
			stopInvert = (double)m_StopInvertField.GetValue(linkID);
		}

		private static void InitializeNodeFields(int scenarioID, Syrofen.Domain.IDomainDataSet dataSet)
		{
			// The alternative ID comes from the scenario, so the same node can give different rim
			// values in different scenarios.
			int altid = GetAlternativeID(dataSet, scenarioID, Syrofen.Domain.AlternativeType.PhysicalAlternative);

			InitializeField(altid, dataSet, "Physical_SetRimToGroundElevation", Syrofen.Domain.AlternativeType.PhysicalAlternative, Syrofen.Domain.DomainElementType.BaseNodeElementManager, out m_SetRimField);
			InitializeField(altid, dataSet, "Physical_RimElevation", Syrofen.Domain.AlternativeType.PhysicalAlternative, Syrofen.Domain.DomainElementType.BaseNodeElementManager, out m_RimElevationField);
			InitializeField(altid, dataSet, "Physical_GroundElevation", Syrofen.Domain.AlternativeType.PhysicalAlternative, Syrofen.Domain.DomainElementType.BaseNodeElementManager, out m_GroundElevationField);
		}

		private static void InitializeIdFields(int scenarioID, Syrofen.Domain.IDomainDataSet dataset)
		{
			int altid = GetAlternativeID(dataset, scenarioID, Syrofen.Domain.AlternativeType.HMIDataSetTopologyAlternative);

			InitializeField(
				altid,
				dataset,
				"HMITopologyStartNodeID",
				Syrofen.Domain.AlternativeType.HMIDataSetTopologyAlternative,
				Syrofen.Domain.DomainElementType.BaseLinkElementManager,
				out m_StartNodeIDField);

			InitializeField(
				altid,
				dataset,
				"HMITopologyStopNodeID",
				Syrofen.Domain.AlternativeType.HMIDataSetTopologyAlternative,
				Syrofen.Domain.DomainElementType.BaseLinkElementManager,
				out m_StopNodeIDField);
		}

		/// <summary>
		/// These handles are bound through the element manager and the alternative named Physical
		/// rather than through a scenario alternative ID, so scenarioID takes no part in this
		/// binding.
		/// </summary>
		private static void InitializeInvertFields(int scenarioID, Syrofen.Domain.IDomainDataSet dataset)
		{
			InitializeDomainField(dataset, "Physical_InvertElevation", "Physical", Syrofen.Domain.DomainElementType.GravityNodeElementManager, out m_NodeInvertField);
			InitializeDomainField(dataset, "Physical_UpstreamInvert", "Physical", Syrofen.Domain.DomainElementType.BaseLinkElementManager, out m_StartInvertField);
			InitializeDomainField(dataset, "Physical_DownstreamInvert", "Physical", Syrofen.Domain.DomainElementType.BaseLinkElementManager, out m_StopInvertField);
			InitializeDomainField(dataset, "Physical_SetInvertToUpstream", "Physical", Syrofen.Domain.DomainElementType.BaseLinkElementManager, out m_SetInvertToStartField);
			InitializeDomainField(dataset, "Physical_SetInvertToDownstream", "Physical", Syrofen.Domain.DomainElementType.BaseLinkElementManager, out m_SetInvertToStopField);

			InitializeDomainField(dataset, "Physical_UpstreamInvert", "Physical", Syrofen.Domain.DomainElementType.BaseLinkElementManager, out m_StartInvertPressurePipeField);
			InitializeDomainField(dataset, "Physical_DownstreamInvert", "Physical", Syrofen.Domain.DomainElementType.BaseLinkElementManager, out m_StopInvertPressurePipeField);
			InitializeDomainField(dataset, "Physical_SetInvertToUpstream", "Physical", Syrofen.Domain.DomainElementType.BaseLinkElementManager, out m_SetInvertToStartPressurePipeField);
			InitializeDomainField(dataset, "Physical_SetInvertToDownstream", "Physical", Syrofen.Domain.DomainElementType.BaseLinkElementManager, out m_SetInvertToStopPressurePipeField);

			InitializeDomainField(dataset, "Physical_UpstreamInvert", "Physical", Syrofen.Domain.DomainElementType.LateralLinkElementManager, out m_StartInvertLateralLinkField);
			InitializeDomainField(dataset, "Physical_DownstreamInvert", "Physical", Syrofen.Domain.DomainElementType.LateralLinkElementManager, out m_StopInvertLateralLinkField);
			InitializeDomainField(dataset, "Physical_SetInvertToUpstream", "Physical", Syrofen.Domain.DomainElementType.LateralLinkElementManager, out m_SetInvertToStartLateralLinkField);
			InitializeDomainField(dataset, "Physical_SetInvertToDownstream", "Physical", Syrofen.Domain.DomainElementType.LateralLinkElementManager, out m_SetInvertToStopLateralLinkField);
		}
		/// <summary>
		/// Binds a field by name from the element manager of the given type under the named
		/// alternative; the cast throws InvalidCastException if the returned object is not an
		/// IDomainField.
		/// </summary>
		private static void InitializeDomainField(Syrofen.Domain.IDomainDataSet dataset, string fieldname, string alternativeName, Syrofen.Domain.DomainElementType domType, out Syrofen.Domain.IDomainField field)
		{
			field = (Syrofen.Domain.IDomainField) dataset.DomainElementManager((int) domType).DomainElementField(fieldname, alternativeName);
		}
		/// <summary>
		/// Binds through the field manager by name, alternative type, element type and a specific
		/// alternative ID, which ties the handle to one scenario's alternative.
		/// </summary>
		private static void InitializeField(
			int altid,
			Syrofen.Domain.IDomainDataSet dataset,
			string fieldname,
			Syrofen.Domain.AlternativeType altType,
			Syrofen.Domain.DomainElementType domType,
			out Syrofen.Domain.IAlternativeField field)
		{
			field = (Syrofen.Domain.IAlternativeField) dataset.FieldManager.AlternativeField(fieldname, (int) altType, (int) domType, altid);
		}

		/// <summary>
		/// Maps a scenario to the ID of its alternative of the given type; if the element is not an
		/// IScenario, the as cast yields null and the next line throws NullReferenceException.
		/// </summary>
		private static int GetAlternativeID(Syrofen.Domain.IDomainDataSet dataset, int scenarioID, Syrofen.Domain.AlternativeType alttype)
		{
			Syrofen.Domain.IScenario scenario = dataset.ScenarioManager.Element(scenarioID) as Syrofen.Domain.IScenario;

			return scenario.AlternativeID((int) alttype);
		}
		#endregion
	}
}
