using Syrofen.Support.Units;
using Syrofen.Support.User;

using Syrofen.ProjectWiseFacade;

using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;

namespace Syrofen.LoadBuilder.StormSewer.Domain
{
	//========================================================================
	/// <summary>
	/// Represents the FlowMonitoring Area load building method.
	/// </summary>
	public abstract class FlowMonitoringDistributionBase : LoadBuildMethodBase
	{
		#region Fields

		string m_strNodesLayer;
		string m_strNodeIDField;
		string m_strFlowMeter;
		string m_strUsageField;
		UnitConversionManager.UnitIndex m_UsageUnit;

		IFileProxy m_flowMonitoringLayerProxy;
		string m_flowMonitoringLayerPWPersistenceString;

		#endregion

		#region Methods

		/// <summary>
		/// Each product subclass supplies its own engine here. Every other step of building,
		/// storing and validating is shared and comes from this class.
		/// </summary>
		protected abstract Calculations.FlowMonitoringDistributionEngineBase NewFlowMonitoringDistributionEngine();

		//----------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="FlowMonitoringDistributionBase"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="manager">The manager.</param>
		public FlowMonitoringDistributionBase(int id, Framework.Manager.IElementListManager manager)
			: base(id, manager)
		{
		}

		//----------------------------------------------------------------
		/// <summary>
		/// News the initialized load build engine.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public override Calculations.ILoadBuildEngineMethod NewInitializedLoadBuildEngine(InputDataContext context)
		{
			// A fresh engine is built on every call, and the caller owns it. The layers opened
			// below are handed to the engine and are not disposed here, unlike in ValidateInput.
			Calculations.FlowMonitoringDistributionEngineBase engine = NewFlowMonitoringDistributionEngine();

			// NodeLayer
			Calculations.IDataLayer nodeLayer = context.ActiveEnumDataset.DataLayer(NodesLayer);
			engine.InitializeDemandNodeLayer(nodeLayer, NodeIDField);

			// FlowMeterLayer
			Calculations.IDataLayer FlowMeterLayer = context.ActiveEnumDataset.DataLayer(this.FlowMeterLayer);
			engine.InitializeFlowMeterLayer(FlowMeterLayer, UsageField, UsageFieldFlowUnit);

			// Project
			engine.InitializeProject(context.ActiveDomainDataSet);

			return engine;
		}

		//----------------------------------------------------------------
		/// <summary>
		/// Initializes the specified DS.
		/// </summary>
		/// <param name="ds">The DS.</param>
		/// <param name="dr">The dr.</param>
		public override void Initialize(System.Data.DataSet ds, System.Data.DataRow dr)
		{
			// The base row is read first. The matching row in this method's table is then located
			// by the same LoadID.
			base.Initialize(ds, dr);

			System.Data.DataTable dt = ds.Tables["FlowMonitoringDistributionModel"];
			// Find needs a primary key on the table. If no row has this LoadID it returns null,
			// and the reads below then throw.
			System.Data.DataRow FlowMonitoringDistributionRow = dt.Rows.Find(dr["LoadID"]);

			// The "FlowMeterLayer" column holds the serialized file reference, not the layer name.
			// Save writes the same value back.
			FlowMonitoringLayerPWPersistenceString = FlowMonitoringDistributionRow["FlowMeterLayer"] as string;
			NodesLayer = FlowMonitoringDistributionRow["NodesLayer"] as string;
			NodeIDField = FlowMonitoringDistributionRow["NodeIDField"] as string;
			UsageField = FlowMonitoringDistributionRow["UsageField"] as string;
			// The boxed column value must be unboxed as int before the enum cast. A DBNull here
			// throws, whereas the string columns above just become null.
			UsageFieldFlowUnit = (UnitConversionManager.UnitIndex)(int)FlowMonitoringDistributionRow["UsageFieldFlowUnit"];

			// The flow meter layer name is not restored from the row. It must be set again before
			// ValidateInput or NewInitializedLoadBuildEngine opens that layer.
			FlowMeterLayer = string.Empty;

			FlowMonitoringLayerProxy = GetProjectWiseProxy(FlowMonitoringLayerPWPersistenceString);
		}

		//----------------------------------------------------------------
		/// <summary>
		/// Saves the specified DS.
		/// </summary>
		/// <param name="ds">The DS.</param>
		public override void Save(System.Data.DataSet ds)
		{
			base.Save(ds);

			System.Data.DataTable dt = ds.Tables["FlowMonitoringDistributionModel"];

			System.Data.DataRow FlowMonitoringDistributionRow = dt.NewRow();

			// LoadID links this row to the base row. Initialize uses it to find the row again.
			FlowMonitoringDistributionRow["LoadID"] = this.ID;
			FlowMonitoringDistributionRow["FlowMeterLayer"] = FlowMonitoringLayerPWPersistenceString;
			FlowMonitoringDistributionRow["NodesLayer"] = NodesLayer;
			FlowMonitoringDistributionRow["NodeIDField"] = NodeIDField;
			FlowMonitoringDistributionRow["UsageField"] = UsageField;
			FlowMonitoringDistributionRow["UsageFieldFlowUnit"] = UsageFieldFlowUnit;

			// Each call adds a new row, so the table should not already hold one for this ID.
			dt.Rows.Add(FlowMonitoringDistributionRow);
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// Validates the input layers and the flow monitoring file.
		/// </summary>
		/// <param name="messageHandler">The message handler.</param>
		/// <param name="progressIndicator">The progress indicator.</param>
		/// <param name="context">The context.</param>
		/// <returns>True if the input is valid.</returns>
		public override bool ValidateInput(IMessageHandler messageHandler, IProgressIndicator progressIndicator, InputDataContext context)
		{
			// The using blocks dispose both layers on every return path, including the early
			// failures.
			using (Calculations.IDataLayer nodeLayer = context.ActiveEnumDataset.DataLayer(NodesLayer))
			using (Calculations.IDataLayer flowMeterLayer = context.ActiveEnumDataset.DataLayer(FlowMeterLayer))
			{
				// Node IDs are checked before the file, so a node failure skips the file currency
				// check.
				if (!Calculations.ValidationLibrary.VerifyFeatureClassIDs(context.ActiveDomainDataSet, nodeLayer, NodeIDField, context.NodeDomainElementTypeIDs, progressIndicator, messageHandler))
				{
					return false;
				}

				// With no proxy set, the file currency check is skipped and only the spatial
				// references decide the result.
				if (FlowMonitoringLayerProxy != null)
				{
					// Verify version of file
					if (!FlowMonitoringLayerProxy.EnsureFileIsUpToDate())
					{
						return false;
					}
				}

				return Calculations.ValidationLibrary.VerifySpatialReferences(new Calculations.IDataLayer[] { nodeLayer, flowMeterLayer }, true);
			}
		}

		#endregion

		#region Properties
		//----------------------------------------------------------------
		/// <summary>
		/// Gets or sets the NodesLayer.
		/// </summary>
		public string NodesLayer
		{
			get { return m_strNodesLayer; }
			set { m_strNodesLayer = value; }
		}

		//----------------------------------------------------------------
		/// <summary>
		/// Gets or sets the NodeIDField.
		/// </summary>
		public string NodeIDField
		{
			get { return m_strNodeIDField; }
			set { m_strNodeIDField = value; }
		}

		//----------------------------------------------------------------
		/// <summary>
		/// Gets or sets the FlowMeterLayer.
		/// </summary>
		public string FlowMeterLayer
		{
			get { return m_strFlowMeter; }
			set { m_strFlowMeter = value; }
		}

		//----------------------------------------------------------------
		/// <summary>
		/// Gets or sets the UsageField.
		/// </summary>
		public string UsageField
		{
			get { return m_strUsageField; }
			set { m_strUsageField = value; }
		}

		//----------------------------------------------------------------
		/// <summary>
		/// Gets or sets the UsageFieldFlowUnit
		/// </summary>
		public UnitConversionManager.UnitIndex UsageFieldFlowUnit
		{
			get { return m_UsageUnit; }
			set { m_UsageUnit = value; }
		}

		//----------------------------------------------------------------
		/// <summary>
		/// Gets the LoadBuilderMethod.
		/// </summary>
		public override LoadBuilderMethods LoadBuilderMethod
		{
			get { return LoadBuilderMethods.FlowMonitoringDistribution; }
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// FlowResultUnit: returns Usage Field Flow Units
		/// </summary>
		public override UnitConversionManager.UnitIndex FlowResultUnit
		{
			// Results are reported in the usage field's own unit, so no conversion happens here.
			get { return UsageFieldFlowUnit; }
		}

		//----------------------------------------------------------------
		/// <summary>
		/// Gets or sets the persistence string of the flow monitoring layer file.
		/// </summary>
		public string FlowMonitoringLayerPWPersistenceString
		{
			get { return m_flowMonitoringLayerPWPersistenceString; }
			set { m_flowMonitoringLayerPWPersistenceString = value; }
		}

		//----------------------------------------------------------------
		/// <summary>
		/// Gets or sets the FlowMonitoringLayerProxy.
		/// </summary>
		public IFileProxy FlowMonitoringLayerProxy
		{
			get { return m_flowMonitoringLayerProxy; }
			set { m_flowMonitoringLayerProxy = value; }
		}

		//--------------------------------------------------------------------
		private IFileProxy GetProjectWiseProxy(string projectWiseSerializedString)
		{
			IFileProxy projectWiseFacade = FileProxyFactory.CreateAndDeserialize(projectWiseSerializedString, false, false);
			return projectWiseFacade;
		}

		#endregion
	}
}
