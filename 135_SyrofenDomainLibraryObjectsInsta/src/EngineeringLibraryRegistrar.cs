using System;
using System.IO;
using System.Xml;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.LibraryObjects.Install
{
	/// <summary>
	/// Registers for a product the engineering library types and libraries that an installer file
	/// names, and takes them out again. The file reads
	/// &lt;EngineeringLibraryInstall Product="..."&gt;&lt;EngineeringLibraryType Name="..."&gt;&lt;EngineeringLibrary Source="..."/&gt;...;
	/// a library's source is relative to the library base path.
	/// </summary>
	public class EngineeringLibraryRegistrar
	{
		/// <summary>
		/// Brings each named type's schema in the registry up to date and registers each named
		/// library that exists and is not registered yet, so it can run at every start. A missing
		/// installer file registers nothing.
		/// </summary>
		public void Install(string xmlInstallerFilename, string libraryBasePath)
		{
			if (!File.Exists(xmlInstallerFilename))
			{
				return;
			}

			XmlElement root = Load(xmlInstallerFilename);
			HmiProductBeta product = Product(root);

			foreach (XmlElement typeElement in root.GetElementsByTagName("EngineeringLibraryType"))
			{
				string typeName = typeElement.GetAttribute("Name");
				if (EngineeringLibraryService.IsOldSchemaVersion(typeName, product))
				{
					EngineeringLibraryService.SetEngineeringLibraryTypeInfo(typeName, new HmiProductBeta[] { product });
				}

				foreach (XmlElement libraryElement in typeElement.GetElementsByTagName("EngineeringLibrary"))
				{
					string source = Path.Combine(libraryBasePath, libraryElement.GetAttribute("Source"));
					if (!File.Exists(source))
					{
						TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "Install", source);
						continue;
					}

					Guid guid = EngineeringLibraryService.GetEngineeringLibraryGuid(source, typeName, product);
					if (!EngineeringLibraryService.Exists(guid, product))
					{
						EngineeringLibraryService.RegisterEngineeringLibrary(source, typeName, product);
					}
				}
			}
		}

		/// <summary>
		/// Unregisters the named libraries that are registered and drops the named types from the
		/// registry.
		/// </summary>
		public void Uninstall(string xmlInstallerFilename, string libraryBasePath)
		{
			if (!File.Exists(xmlInstallerFilename))
			{
				return;
			}

			XmlElement root = Load(xmlInstallerFilename);
			HmiProductBeta product = Product(root);

			foreach (XmlElement typeElement in root.GetElementsByTagName("EngineeringLibraryType"))
			{
				string typeName = typeElement.GetAttribute("Name");

				foreach (XmlElement libraryElement in typeElement.GetElementsByTagName("EngineeringLibrary"))
				{
					string source = Path.Combine(libraryBasePath, libraryElement.GetAttribute("Source"));
					if (File.Exists(source))
					{
						Guid guid = EngineeringLibraryService.GetEngineeringLibraryGuid(source, typeName, product);
						if (EngineeringLibraryService.Exists(guid, product))
						{
							EngineeringLibraryService.UnregisterEngineeringLibrary(guid, product);
						}
					}
				}

				EngineeringLibraryService.DropEngineeringLibraryTypeInfo(typeName, new HmiProductBeta[] { product });
			}
		}

		private static XmlElement Load(string xmlInstallerFilename)
		{
			XmlDocument document = new XmlDocument();
			document.Load(xmlInstallerFilename);
			return document.DocumentElement;
		}

		private static HmiProductBeta Product(XmlElement root)
		{
			return (HmiProductBeta)Enum.Parse(typeof(HmiProductBeta), root.GetAttribute("Product"));
		}
	}
}
