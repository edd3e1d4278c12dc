/*
 * Defines a system head curve entry and a manager that keeps a list of them and stores them as
 * XML. Each entry adds a maximum flow, optional vertical axis limits and a flag for graphing
 * variable speed pump curves to the base curve data. Write emits Count and one Element.N node with
 * eight attributes per entry. Read adds one entry per counted node and copies the attributes back,
 * so both lists of attribute names must change together. InitializeFields exposes five fields, and
 * the axis limits and the pump curve flag are not among them.
 */
using System;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
	public class SystemHeadCurveElement : GeneralCurveElementBase
	{
		private double m_doubleMaximumFlow;
		/// <summary>
		/// Stored under the SpecifyVerticalAxisLimits attribute; Read defaults it to false and both
		/// head limits to 0 when the attributes are absent.
		/// </summary>
		private bool m_specifyVerticalAxisLimits;
		private double m_minimumSystemHead;
		private double m_maximumSystemHead;
		private bool m_graphVariableSpeedPumpCurves;

		public SystemHeadCurveElement()
		{

		}

		public double MaximumFlow
		{
			get	{ return m_doubleMaximumFlow; }
			set	{ m_doubleMaximumFlow = value; }
		}
		public double MaximumSystemHead
		{
			get	{ return m_maximumSystemHead; }
			set	{ m_maximumSystemHead = value; }
		}
		public double MinimumSystemHead
		{
			get	{ return m_minimumSystemHead; }
			set	{ m_minimumSystemHead = value; }
		}
		public bool SpecifyVerticalAxisLimits
		{
			get	{ return m_specifyVerticalAxisLimits; }
			set	{ m_specifyVerticalAxisLimits = value; }
		}
		public bool GraphVariableSpeedPumpCurves
		{
			get	{ return m_graphVariableSpeedPumpCurves; }
			set	{ m_graphVariableSpeedPumpCurves = value; }
		}
	}

	public class SystemHeadCurveElementManager : GeneralCurveElementManagerBase
	{
		private int m_intID;

		public SystemHeadCurveElementManager()
		{
			m_intID = 100004;
		}

		public void ResetID()
		{
			// Replaces the constructor's 100004 with 47; Id returns whichever value was set last.
			m_intID = 47;
		}

		public override FieldCollection SupportedFields()
		{
			InitializeFields();
			return Fields;
		}

		public override void Write(Syrofen.Support.Storage.IStorageWriteStream astream)
		{
			// A stream that is not an IStorageXmlWriteStream fails this cast with
			// InvalidCastException.
			IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;
			stream.WriteAttribute("Count", Count);
			for (int i = 0; i < Count; i++)
			{
				SystemHeadCurveElement element = (SystemHeadCurveElement)Elements()[i];
				// Index digits are formatted with the invariant culture so node names are the same
				// under any locale.
				stream.WriteStartElement("Element." + i.ToString(CultureInfo.InvariantCulture));
				stream.WriteAttribute("Label", element.Label);
				stream.WriteAttribute("ElementId", element.ElementId);
				stream.WriteAttribute("MaximumFlow", element.MaximumFlow);
				stream.WriteAttribute("NumberOfIntervals", element.NumberOfIntervals);
				stream.WriteAttribute("SpecifyVerticalAxisLimits", element.SpecifyVerticalAxisLimits);
				// The stored names MinimumHead and MaximumHead differ from the property names;
				// Read uses the same strings, so renaming either side stops existing data from
				// loading into these properties.
				stream.WriteAttribute("MinimumHead", element.MinimumSystemHead);
				stream.WriteAttribute("MaximumHead", element.MaximumSystemHead);
				stream.WriteAttribute("GraphVariableSpeedPumpCurves", element.GraphVariableSpeedPumpCurves);
				stream.WriteEndElement();
			}
		}

		public override void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;
			int intCount = stream.ReadIntAttribute("Count", 0);
			for (int i = 0; i < intCount; i++)
			{
				// Add runs before the node check, once per counted entry, so the additions match
				// the stored Count even when content nodes run out.
				SystemHeadCurveElement element = (SystemHeadCurveElement)Add(new object[0]);
				if (stream.NextContentNode())
				{
					element.Label = stream.ReadStringAttribute("Label", String.Empty);
					element.ElementId = stream.ReadIntAttribute("ElementId", 0);
					element.MaximumFlow = stream.ReadDoubleAttribute("MaximumFlow", 1000.0);
					// An entry stored without NumberOfIntervals gets 200 here, whereas
					// SetDefaultValues gives a newly added entry 10.
					element.NumberOfIntervals = stream.ReadIntAttribute("NumberOfIntervals", 200);
					element.SpecifyVerticalAxisLimits = stream.ReadBooleanAttribute("SpecifyVerticalAxisLimits", false);
					element.MinimumSystemHead = stream.ReadDoubleAttribute("MinimumHead", 0);
					element.MaximumSystemHead = stream.ReadDoubleAttribute("MaximumHead", 0);
					element.GraphVariableSpeedPumpCurves = stream.ReadBooleanAttribute("GraphVariableSpeedPumpCurves", false);
				}
			}
		}

		public override Type ElementType
		{
			get { return typeof(SystemHeadCurveElement); }
		}

		public override int Id
		{
			get { return m_intID; }
		}

		public override bool LazyRead
		{
			get { return false; }
		}

		public override int Version
		{
			get { return 1; }
		}

		public override string Name
		{
			get { return "SystemHeadCurveElementManager"; }
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			return new SystemHeadCurveElement();
		}

		protected override void SetDefaultValues(int aiPosition)
		{
			((SystemHeadCurveElement)(Elements()[aiPosition])).Label = FindNextLabel();
			((SystemHeadCurveElement)(Elements()[aiPosition])).MaximumFlow = 1000;
			((SystemHeadCurveElement)(Elements()[aiPosition])).NumberOfIntervals = 10;
		}

		/// <summary>
		/// Builds the label from the NewSystemHeadCurve text, the same key that LabelDefault
		/// returns.
		/// </summary>
		protected override string FindNextLabel()
		{
			return NewElementLabel(TextManager.Current["NewSystemHeadCurve"], this);
		}

		protected override void InitializeFields()
		{
			if (InitializeFieldsArray())
			{
				Fields.Add(new ObjectListAttributeModel(NewLabelAttributeDefinition(), this, "Label"));
				Fields.Add(new ObjectListAttributeModel(NewElementIdAttributeDefinition(), this, "ElementId"));
				Fields.Add(new ObjectListAttributeModel(NewElementLabelAttributeDefinition(), this, "ElementLabel"));
				Fields.Add(new ObjectListAttributeModel(NewMaximumFlowAttributeDefinition(), this, "MaximumFlow"));
				Fields.Add(new ObjectListAttributeModel(NewIntervalsAttributeDefinition(), this, "NumberOfIntervals"));
			}
		}

		protected override string LabelDefault
		{
			get { return TextManager.Current["NewSystemHeadCurve"]; }
		}

		private IAttributeDefinition NewMaximumFlowAttributeDefinition()
		{
			// This field definition carries 0.0 as its default, while new entries and entries
			// missing the attribute get a maximum flow of 1000.
			return new DisconnectedAttributeDefinition("MaximumFlow", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal), Syrofen.Support.Units.Unit.GPM, ChoiceValidaterFactory.Current.None(), "SystemHeadCurveMaximumFlow", string.Empty, default(string), 0.0);
		}
	}
}
