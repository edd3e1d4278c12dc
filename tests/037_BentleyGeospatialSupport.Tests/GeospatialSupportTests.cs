using System;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Xunit;
using EC = Bentley.ECObjects.ECObjects;

namespace Bentley.Geospatial.Support.Tests
{
	public class GeospatialSupportTests
	{
		/// <summary>
		/// A join copies the right-hand class's chosen properties onto the left-hand class, records
		/// itself in the left-hand class's custom attributes (read back as the same join) and is
		/// undone by removing it.
		/// </summary>
		[Fact]
		public void JoinCopiesPropertiesAndIsReadBack()
		{
			ECSchema schema = new ECSchema("Cadastre", 1, 0, "cad");
			ECClass parcel = new ECClass("Parcel");
			parcel.Add(new ECProperty("OwnerId", EC.IntegerType));
			schema.AddClass(parcel);
			ECClass owner = new ECClass("Owner");
			owner.Add(new ECProperty("Id", EC.IntegerType));
			owner.Add(new ECProperty("Name", EC.StringType) { DisplayLabel = "Owner name" });
			schema.AddClass(owner);

			ECJoinManager manager = new ECJoinManager(schema);
			manager.AddOrReplaceJoin(new ECJoin(parcel["OwnerId"], owner["Id"], new List<IECProperty> { owner["Name"] }));

			IECProperty copied = parcel.FindLocalProperty("Owner_Name");
			Assert.Equal("Owner name", copied.DisplayLabel);
			Assert.True(ECJoinManager.IsJoinedProperty(copied));
			Assert.Same(owner["Name"], manager.GetRightProperty(copied));
			IList<ECJoin> joins = manager.GetJoins(parcel);
			Assert.Single(joins);
			Assert.Same(owner, joins[0].RightSideClass);
			Assert.Same(owner["Name"], joins[0].PropertiesToInclude[0]);

			manager.RemoveJoin(parcel, owner);
			Assert.Null(parcel.FindLocalProperty("Owner_Name"));
			Assert.Null(manager.GetJoins(parcel));
		}

		/// <summary>
		/// A primary key kept as a class's custom attribute (whose class comes from the embedded
		/// standard schema) builds an instance's id from its key values, and the id parses back.
		/// </summary>
		[Fact]
		public void PrimaryKeyBuildsInstanceIds()
		{
			ECClass pipe = new ECClass("Pipe");
			pipe.Add(new ECProperty("Zone", EC.StringType));
			pipe.Add(new ECProperty("Number", EC.IntegerType));
			new PrimaryKeySpecification("Zone", "Number").ApplyTo(pipe);

			PrimaryKeySpecification key = EncapsulatedECCustomAttribute<IECClass, PrimaryKeySpecification>.Get(pipe);
			Assert.Equal(new[] { "Zone", "Number" }, key.KeyPropertyNames);
			Assert.False(new PrimaryKeySpecification("Length").Validate(pipe, false));

			IECInstance instance = pipe.CreateInstance();
			instance["Zone"].StringValue = "North";
			instance["Number"].NativeValue = 7;
			string id = InstanceIdConverter.Default.BuildInstanceId(instance, key);
			Assert.Equal("North::7", id);
			Assert.Equal(new[] { "North", "7" }, InstanceIdConverter.Default.ParseInstanceId(id));
			instance["Number"].SetToNull();
			Assert.ThrowsAny<Exception>(() => InstanceIdConverter.Default.BuildInstanceId(instance, key));
		}

		/// <summary>An appearance is kept in, found in and removed from an object's extended data.</summary>
		[Fact]
		public void AppearanceIsKeptInExtendedData()
		{
			ExtendedParameters extendable = new ExtendedParameters();
			Assert.False(AppearanceHelper.IsAppearanceContainedIn(extendable));
			Appearance appearance = new Appearance { Alpha = 128 };
			AppearanceHelper.SetAppearanceIn(extendable, appearance);
			IAppearance found;
			Assert.True(AppearanceHelper.TryGetAppearanceFrom(extendable, out found));
			Assert.Equal((byte?)128, found.Alpha);
			AppearanceHelper.RemoveAppearanceFrom(extendable);
			Assert.False(AppearanceHelper.IsAppearanceContainedIn(extendable));
		}
	}
}
