namespace Bentley.EngineeringContent.Storage.Oracle.Support
{
	using System;
	using System.Globalization;
	using System.Xml;

	/// <summary>
	/// A Level-Of-Detail (LOD) visualization note: an LOD value of n means that feature is displayed for zoom factors [n, infinity]
	/// </summary>
	[Serializable()]
	public sealed class ThemeLOD
	{
		/// <summary>
		/// This stays 0 when themeLOD is missing or does not parse.
		/// </summary>
		private double m_lod;
		private bool m_hasGeneralization;
		private double m_activationDistance;
		private string m_targetTheme;

		/// <summary>
		/// The LOD value
		/// </summary>
		public double LOD
		{
			get { return m_lod; }
		}
		/// <summary>
		/// Indicates that a generalization exists for this LOD level
		/// </summary>
		public bool HasGeneralization
		{
			get { return m_hasGeneralization; }
		}
		/// <summary>
		/// The generalization threshold distance
		/// </summary>
		public double ActivationDistance
		{
			get { return m_activationDistance; }
		}
		/// <summary>
		/// The name of a theme containing smooth, simplified versions of the geometry in this theme
		/// </summary>
		public string TargetTheme
		{
			get { return m_targetTheme; }
		}

		internal ThemeLOD(XmlElement element, XmlNamespaceManager nsmgr)
		{
			XmlNode lodNode = element.SelectSingleNode("sdovis3d:themeLOD", nsmgr);		// <themeLOD>0</themeLOD>
			XmlElement lodElement = lodNode as XmlElement;
			if (null != lodElement)
				Double.TryParse(lodElement.InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out m_lod);

			XmlNode generalizationNode = element.SelectSingleNode("sdovis3d:generalization", nsmgr);		// <generalization>
			XmlElement generalizationElement = generalizationNode as XmlElement;
			if (null != generalizationElement)
			{
				XmlNode activationDistanceNode = generalizationElement.SelectSingleNode("sdovis3d:activationDistance", nsmgr);		// <activationDistance>0</activationDistance>
				XmlElement activationDistanceElement = activationDistanceNode as XmlElement;
				if (null != activationDistanceElement)
				{
					// A generalization counts only when activationDistance parses and targetTheme
					// is present; otherwise HasGeneralization is false, though ActivationDistance
					// may still hold the parsed value.
					m_hasGeneralization = Double.TryParse(activationDistanceElement.InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out m_activationDistance);
					if (m_hasGeneralization)
					{
						XmlNode targetThemeNode = generalizationElement.SelectSingleNode("sdovis3d:targetTheme", nsmgr);		// <targetTheme/>
						XmlElement targetThemeElement = targetThemeNode as XmlElement;
						if (null != targetThemeElement)
							this.m_targetTheme = targetThemeElement.InnerText;
						else
							m_hasGeneralization = false;
					}
				}
				else
					m_hasGeneralization = false;
			}
		}
	}
}
