/*
 * Stores the profile section of a report definition: profile type, profile id, page-width factor
 * and aspect ratio. It writes them to XML and reads them back, either through an XmlDocument or
 * through a storage stream. It also exposes them as editable fields and names the section after
 * the selected profile's label. Both write paths set ScaledProfile to false before writing it, and
 * both read paths reset it to false. IsWaterProduct decides whether profile type 0 is kept or
 * defaulted when reading and when building fields.
 */
using System.Xml;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Reporting.Presentation.Forms.Manager
{
  public class ProfileSectionElement : ReportDefinitionSectionElementBase
  {
    /// <summary>
    /// These defaults match the read and field defaults, but ProfileType stays 0 here whatever the
    /// product is.
    /// </summary>
    public ProfileSectionElement(IReportElement parent, IDomainProject domainProject)
      : base(parent, domainProject)
    {
      ProfileId = 0;
      AspectRatio = "3:2";
      WidthOfPageFactor = 1.0;
    }

    public override void Write(XmlDocument document, XmlElement parent)
    {
      XmlElement newElement = null;
      XmlAttribute newAttribute = null;

      // Lowercasing with the invariant culture makes the element name "profile" under any locale.
      newElement = document.CreateElement(SectionType.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));

      newAttribute = document.CreateAttribute("profiletype");
      newAttribute.Value = string.Format("{0}", ProfileType);
      newElement.Attributes.Append(newAttribute);
      newAttribute = document.CreateAttribute("profileid");
      newAttribute.Value = string.Format("{0}", ProfileId);
      newElement.Attributes.Append(newAttribute);
      newAttribute = document.CreateAttribute("widthofpagefactor");
      // The factor is written with the invariant culture so a file reads back under any locale;
      // Read also accepts older files written with the current culture's separator.
      newAttribute.Value = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", WidthOfPageFactor);
      newElement.Attributes.Append(newAttribute);
      newAttribute = document.CreateAttribute("aspectratio");
      newAttribute.Value = AspectRatio;
      newElement.Attributes.Append(newAttribute);

      // Because the flag is cleared first, the stored value is always "False", and calling Write
      // also changes the in-memory property.
      ScaledProfile = false;
      newAttribute = document.CreateAttribute("scaledprofile");
      newAttribute.Value = string.Format("{0}", ScaledProfile);
      newElement.Attributes.Append(newAttribute);

      parent.AppendChild(newElement);
    }

    public override void Write(IStorageWriteStream astream)
    {
      // The stream must be an IStorageXmlWriteStream; with any other stream the cast gives null
      // and the next call throws.
      IStorageXmlWriteStream stream = astream as IStorageXmlWriteStream;

      stream.WriteStartElement(SectionType.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
      stream.WriteAttribute("profiletype", ProfileType);
      stream.WriteAttribute("profileid", ProfileId);
      stream.WriteAttribute("widthofpagefactor", WidthOfPageFactor);
      stream.WriteAttribute("aspectratio", AspectRatio);
      ScaledProfile = false;
      stream.WriteAttribute("scaledprofile", ScaledProfile);
      stream.WriteEndElement();
    }

    public override void Read(XmlElement element)
    {
      if (element.HasAttribute("profiletype"))
      {
        ProfileType = int.Parse(element.Attributes["profiletype"].Value);
        // A stored 0 becomes 1 unless IsWaterProduct is true, which matches the default used by
        // the stream-based Read.
        if (!IsWaterProduct() && ProfileType == 0)
        {
          ProfileType = 1;
        }
      }
      if (element.HasAttribute("profileid"))
      {
        // int.Parse throws FormatException on non-integer text; a missing attribute leaves the
        // current value.
        ProfileId = int.Parse(element.Attributes["profileid"].Value);
      }
      if (element.HasAttribute("widthofpagefactor"))
      {
        string factorText = element.Attributes["widthofpagefactor"].Value;
        double factor;
        // For example, "0.75" parses here as 0.75. "0,75" fails under the invariant culture and
        // falls to the current-culture parse, which throws if that fails too.
        if (double.TryParse(factorText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out factor))
        {
          WidthOfPageFactor = factor;
        }
        else
        {
          WidthOfPageFactor = double.Parse(factorText);
        }
      }
      if (element.HasAttribute("aspectratio"))
      {
        AspectRatio = element.Attributes["aspectratio"].Value;
      }

      // ScaledProfile is never taken from the file.
      ScaledProfile = false;
    }

    public override void Read(IStorageReadStream astream, int aiVersion)
    {
      IStorageXmlReadStream stream = astream as IStorageXmlReadStream;

      // Missing attributes take the defaults given, and unlike the XmlElement path a stored type
      // of 0 is not remapped.
      ProfileId = stream.ReadIntAttribute("profileid", 0);
      ProfileType = stream.ReadIntAttribute("profiletype", IsWaterProduct() ? 0 : 1);
      ScaledProfile = false;
      WidthOfPageFactor = stream.ReadDoubleAttribute("widthofpagefactor", 1.0);
      AspectRatio = stream.ReadStringAttribute("aspectratio", "3:2");
    }

    public override SectionType SectionType
    {
      get { return SectionType.Profile; }
    }

    public int ProfileType { get; set; }

    public int ProfileId { get; set; }

    public double WidthOfPageFactor { get; set; }

    public string AspectRatio { get; set; }

    public bool ScaledProfile { get; set; }

    /// <summary>
    /// Field defaults mirror the constructor and read defaults; the width factor uses the
    /// percentage formatter with a unitless percent unit.
    /// </summary>
    protected override FieldCollection InitializeAttributes()
    {
      FieldCollection reportAttributes = new FieldCollection();
      reportAttributes.Add(NewField("ProfileId", "ProfileIdNotes", typeof(int), 0));
      reportAttributes.Add(NewField("ProfileType", "ProfileTypeNotes", typeof(int), IsWaterProduct() ? 0 : 1));
      reportAttributes.Add(NewField("WidthOfPageFactor", "WidthOfPageFactorNotes",
        NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percentage), Unit.UnitlessPercent, 1.0));
      reportAttributes.Add(NewField("AspectRatio", "AspectRatioNotes", typeof(string), "3:2"));

      return reportAttributes;
    }

    protected override string GetSectionName()
    {
      // The label is looked up only for a positive id that exists in the data set; otherwise the
      // plain default name is used.
      if (ProfileId > 0 && DomainProject.DomainDataSet.Exists(ProfileId))
      {
        string designStormLongName = (string)DomainProject.DomainDataSet.ProfileManager.ModelingElementField("Label").GetValue(ProfileId);
        return GetSectionNameWithParameters(DefaultSectionName, designStormLongName);
      }
      return DefaultSectionName;  
    }

    protected override IReportElement NewCopy()
    {
      // The copy keeps the same parent and project and carries every stored property, including
      // ScaledProfile.
      return new ProfileSectionElement(Parent, DomainProject)
      {
        AspectRatio = AspectRatio,
        ProfileId = ProfileId,
        ProfileType = ProfileType,
        WidthOfPageFactor = WidthOfPageFactor,
        ScaledProfile = ScaledProfile
      };
    }

    private bool IsWaterProduct()
    {
      // Returns true for the three listed cases and the one value checked under default, and false
      // for every other product.
      HmiProductBeta product = DomainProject.ProjectManager.ApplicationModel.Description.HmiProduct;
      switch (product)
      {
        case HmiProductBeta.FlowMasterV8:
        case HmiProductBeta.Montana:
        case HmiProductBeta.StormCADV8:
          return true;
        default:
          return HmiProductBeta.StormSewersV9 == product;
      }
    }
  }
}
