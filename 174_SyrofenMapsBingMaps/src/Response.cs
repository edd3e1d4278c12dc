using System.Runtime.Serialization;

namespace Syrofen.Maps.BingMaps
{
	/// <summary>
	/// The JSON answer of the map service's REST interface, as BingMapsLibrary.GetImageryMetaData
	/// reads it with DataContractJsonSerializer: resource sets, each with its resources. Only the
	/// members that the provider reads are declared; the serializer skips the others.
	/// </summary>
	[DataContract(Namespace = BingMapsRESTServicesNamespace.NAMESPACE)]
	public class Response
	{
		[DataMember(Name = "statusCode", EmitDefaultValue = false)]
		public int StatusCode { get; set; }

		[DataMember(Name = "resourceSets", EmitDefaultValue = false)]
		public ResourceSet[] ResourceSets { get; set; }
	}

	[DataContract(Namespace = BingMapsRESTServicesNamespace.NAMESPACE)]
	public class ResourceSet
	{
		[DataMember(Name = "resources", EmitDefaultValue = false)]
		public Resource[] Resources { get; set; }
	}

	/// <summary>
	/// Each resource names its kind in the JSON "__type" member ("ImageryMetadata:" followed by the
	/// namespace below); the serializer then builds that subclass.
	/// </summary>
	[DataContract(Namespace = BingMapsRESTServicesNamespace.NAMESPACE)]
	[KnownType(typeof(ImageryMetadata))]
	public class Resource
	{
	}

	/// <summary>
	/// The tile URL template (with {subdomain}, {culture} and {quadkey} placeholders), its
	/// subdomains and the tile size in pixels.
	/// </summary>
	[DataContract(Namespace = BingMapsRESTServicesNamespace.NAMESPACE)]
	public class ImageryMetadata : Resource
	{
		[DataMember(Name = "imageUrl", EmitDefaultValue = false)]
		public string ImageUrl { get; set; }

		[DataMember(Name = "imageUrlSubdomains", EmitDefaultValue = false)]
		public string[] ImageUrlSubdomains { get; set; }

		[DataMember(Name = "imageWidth", EmitDefaultValue = false)]
		public string ImageWidth { get; set; }

		[DataMember(Name = "imageHeight", EmitDefaultValue = false)]
		public string ImageHeight { get; set; }

		public override string ToString()
		{
			return string.Format("ImageUrl: {0}, ImageWidth: {1}, ImageHeight: {2}", ImageUrl, ImageWidth, ImageHeight);
		}
	}

	internal static class BingMapsRESTServicesNamespace
	{
		/// <summary>
		/// The data-contract namespace of the REST answers (it names a schema, not an address).
		/// </summary>
		public const string NAMESPACE = "http://schemas.microsoft.com/search/local/ws/rest/v1";
	}
}
