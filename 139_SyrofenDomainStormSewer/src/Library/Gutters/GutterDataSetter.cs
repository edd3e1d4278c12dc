/*
 * Writes the sections of an IGutter back into the gutter link's section collection field in the
 * geometry data set, using the same column names that GutterDataLoader reads. SetData fetches the
 * collection, clears it and appends one row per section in list order. For each row it fills the
 * shared columns, then dispatches on GutterShape to a helper for the shape-specific columns. At
 * the end it stores the collection back. The helpers share SectionManager and SectionIndex, which
 * SetData sets before calling them.
 */
using System;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.Support;
namespace Syrofen.Domain.StormSewer.Library.Gutters
{
	public class GutterDataSetter
	{
		public GutterDataSetter(GutterEngineDataFactory factory) { _Factory = factory; }
		
		private void InitializeFields()
		{
			_Factory.DataManager.AddFieldToDataMap(AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.GutterLinkElementManager,
						  Syrofen.Support.Units.UnitConversionManager.UnitIndex.None,
						  "GutterSectionCollection");
		}

		public void SetData(IGutter gutter)
		{
			SectionManager = _Factory.DataManager.GetDomainElementValue(
				DomainElementType.GutterLinkElementManager,
				gutter.ID,
				"GutterSectionCollection",
				AlternativeType.HmiDataSetGeometryAlternative,
				Syrofen.Support.Units.UnitConversionManager.UnitIndex.None) as ICollectionFieldListManager;

			// Existing rows are removed, so the result replaces the stored sections instead of
			// extending them, and row order matches gutter.Sections.
			if (SectionManager.Count > 0)
				SectionManager.Clear();

			foreach (IGutterSectionData gd in gutter.Sections)
			{
				// Add returns the new row's index; every SetValue and GetValue until the next Add
				// addresses this row.
				this.SectionIndex = SectionManager.Add();

				SetValue("GutterSectionCollection_Station", gd.Station);
				SetValue("GutterSectionCollection_Invert", gd.Invert);
				SetValue("GutterSectionCollection_Angle", gd.SectionAngle);
				SetValue("GutterSectionCollection_X", gd.Point.X);
				SetValue("GutterSectionCollection_Y", gd.Point.Y);
				
				// The as casts depend on GutterShape matching the interface the section
				// implements; if they don't match, the helper receives null. An unknown shape
				// throws ArgumentOutOfRangeException partway through, after earlier rows have
				// already been written into the manager.
				switch (gd.GutterShape)
				{
					case GutterShapeTypeEnum.ConventionalGutter:
						SetConventionalGutter(gd as IConventionalGutterSection);
						break;
					case GutterShapeTypeEnum.ParabolicGutter:
						SetParabolicData(gd as IParabolicGutterSection);
						break;
					case GutterShapeTypeEnum.TrapezoidalGutter:
						SetTrapezoidalGutter(gd as ITrapezoidalGutterSection);
						break;
					case GutterShapeTypeEnum.VShapedGutter:
						SetVShapedGutter(gd as IVShapedGutterSection);
						break;
					case GutterShapeTypeEnum.IrregularGutter:
						SetIrregularGutter(gutter.ID, gd as IIrregularGutterSection);
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}

			// Writes the edited collection back to the same field, alternative and unit it was
			// read from.
			_Factory.DataManager.SetDomainElementValue(
				DomainElementType.GutterLinkElementManager,
				gutter.ID,
				"GutterSectionCollection",
				AlternativeType.HmiDataSetGeometryAlternative,
				SectionManager,
				Syrofen.Support.Units.UnitConversionManager.UnitIndex.None);
		}

		private void SetParabolicData(IParabolicGutterSection section)
		{
			SetValue("GutterShape", (int)GutterShapeTypeEnum.ParabolicGutter);
			SetValue("GutterSectionCollection_ParabolicHeight", section.Height);
			SetValue("GutterSectionCollection_ParabolicWidth", section.Width);
		}

		private void SetConventionalGutter(IConventionalGutterSection section)
		{
			SetValue("GutterShape", (int)GutterShapeTypeEnum.ConventionalGutter);
			SetValue("GutterSectionCollection_RoadCrossSlope", section.RoadCrossSlope);
			SetValue("GutterSectionCollection_GutterWidth", section.GutterWidth);
			SetValue("GutterSectionCollection_GutterCrossSlope", section.GutterCrossSlope);
		}

		private void SetVShapedGutter(IVShapedGutterSection section)
		{
			SetValue("GutterShape", (int)GutterShapeTypeEnum.VShapedGutter);
			SetValue("GutterSectionCollection_RoadCrossSlope", section.RoadCrossSlope);
			SetValue("GutterSectionCollection_GutterWidth", section.GutterWidth);
			SetValue("GutterSectionCollection_GutterCrossSlope", section.GutterCrossSlope);
			SetValue("GutterSectionCollection_CurbCrossSlope", section.CurbCrossSlope);
		}

		private void SetTrapezoidalGutter(ITrapezoidalGutterSection section)
		{
			SetValue("GutterShape", (int)GutterShapeTypeEnum.TrapezoidalGutter);
			SetValue("GutterSectionCollection_BottomWidth", section.BottomWidth);
			SetValue("GutterSectionCollection_RightSideSlope", section.RightSideSlope);
			SetValue("GutterSectionCollection_LeftSideSlope", section.LeftSideSlope);
		}

		/// <summary>
		/// Points live in a separate collection found through the row's cross-section index. Its
		/// rows are deleted from index 0 until it is empty. Each point is then appended with X as
		/// offset and Y as elevation, the reverse of the loader's ReadChannelPoints, and the
		/// collection is written back for the gutter.
		/// </summary>
		private void SetIrregularGutter(int gutterId, IIrregularGutterSection section)
		{
			SetValue("GutterShape", (int)GutterShapeTypeEnum.IrregularGutter);

			IGutterSectionCollectionField gscField = this._Factory.DataManager.DomainElementField(
				"GutterSectionCollection",
				"HmiDataSetGeometry",
				"GutterLink") as IGutterSectionCollectionField;

			int crossSectionIndex = this.GetValue<int>("GutterSectionCollection_CrossSectionIndex");

			IGutterCrossSectionDataCollectionField gcscField =
				gscField.GetGutterCrossSectionDataFor(gutterId, crossSectionIndex);

			ICollectionFieldListManager gcscManager = (ICollectionFieldListManager)gcscField.GetValue(gutterId);

			while (gcscManager.Count > 0)
				gcscManager.Delete(0);

			foreach (var pnt in section.Points)
			{
				int i = gcscManager.Add();
				((IEditField)gcscManager.Field("GutterCrossSectionData_Offset")).SetValue(i, pnt.X);
				((IEditField)gcscManager.Field("GutterCrossSectionData_Elevation")).SetValue(i, pnt.Y);
			}

			gcscField.SetValue(gutterId, gcscManager);
		}

		/// <summary>
		/// Both accessors address the row in SectionIndex of SectionManager, so they work only
		/// after SetData has fetched the manager and added a row.
		/// </summary>
		private void SetValue(string fieldName, object value)
		{
			((IEditField)SectionManager.Field(fieldName)).SetValue(this.SectionIndex, value);
		}

		private TReturnType GetValue<TReturnType>(string fieldName)
		{
			return (TReturnType)SectionManager.Field(fieldName).GetValue(this.SectionIndex);
		}

		private int SectionIndex
		{
			get;
			set;
		}

		private ICollectionFieldListManager SectionManager
		{
			get;
			set;
		}

		private GutterEngineDataFactory _Factory;

	}
}
