/*
 * Declares two contracts. The first is a disposable adapter that exposes an EC queryable storage
 * and a current EC schema: available schemas can be listed as objects or names, one chosen by name
 * with a bool result, or the schema restored. The second describes a schema by name, description,
 * major and minor version and equality.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.Storage;


namespace Syrofen.ModelBuilder
{
	public interface IHmECConnectionAdapter : IDisposable
	{
		IECSchema ECSchema { get; set; }
		IECQueryableStorage ECStorage { get; }

		IEnumerable<IECSchema> GetAvailableSchemas();
		IEnumerable<String> GetAvailableSchemaNames();

		bool SelectSchemaByName(String name);

		void RestoreSchemaToOriginalState();
	}


	public interface IHmECSchemaAdapter
	{
		String Name { get; }
		String Description { get; }
		Int32 VersionMajor { get; }
		Int32 VersionMinor { get; }

		Boolean Equals(IHmECSchemaAdapter adapter);
	}
}
