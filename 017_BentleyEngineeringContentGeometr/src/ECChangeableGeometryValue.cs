/*
 * Holds one OGC geometry object as the value of an EC property, with null meaning no geometry. The
 * object can be set directly, through NativeValue, or by parsing XML into a struct, and it is read
 * back as XML or as a short label. Only the GeometryValue setter raises the instance's change
 * notification.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using OgcGeometry = Bentley.Ogc.Geometry;


namespace Bentley.EngineeringContent.Geometry
{
	class ECChangeableGeometryValue : ECPrimitiveValue
	{
		OgcGeometry.IOgcGeometry m_geom;

		public ECChangeableGeometryValue (ECObjects.Schema.IECProperty property, IECValueContainer container, int arrayIndex)
		: base (property, container, arrayIndex)
		{
		}

		public override bool IsNull
		{
			get { return (null == m_geom); }
		}

		public override object NativeValue
		{
			get { return GeometryValue; }
			// Anything that is not an OGC geometry becomes null here, and the GeometryValue setter
			// still raises the change notification.
			set { GeometryValue = value as OgcGeometry.IOgcGeometry; }
		}

		public override void SetToNull()
		{
			m_geom = null;
		}

		static private string XmlStringFromGeometry (OgcGeometry.IOgcGeometry geometry)
		{
			return XmlStringFromContainer(geometry as IECNamedValueContainer);
		}

		/// <summary>
		/// A container that is null gives an empty string, so a geometry that is not also a named
		/// value container serializes to empty.
		/// </summary>
		static private string XmlStringFromContainer (IECNamedValueContainer container)
		{
			if (null == container)
				return String.Empty;
			
			ECInstanceXmlStringWriter	xmlWriter = new ECInstanceXmlStringWriter ();
						
			MemoryStream		stream = new MemoryStream ();
			XmlTextWriter		xmlTextWriter = new XmlTextWriter(stream, Encoding.Unicode);
			//Indentation not needed as we have one xml unit per string - wastes space

			xmlWriter.SerializeContainer (xmlTextWriter, container);
			// Flushing moves the buffered XML into the stream before it is rewound and read.
			// Without it, ReadToEnd could return a partial document.
			xmlTextWriter.Flush ();

			stream.Seek (0, SeekOrigin.Begin);
			StreamReader	reader = new StreamReader (stream);

			string returnValue = reader.ReadToEnd ();

			xmlTextWriter.Close ();
			
			return returnValue;
		}

		static private IECStructValue StructValueFromXmlString (string xml)
		{
			ECInstanceXmlReader reader = new ECInstanceXmlReader ();
			return reader.DeserializeStruct (xml);
		}

		static private OgcGeometry.IOgcGeometry GeometryFromXmlString (string xml)
		{
			return StructValueFromXmlString(xml) as OgcGeometry.IOgcGeometry;
		}

		public override string XmlStringValue
		{
			get 
			{ 
				// Reading requires the stored geometry to also be an ECGeometryValue, because the
				// cast throws otherwise.
				return ((ECGeometryValue)m_geom).XmlStringValue;
			}
			set
			{ 
				// If the parsed struct is not an OGC geometry, the value becomes null. Unlike
				// GeometryValue, no change notification is raised here.
				m_geom = GeometryFromXmlString (value); 
			}
		}

		public OgcGeometry.IOgcGeometry GeometryValue
		{
			get { return m_geom; }
			set
			{
				m_geom = value;
				// Requires the value to belong to an instance, because Instance is dereferenced
				// without a null check.
				this.Instance.OnECPropertyValueChanged(this);
			}
		}

		public override IECPropertyValue Clone(IECValueContainer container)
		{
			ECChangeableGeometryValue clone = new ECChangeableGeometryValue (Property, container, this.ArrayIndex);

			// The clone keeps this array index but takes the given container, and it gets its own
			// copy of the geometry from its Clone method.
			clone.m_geom = (null == m_geom) ? null : m_geom.Clone() as OgcGeometry.IOgcGeometry;
			return clone;
		}

		static public string GeometryToString (OgcGeometry.IOgcGeometry geom)
		{
			// The tests run in order and the first match wins. An object implementing several of
			// these interfaces gets the earliest label, and null gives an empty string.
			if (null == geom)
			{
				return string.Empty;
			}
			else if (geom is OgcGeometry.IOgcArc)
			{
				return "Arc";
			}
			else if (geom is OgcGeometry.IOgcLineString)
			{
				return "Line String";
			}
			else if (geom is OgcGeometry.IOgcMultiCurve)
			{
				return "Multi Curve";
			}
			else if (geom is OgcGeometry.IOgcMultiPoint)
			{
				return "Multi Point";
			}
			else if (geom is OgcGeometry.IOgcMultiPolygon)
			{
				return "Multi Polygon";
			}
			else if (geom is OgcGeometry.IOgcPoint)
			{
				return "Point";
			}
			else if (geom is OgcGeometry.IOgcPolygon)
			{
				return "Polygon";
			}
			else if (geom is OgcGeometry.IOgcCurve)
			{
				return "Curve";
			}
			else if (geom is OgcGeometry.IOgcCurveRing)
			{
				return "CurveRing";
			}
			else if (geom is OgcGeometry.IOgcCurveSegment)
			{
				return "Curve Segment";
			}			
			else
			{
				return "Unknown Geometry";
			}
		}

		// Override the StringValue method for simple non string formatable return values.
		public override string StringValue
		{
			get 
			{
				return GeometryToString(m_geom);
			}
			set 
			{
				base.StringValue = value;
			}
		}
	}
}
