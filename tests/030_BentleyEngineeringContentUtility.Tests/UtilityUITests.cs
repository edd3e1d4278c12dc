using System;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Xunit;

namespace Bentley.EngineeringContent.Utility.UI.Tests
{
	public class UtilityUITests
	{
		private enum Material { Concrete, Steel, Plastic }

		/// <summary>
		/// The weekly schedule gives back its run hours ordered from Sunday to Saturday, whatever
		/// order they were set in, and setting it again replaces them.
		/// </summary>
		[Fact]
		public void WeeklyScheduleGivesBackItsRunHours()
		{
			using (WeeklyTimeSlots schedule = new WeeklyTimeSlots())
			{
				schedule.RunTimes = new[]
				{
					new DayTime(DayOfWeek.Friday, new TimeSpan(23, 0, 0)),
					new DayTime(DayOfWeek.Monday, new TimeSpan(1, 2, 30, 0)),
				};
				DayTime[] runTimes = schedule.RunTimes;
				Assert.Equal(2, runTimes.Length);
				Assert.Equal(DayOfWeek.Monday, runTimes[0].Day);
				Assert.Equal(new TimeSpan(2, 0, 0), runTimes[0].Time);
				Assert.Equal(DayOfWeek.Friday, runTimes[1].Day);

				schedule.RunTimes = null;
				Assert.Null(schedule.RunTimes);
			}
		}

		/// <summary>
		/// A property pane class keeps each property's category and an enumeration's values as the
		/// property's custom attributes, which the standard-values helper reads back; its
		/// instances are property pane instances.
		/// </summary>
		[Fact]
		public void PropertyPaneClassDescribesItsProperties()
		{
			PropertyPaneClass pipe = new PropertyPaneClass("Pipe");
			pipe.AddCategory("Physical");
			ECProperty material = new ECProperty("Material", ECObjects.ECObjects.IntegerType);
			pipe.Add(material, "Physical");
			pipe.SetStandardIntValues(material, typeof(Material));

			Assert.Equal("Physical", material.GetCustomAttributes("Category")["Name"].StringValue);
			StandardIntValuesHelper values = StandardIntValuesHelper.Create(material);
			Assert.True(values.MustBeInList);
			Assert.Equal(3, values.Count);
			Assert.Equal("Steel", values[1]);
			Assert.Equal(2, values["Plastic"]);
			Assert.Null(StandardIntValuesHelper.Create(new ECProperty("Length", ECObjects.ECObjects.DoubleType)));
			Assert.IsType<PropertyPaneClass.PropertyPaneECInstance>(pipe.CreateInstance());
		}

		[Fact]
		public void NumberedStandardValuesKeepTheNumbersShown()
		{
			PropertyPaneClass pipe = new PropertyPaneClass("Pipe");
			ECProperty lanes = new ECProperty("Lanes", ECObjects.ECObjects.IntegerType);
			pipe.Add(lanes);
			pipe.SetStandardIntValues(lanes, 5, 3);

			StandardIntValuesHelper values = StandardIntValuesHelper.Create(lanes);
			Assert.Equal("6", values[6]);
			Assert.Equal(6, values["6"]);
		}

		[Fact]
		public void MakesValidECNames()
		{
			Assert.Equal("_3D_Gro_x00DF_e", ECUtility.GetValidECName("3D Größe"));
			Assert.Equal("Cafe_Noir_", ECUtility.GetValidECName("Café Noir!"));
			string name = "Pipe Length";
			Assert.True(ECUtility.EncodeToValidName(ref name));
			Assert.True(ECUtility.DecodeFromValidName(ref name));
			Assert.Equal("Pipe Length", name);
		}
	}
}
