/*
 * Keeps a list of hydrant flow curve entries, each with a label, element id, nominal flow and
 * interval count, and moves them to and from XML storage. Write emits a Count attribute and then
 * one Element.N node per entry. Read takes that count, adds one entry per step and fills it from
 * the next content node, so the attribute names in the two methods must change together. New
 * entries get a generated label, a flow of 1000 and 10 intervals, and InitializeFields exposes
 * five fields.
 */
using System;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
	public class HydrantFlowCurveElementManager : GeneralCurveElementManagerBase
	{
		/// <summary>
		/// Value returned by Id: the constructor sets 100003 and ResetID replaces it with 49, so Id
		/// depends on whether ResetID has been called.
		/// </summary>
		private int m_intID;

		public HydrantFlowCurveElementManager()
		{
			m_intID = 100003;
		}

		public void ResetID()
		{
			m_intID = 49;
		}

		public override FieldCollection SupportedFields()
		{
			InitializeFields();
			return Fields;
		}

		public override void Write(Syrofen.Support.Storage.IStorageWriteStream astream)
		{
			// The explicit cast means a stream that is not an IStorageXmlWriteStream throws
			// InvalidCastException before anything is written.
			IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;
			stream.WriteAttribute("Count", Count);
			for (int i = 0; i < Count; i++)
			{
				HydrantFlowCurveElement element = (HydrantFlowCurveElement)Elements()[i];
				// Node names use the invariant culture so the index digits do not vary with
				// locale; Read does not match these names and simply walks the nodes in order.
				stream.WriteStartElement("Element." + i.ToString(CultureInfo.InvariantCulture));
				stream.WriteAttribute("Label", element.Label);
				stream.WriteAttribute("ElementId", element.ElementId);
				stream.WriteAttribute("NominalHydrantFlow", element.NominalHydrantFlow);
				stream.WriteAttribute("NumberOfIntervals", element.NumberOfIntervals);
				stream.WriteEndElement();
			}
		}

		public override void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;
			int intCount = stream.ReadIntAttribute("Count", 0);
			for (int i = 0; i < intCount; i++)
			{
				// Add is called before the node check, once per counted entry, so the number of
				// additions equals the stored Count even if the nodes run out.
				HydrantFlowCurveElement element = (HydrantFlowCurveElement)Add(new object[0]);
				if (stream.NextContentNode())
				{
					element.Label = stream.ReadStringAttribute("Label", String.Empty);
					element.ElementId = stream.ReadIntAttribute("ElementId", 0);
					// Missing attributes fall back to a flow of 1000 and 10 intervals, the same
					// values SetDefaultValues gives a new entry.
					element.NominalHydrantFlow = stream.ReadDoubleAttribute("NominalHydrantFlow", 1000.0);
					element.NumberOfIntervals = stream.ReadIntAttribute("NumberOfIntervals", 10);
				}
			}
		}

		public override Type ElementType
		{
			get { return typeof(HydrantFlowCurveElement); }
		}

		public override int Id
		{
			get { return m_intID; }
		}

		public override int Version
		{
			get { return 1; }
		}

		public override bool LazyRead
		{
			get { return false; }
		}

		public override string Name
		{
			get { return "HydrantFlowCurveElementManager"; }
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			return new HydrantFlowCurveElement();
		}

		protected override void SetDefaultValues(int aiPosition)
		{
			((HydrantFlowCurveElement)(Elements()[aiPosition])).Label = FindNextLabel();
			((HydrantFlowCurveElement)(Elements()[aiPosition])).NominalHydrantFlow = 1000;
			((HydrantFlowCurveElement)(Elements()[aiPosition])).NumberOfIntervals = 10;
		}

		protected override void InitializeFields()
		{
			// The five fields are added only when InitializeFieldsArray returns true;
			// SupportedFields calls this method on every request.
			if (InitializeFieldsArray())
			{
				Fields.Add(new ObjectListAttributeModel(NewLabelAttributeDefinition(), this, "Label"));
				Fields.Add(new ObjectListAttributeModel(NewElementIdAttributeDefinition(), this, "ElementId"));
				Fields.Add(new ObjectListAttributeModel(NewElementLabelAttributeDefinition(), this, "ElementLabel"));
				Fields.Add(new ObjectListAttributeModel(NewNominalHydrantFlowAttributeDefinition(), this, "NominalHydrantFlow"));
				Fields.Add(new ObjectListAttributeModel(NewIntervalsAttributeDefinition(), this, "NumberOfIntervals"));
			}
		}

		protected override string FindNextLabel()
		{
			return NewElementLabel(TextManager.Current["NewHydrantFlowCurve"], this);
		}

		private IAttributeDefinition NewNominalHydrantFlowAttributeDefinition()
		{
			// Declares nominal flow as a double shown with the decimal formatter, in GPM, with no
			// choice list and a default of 1000.
			return new DisconnectedAttributeDefinition("NominalHydrantFlow", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal), Syrofen.Support.Units.Unit.GPM, ChoiceValidaterFactory.Current.None(), "HydrantFlowCurveNominalFlow", string.Empty, default(string), 1000.0);
		}

		protected override string LabelDefault
		{
			get { return TextManager.Current["NewHydrantFlowCurve"]; }
		}
	}
}
