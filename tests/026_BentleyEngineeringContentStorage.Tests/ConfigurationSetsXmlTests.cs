using System;
using System.IO;
using System.Xml;
using Bentley.EngineeringContent.StorageConfiguration.Oracle;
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

		/// <summary>
		/// A collection of configuration sets is written as XML and read back (the sets formatter's
		/// Clone): each set comes back in order, and the collection keeps its intended purpose.
		/// </summary>
		[Fact]
		public void SavesConfigurationSetsAndReadsThemBack()
		{
			string keyPath = @"Software\026Tests" + Guid.NewGuid().ToString("N");
			using (RegistryKey setsKey = Registry.CurrentUser.CreateSubKey(keyPath))
			{
				try
				{
					using (RegistryKey typeKey = setsKey.CreateSubKey("OracleServiceName"))
					{
						typeKey.SetValue("AssemblyName", typeof(ServiceNameConfigurationSet).Assembly.GetName().Name);
						typeKey.SetValue("ClassName", typeof(ServiceNameConfigurationSet).FullName);
					}

					// The collection's selector shows each set's editor, so the sets are of a kind
					// that has one (025's Oracle service-name set; the plain base set has none).
					ConfigurationSets sets = new ConfigurationSets(2);
					foreach (string name in new[] { "Sewers", "Storm" })
					{
						ServiceNameConfigurationSet set = new ServiceNameConfigurationSet();
						set.Name = name;
						set.MasterECSchemaPath = name + ".ecschema.xml";
						set.MasterGGSchemaPath = string.Empty;
						set.UserName = "SCOTT";
						set.ServiceName = "ORCL_" + name;
						sets.Add(set);
					}
					sets.IntendedPurposeForConnections = ConfigSetPurposeEnum.DataHandling;

					IConfigurationSets copy = new ConfigurationSetsFormatter(setsKey).Clone(sets);
					Assert.NotNull(copy);
					Assert.Equal(2, copy.Count);
					Assert.Equal("Storm", ((IConfigurationSet)copy[1]).Name);
					Assert.Equal("ORCL_Storm", ((ServiceNameConfigurationSet)copy[1]).ServiceName);
					Assert.Equal(ConfigSetPurposeEnum.DataHandling, copy.IntendedPurposeForConnections);
				}
				finally
				{
					Registry.CurrentUser.DeleteSubKeyTree(keyPath);
				}
			}
		}
	}
}
