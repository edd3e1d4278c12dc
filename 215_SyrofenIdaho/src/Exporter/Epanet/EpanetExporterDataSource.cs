/*
 * Narrows a domain-to-domain export to what the active scenario uses: alternative,
 * calculation-options, scenario and constituent ID requests each return at most one ID, and other
 * requests fall through to the base class. GetElementLabel turns an element ID into the key
 * written to INP output, either the ID itself or its label with spaces removed, warning once per
 * length limit when labels exceed 15 or 31 characters. The label field and flags are set in the
 * constructor and live for the whole export, and Close disposes deferred collections before the
 * base class closes.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Exporter.Epanet
{
	public sealed partial class EpanetExporterDataSource : DomainToDomainDataSourceBase
	{
		/// <summary>
		/// Collections whose disposal waits until Close, where each entry is cast to IDisposable.
		/// </summary>
		private IList m_delayedCollectionsToDispose;
		bool m_useLabelsAsINPKeys;
		bool m_isMDBImportedFromINP;
		IField m_labelFld;

		const int MaxLabelLengthPreV20012 = 15;
		const int MaxLabelLengthV20012 = 31;
		bool m_maxLabelLengthPreV20012Shown;
		bool m_maxLabelLengthV20012Shown;

		public EpanetExporterDataSource(IDomainDataSet domainDataSet, [MarshalAs(UnmanagedType.U1)]bool useLabelsAsINPKeys) 
			: base(domainDataSet)
		{
			m_delayedCollectionsToDispose = new ArrayList();

			m_useLabelsAsINPKeys = useLabelsAsINPKeys;

			m_maxLabelLengthPreV20012Shown = false;
			m_maxLabelLengthV20012Shown = false;

			// True when the pipe element type carries a field type named AddedForINPConversion.
			m_isMDBImportedFromINP = 
				DomainDataSet.DomainDataSetType().DomainElementType((int)DomainElementType.IdahoPipeElementManager).FieldTypeExists("AddedForINPConversion");
			// Fetched once for all modeling element types and reused by every GetElementLabel
			// call.
			m_labelFld = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.All, 0);
		}

		#region DomainToDomainDataSourceBase members

		/// <summary>
		/// Both alternative methods return a one-item collection holding the alternative of the
		/// given type that the active scenario uses.
		/// </summary>
		public sealed override HmIDCollection AlternativeIDs(string alternativeType)
		{
			HmIDCollection ids = new HmIDCollection();
			ids.Add(GetAlternativeID(DomainDataSet.ScenarioManager.ActiveScenarioID, alternativeType));
			return ids;
		}
		public sealed override HmIDCollection BaseAlternativeIDs(string alternativeType)
		{
			HmIDCollection ids = new HmIDCollection();
			ids.Add(GetAlternativeID(DomainDataSet.ScenarioManager.ActiveScenarioID, alternativeType));
			return ids;
		}
		/// <summary>
		/// subTypeID is matched against the numerical engine type IDs. The first match adds the
		/// active scenario's calculation options ID for that engine's name, and no match leaves the
		/// collection empty.
		/// </summary>
		public sealed override HmIDCollection ModelingElementIDs(ModelingElementType type, int subTypeID)
		{
			HmIDCollection ids = new HmIDCollection();

			Syrofen.Domain.NumericalEngineTypeCollection types =
				this.DomainDataSet.DomainDataSetType().NumericalEngineTypes();

			for (int i = 0; i < types.Count; i++)
			{
				Syrofen.Domain.INumericalEngineType t = types[i];
				if (t.Id == subTypeID)
				{
					ids.Add(GetCalculationOptionsID(DomainDataSet.ScenarioManager.ActiveScenarioID, t.Name));
					break;
				}
			}

			return ids;
		}
		public sealed override HmIDCollection BaseScenarioIDs()
		{
			HmIDCollection ids = new HmIDCollection();
			ids.Add(DomainDataSet.ScenarioManager.ActiveScenarioID);
			return ids;
		}
		/// <summary>
		/// Constituent requests return only the active constituent, or an empty collection when
		/// GetActiveConstituentID gives 0. Every other manager type goes to the base class.
		/// </summary>
		public sealed override HmIDCollection SupportElementIDs(IDictionary managerAttributes)
		{
			if (((string)managerAttributes["type"]).Equals("IdahoConstituent"))
			{
				HmIDCollection ids = new HmIDCollection();
				int constituentID = GetActiveConstituentID();
				if (constituentID != 0)
				{
					ids.Add(constituentID);
				}
				return ids;
			}
			return base.SupportElementIDs(managerAttributes);
		}

		public string GetElementLabel(int elementID)
		{
			if (m_useLabelsAsINPKeys)
			{
					string lbl = (string)m_labelFld.GetValue(elementID);
					
					//we used to replace spaces with underscores, now we just remove them
					lbl = lbl.Replace(" ", string.Empty);

					// Labels of 16 to 31 characters and labels over 31 characters each raise their
					// own warning the first time only, through the two Shown flags, and the label
					// is returned unchanged either way. For example, "Main Pipe 12" becomes
					// "MainPipe12" (10 characters) with no warning, while a 20-character label
					// warns once.
					if (lbl.Length > MaxLabelLengthPreV20012 && lbl.Length <= MaxLabelLengthV20012)
					{
						if (!m_maxLabelLengthPreV20012Shown)
						{
								//at version 2001.2 changed max label size from 15 to 31, so warn the user of behavior
								m_importer.AddWarningUserNotification(elementID,
									"hwde.warning.LabelLongerThanMaxLengthInEPANETPreV20012",
									new string[] { lbl }, "hwde.info.SourceKey");
								m_maxLabelLengthPreV20012Shown = true;
						}
					}
					else if (lbl.Length > MaxLabelLengthV20012)
					{
						if (!m_maxLabelLengthV20012Shown)
						{
							m_importer.AddWarningUserNotification(elementID,
								"hwde.warning.LabelLongerThanMaxLengthInEPANETV20012",
								new string[] { lbl }, "hwde.info.SourceKey");
							m_maxLabelLengthV20012Shown = true;
						}
					}
					return lbl;
			}
			else
			{
				// Without label keys the numeric ID is the key, so 42 becomes "42".
				return elementID.ToString();
			}
		}

		/// <summary>
		/// The list is emptied after disposal, so a second Close finds nothing left to dispose.
		/// </summary>
		public sealed override void Close() 
		{
			for (int i = 0; i < m_delayedCollectionsToDispose.Count; i++)
			{
				((IDisposable)m_delayedCollectionsToDispose[i]).Dispose();
			}
			m_delayedCollectionsToDispose.Clear();

			base.Close();
		}

		/// <summary>
		/// This source cannot create further data sources, and any call throws
		/// NotSupportedException.
		/// </summary>
		protected sealed override IDataSource NewDataSource()
		{
			throw new System.NotSupportedException();
		}
		#endregion
	}


}
