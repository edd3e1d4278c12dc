using System;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using Xunit;

namespace Bentley.EngineeringContent.StorageConfiguration.Serialization.Xml.Tests
{
	public class ConfigurationSetsXmlTests
	{
		/// <summary>
		/// A configuration set is written as XML and read back, each made as the class that the
		/// registry names for its type, with its name, key, connection parameters and workspaces.
		/// </summary>
		[Fact]
		public void SavesAConfigurationSetAndReadsItBack()
		{
			string keyPath = @"Software\026Tests" + Guid.NewGuid().ToString("N");
			using (RegistryKey setsKey = Registry.CurrentUser.CreateSubKey(keyPath))
			{
				try
				{
					using (RegistryKey typeKey = setsKey.CreateSubKey("Plain"))
					{
						typeKey.SetValue("AssemblyName", typeof(ConfigurationSet).Assembly.GetName().Name);
						typeKey.SetValue("ClassName", typeof(ConfigurationSet).FullName);
					}

					ConfigurationSet set = new ConfigurationSet();
					set.Name = "Sewers";
					set.Description = "The sewer network";
					set.ConfigurationSetType = "Plain";
					set.MasterECSchemaPath = "sewers.ecschema.xml";
					set.MasterGGSchemaPath = string.Empty;
					set.ConnectionParameters.Add("Host", "localhost");
					set.WorkspaceNames.Add("Main");
					ConfigurationSetFormatter formatter = new ConfigurationSetFormatter(setsKey);
					MemoryStream stream = new MemoryStream();
					formatter.Serialize(stream, set);
					stream.Position = 0;

					IConfigurationSet copy = formatter.Deserialize(stream);
					Assert.IsType<ConfigurationSet>(copy);
					Assert.Equal("Sewers", copy.Name);
					Assert.Equal(set.Key, copy.Key);
					Assert.Equal("localhost", copy.ConnectionParameters["Host"]);
					Assert.Equal("Main", copy.WorkspaceNames[0]);
				}
				finally
				{
					Registry.CurrentUser.DeleteSubKeyTree(keyPath);
				}
			}
		}
	}
}
