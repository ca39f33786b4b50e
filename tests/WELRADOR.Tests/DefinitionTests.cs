using System.Collections.Generic;
using DORLELIO.CT.WELRADOR.Controls;
using DORLELIO.CT.WELRADOR.Definition;
using DORLELIO.CT.WELRADOR.Dicom;
using Xunit;

namespace DORLELIO.CT.WELRADOR.Tests
{
	public class DefinitionTests
	{
		[Fact]
		public void MetaDataTypedGetAndSet()
		{
			MetaData md = new MetaData();
			md.Set(DicomDictionary.ROWS, 512);
			md.Set(DicomDictionary.PIXEL_SPACING, new[] { 0.5, 0.75 });
			md.Set(DicomDictionary.PATIENTS_NAME, new[] { "Doe", "Jane" });

			int rows;
			Assert.True(md.Get(DicomDictionary.ROWS, out rows));
			Assert.Equal(512, rows);
			double first;
			Assert.True(md.Get(DicomDictionary.PIXEL_SPACING, out first));
			Assert.Equal(0.5, first);
			string name;
			md.Get(DicomDictionary.PATIENTS_NAME, out name);
			Assert.Equal("Doe\\Jane", name);
			Assert.False(md.Get(DicomDictionary.COLUMNS, out rows));
			Assert.Equal(0, rows);
			Assert.Null(md.Get(DicomDictionary.COLUMNS));
			md.Set(DicomDictionary.ACQUISITION_DATE, new System.DateTime[0]);
			System.DateTime date;
			Assert.False(md.Get(DicomDictionary.ACQUISITION_DATE, out date));
		}

		[Fact]
		public void PrivateTagsAreRekeyedToTheirImplementor()
		{
			MetaData source = new MetaData();
			source.SetUnsafe(0x07A10010, "OTHER", -1);
			source.Set(ZentevikDictionary.TAMAR_COMPRESSION_TYPE, "PMSCT_RLE1");
			source.Set(DicomDictionary.ROWS, 4);
			uint actual = source.ActualTag(ZentevikDictionary.TAMAR_COMPRESSION_TYPE, false);
			Assert.Equal(0x07A11111u, actual);
			Assert.Equal("ELSCINT1", source.ImplementorOf(actual));

			MetaData range = source.GetRange(0x07A10000, 0x07A1FFFF);
			Assert.False(range.HasValue(DicomDictionary.ROWS));
			string type;
			Assert.True(range.Get(ZentevikDictionary.TAMAR_COMPRESSION_TYPE, out type));
			Assert.Equal("PMSCT_RLE1", type);

			MetaData target = new MetaData();
			target.SetUnsafe(0x07A10010, "ELSCINT1", -1);
			target.Combine(range);
			Assert.Equal(0x07A11011u, target.ActualTag(ZentevikDictionary.TAMAR_COMPRESSION_TYPE, false));
			Assert.True(target.Get(ZentevikDictionary.TAMAR_COMPRESSION_TYPE, out type));
			Assert.Equal("PMSCT_RLE1", type);
		}

		[Fact]
		public void WorkflowPageRaisesPropertyChangedOnRealChanges()
		{
			WorkflowPage page = new WorkflowPage("One");
			List<object> seen = new List<object>();
			page.PropertyChanged += (p, prop, old) => seen.Add(prop + ":" + old);

			page.Title = "Two";
			page.Title = "Two";
			page.Selected = true;
			page.ImageIndex = 3;

			Assert.Equal(new object[] { "Title:One", "Selected:False", "ImageIndex:-1" }, seen);
		}

		[Fact]
		public void ProgressBarIncrementsByTheStepUpToTheMaximum()
		{
			SolidProgressBar bar = new SolidProgressBar();
			bar.Size = new System.Drawing.Size(202, 10);
			bar.Maximum = 10;
			System.Func<int> drawn = () =>
			{
				System.Drawing.Bitmap image = new System.Drawing.Bitmap(202, 10);
				bar.DrawToBitmap(image, new System.Drawing.Rectangle(0, 0, 202, 10));
				return System.Linq.Enumerable.Count(System.Linq.Enumerable.Range(0, 202), x => image.GetPixel(x, 5).ToArgb() == bar.BarColor.ToArgb());
			};

			for (int i = 0; i < 4; i++)
				bar.Increment();
			bar.Increment(3);
			Assert.Equal(140, drawn());
			bar.Increment(5);
			Assert.Equal(200, drawn());
		}
	}
}
