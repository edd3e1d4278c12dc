/*
 * Exports load-build results as customer elements. Export creates a fresh status manager, and only
 * when a customer type is set and the method is meter-based does it call ExportCustomers.
 * ExportCustomers reads the billing meter layer row by row. For each row whose customer ID value
 * is in the result's meter map, it reuses the linked customer of the configured type or adds and
 * links a new one. It then copies the mapped external columns and points the customer at its meter
 * node. Added and updated counts go to the summary section, and the progress task is ended even on
 * failure.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;

using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;

using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Calculations;

namespace Syrofen.LoadBuilder.Adapting
{
	public class LoadBuilderCompleteEditorModel: LoadBuilderCompleteEditorModelBase
	{
		public LoadBuilderCompleteEditorModel(string astringName, IDisconnectedElementManager amanager, LoadBuildMethodBase loadBuild, InputDataContext acontext, NumericPresentationManager anpm)
			: base(astringName, amanager, loadBuild, acontext, anpm)
		{
		}

		public override bool Export(LoadBuildResult aresults, Syrofen.Support.User.IProgressIndicator aindicator, string productLabel)
		{
			// ExportCustomers reaches this manager through the base StatusManager property, so it
			// must be created before ExportCustomers runs.
			m_managerStatus = new StatusManager(
					TextManager.Current["hl.info.LoadBuilderTitle", productLabel],
					"",
					aindicator);

			// With no customer type, or a method that is not meter-based, nothing is exported and
			// the call still reports success.
			if (Context.CustomerType == null || !(LoadBuilderMethod is LoadBuildMeterMethodBase))
				return true;

			ExportCustomers(aresults);

            // Both paths return true; exceptions thrown by ExportCustomers propagate to the
            // caller.
            return true;
        }
		/// <summary>
		/// The base class uses this id to choose the alternative manager that supplies the
		/// alternative choice lists.
		/// </summary>
		protected override int GetAlternativeTypeID()
		{
			return 0;
		}

		protected void ExportCustomers(LoadBuildResult results)
		{
			// Both casts throw InvalidCastException if the results or the method are of another
			// kind.
			LoadBuildDemandResult resultsDemands = (LoadBuildDemandResult)results;
			LoadBuildMeterMethodBase methodbase = (LoadBuildMeterMethodBase)LoadBuilderMethod;

			if (!methodbase.ImportMetersAsCustomers)
				return;

			ModelingElementType elementtype;
			IModelingElementManager customermanager = null;

			if (Context.CustomerType is ISupportElementType)
			{
				// The customer type decides both the manager that creates and edits customers and
				// the element kind used later to filter GIS-linked IDs.
				customermanager = Context.ActiveDomainDataSet.SupportElementManager(Context.CustomerType.Name);
				elementtype = ModelingElementType.SupportElement;
			}
			else if (Context.CustomerType is IDomainElementType)
			{
				customermanager = Context.ActiveDomainDataSet.DomainElementManager(Context.CustomerType.Name);
				elementtype = ModelingElementType.DomainElement;
			}
			else
			{
				// A customer type that is neither a support nor a domain element type cannot be
				// exported.
				throw new ArgumentException();
			}

			FieldCollection fieldsall = customermanager.SupportedFields();
			// Only editable fields are indexed by name; if two fields share a name, the later one
			// wins.
			Dictionary<string, IEditField> fieldsDictionary = new Dictionary<string, IEditField>(fieldsall.Count);

			foreach (IField field in fieldsall)
			{
				if(field is IEditField)
					fieldsDictionary[field.Name] = (IEditField)field;
			}

			IDomainDataSetGISIDLinks gisidlinks = (IDomainDataSetGISIDLinks)Context.ActiveDomainDataSet;

			using (IDataLayer datalayer = Context.ActiveEnumDataset.DataLayer(methodbase.BillingMeterLayer))
			{
				bool freplacelabel = false;
				List<CustomerFieldMapping> fieldsmapped = new List<CustomerFieldMapping>(methodbase.CustomerFieldMappingManager.Count);

				foreach (CustomerFieldMapping customer in methodbase.CustomerFieldMappingManager.Elements())
				{
					// Mappings with no external column name are ignored.
					if (!string.IsNullOrEmpty(customer.ExternalFieldName))
					{
						// A mapping that has only a field id is resolved against the supported
						// fields, and the found field is stored back on the mapping; an id of 0
						// means no field.
						if (customer.CustomerField == null && customer.CustomerFieldId != 0)
						{
							foreach (IField field in fieldsall)
							{
								if (field.Id == customer.CustomerFieldId)
								{
									customer.CustomerField = field;
									break;
								}
							}
						}

						// A mapping whose field cannot be resolved is skipped.
						if (customer.CustomerField == null)
							continue;
						// If any mapping writes the Label field, the GIS ID is not also written to
						// Label, so the mapped value is kept.
						if(customer.CustomerField.Name == "Label")
							freplacelabel = true;
						fieldsmapped.Add(customer);

					}
				}

				StatusManager.ProgressIndicator.AddTask(TextManager.Current["ProcessCustomersTask"]);
				StatusManager.ProgressIndicator.IncrementTask();
				// One progress step is counted per feature in the layer, including rows that are
				// not in the results.
				StatusManager.ProgressIndicator.BeginTask(datalayer.FeatureCount);

				int intaddedCount = 0;
				int intupdatedCount = 0;
				try
				{
					IEditField fieldlabel = (IEditField)customermanager.ModelingElementField("Label");

					// Go through the datalayer and pull out the stuff that we need (those meters in the results)
					while (datalayer.MoveNext())
					{
						object objCustomerGISID = datalayer.GetObjectValue(methodbase.CustomerIDField);
						StatusManager.ProgressIndicator.IncrementStep();

						int intMeterID;
						// Rows whose customer ID value is not a key of the map are skipped; the
						// value found is used as the meter node id.
						if (resultsDemands.MeterIDToNodeIDMap.TryGetValue(objCustomerGISID, out intMeterID))
						{
							int intCustomerID = 0;
							IEditField fieldParentNodeID;

							if (objCustomerGISID != null)
							{
								string stringCustomerGISID = objCustomerGISID.ToString();

								HmIDCollection collectionids = gisidlinks.GetElementIDsForGISID(stringCustomerGISID);

								// Example: if the GIS ID links to elements 12 and 40, and 12 is of
								// another element kind or type id, then customer 40 is chosen and
								// counted as updated.
								foreach (int intid in collectionids)
								{
									if (Context.ActiveDomainDataSet.ModelingElementType(intid) == elementtype)
									{
										if (elementtype == ModelingElementType.SupportElement && Context.ActiveDomainDataSet.SupportElementTypeID(intid) != Context.CustomerType.Id)
												continue;
										if (elementtype == ModelingElementType.DomainElement && Context.ActiveDomainDataSet.DomainElementTypeID(intid) != Context.CustomerType.Id)
												continue;

										intCustomerID = intid;
										break;
									}
								}

								// When no linked customer matches, a new one is added and linked
								// to this GIS ID.
								if (intCustomerID == 0)
								{
									intCustomerID = customermanager.Add();
									intaddedCount++;
									System.Collections.Specialized.StringCollection collectionidstrings = new System.Collections.Specialized.StringCollection();
									collectionidstrings.Add(stringCustomerGISID);
									gisidlinks.AddGISIDsToElementID(intCustomerID, collectionidstrings);
								}
								else
									intupdatedCount++;

								if (!freplacelabel)
									fieldlabel.SetValue(intCustomerID, stringCustomerGISID);
							}
							else
							{
								intCustomerID = customermanager.Add();
								intaddedCount++;
							}

							// Those fields mapped in the fieldsmapped
							foreach (CustomerFieldMapping customer in fieldsmapped)
							{
								IEditField fieldCustomer;
								// A mapped field that is not an editable supported field is
								// skipped silently.
								if (fieldsDictionary.TryGetValue(customer.CustomerField.Name, out fieldCustomer))
								{
									// Set those fields
									object objFieldValue = datalayer.GetObjectValue(customer.ExternalFieldName);
									fieldCustomer.SetValue(intCustomerID, objFieldValue);
								}
							}
							// Point to the meter
							if (Context.CustomerAssociatedNodeIDFieldType != null)
							{
								// The indexer throws KeyNotFoundException unless the
								// associated-node field is among the editable supported fields.
								fieldParentNodeID = fieldsDictionary[Context.CustomerAssociatedNodeIDFieldType.Name];
								// It may have been deleted
								if (!Context.ActiveDomainDataSet.Exists(intMeterID) || Context.ActiveDomainDataSet.ModelingElementType(intMeterID) != ModelingElementType.DomainElement)
								{
									fieldParentNodeID.SetValue(intCustomerID, null);
								}
								else
								{
									fieldParentNodeID.SetValue(intCustomerID, intMeterID);
								}
							}
						}
					}
					
					// Update status manager
					if (!StatusManager.StatisticsManager.Sections.Contains("summary"))
					{
						// The summary section is created on first use and reused on later exports.
						StatusManager.StatisticsManager.Sections.Add("summary", new StatisticsSection(TextManager.Current["summary"]));				
					}

					StatisticsSection sectionSummary = (StatisticsSection)StatusManager.StatisticsManager.Sections["summary"];
					// A count is written only when it is above zero.
					if (intaddedCount > 0)
					{
						sectionSummary.SetItemCount(TextManager.Current["NumberCustomersCreated"], intaddedCount);
					}

					if (intupdatedCount > 0)
					{
						sectionSummary.SetItemCount(TextManager.Current["NumberCustomersUpdated"], intupdatedCount);
					}
				}
				finally
				{
					// Ends the task begun before the loop, even when the loop throws.
					StatusManager.ProgressIndicator.EndTask();
				}
			}
		}
	}
}
