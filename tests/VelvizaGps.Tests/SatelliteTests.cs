/*
 * Checks how a satellite is placed and drawn on the sky plot: its offsets from elevation and
 * azimuth, where SatellitePlotter draws it on a 200 by 200 bitmap, its signal bar, and
 * SatelliteData's count and text. Plot finds a drawn satellite only by its colour, so each drawing
 * test names the colour it expects and then checks the bounding box of the pixels in that colour.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Velviza.Gps;
using Xunit;

namespace VelvizaGps.Tests
{
	public class SatelliteTests
	{
		/// <summary>
		/// At scale 1, elevation 0 and azimuth 90 give x 90, y 0, so east is to the right at a
		/// distance of 90. Azimuth 0 gives y -90, so north is up. Elevation 45 and azimuth 180 give
		/// y 45, halfway down towards the south.
		/// </summary>
		[Theory]
		[InlineData(0, 90, 90, 0)]
		[InlineData(0, 0, 0, -90)]
		[InlineData(45, 180, 0, 45)]
		public void PlotOffsetsGrowFromTheZenithWithNorthUp(int elevation, int azimuth, int x, int y)
		{
			var satellite = new Satellite { Elevation = elevation, Azimuth = azimuth };

			Assert.Equal(x, satellite.GetPlotXOffset(1));
			Assert.Equal(y, satellite.GetPlotYOffset(1));
		}

		/// <summary>
		/// Each row gives the colour expected for that id and in-use state, and the test finds the
		/// satellite only by that colour.
		/// </summary>
		[Theory]
		[InlineData(5, true, 152, 251, 152)]
		[InlineData(5, false, 255, 0, 0)]
		[InlineData(48, false, 100, 149, 237)]
		public void PlotterDrawsASatelliteAtTheZenithInTheCentreInItsColour(int id, bool isInUse, int red, int green, int blue)
		{
			var color = Color.FromArgb(red, green, blue);
			var satellite = new Satellite { Id = id, Elevation = 90, IsInUse = isInUse, IsVisible = true };

			var drawn = Plot(satellite, color);

			// (100, 100) is the centre of the 200 by 200 control, where the zenith lies. Keeping
			// the width under 40 means a small mark must match, not a wide area in the same
			// colour.
			Assert.True(drawn.Contains(100, 100), drawn.ToString());
			Assert.True(drawn.Width < 40, drawn.ToString());
		}

		[Fact]
		public void PlotterPlacesTheHorizonAtTheRadiusAndSkipsHiddenSatellites()
		{
			var east = new Satellite { Id = 7, Elevation = 0, Azimuth = 90, IsVisible = true };
			var hidden = new Satellite { Id = 9, Elevation = 0, Azimuth = 270, IsVisible = false };

			// At elevation 0 and azimuth 90 the satellite lands at 100 + 90 = 190, so the horizon
			// is 90 from the centre. The hidden satellite leaves no pixel in the colour, so its
			// bounds stay empty.
			Assert.True(Plot(east, Color.Red).Contains(190, 100));
			Assert.Equal(Rectangle.Empty, Plot(hidden, Color.Red));
		}

		[Fact]
		public void SignalBarIsScaledToTheSignalAndDrawnOnlyInUse()
		{
			var inUse = new Satellite { Id = 5, SignalToNoiseRatio = 45, IsInUse = true };
			var notInUse = new Satellite { Id = 6, SignalToNoiseRatio = 45 };

			using (var bitmap = new Bitmap(99, 10))
			using (var graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(Color.White);
				inUse.DrawHorizontalSignalBar(graphics, new Rectangle(0, 0, 99, 10));
				notInUse.DrawHorizontalSignalBar(graphics, new Rectangle(0, 0, 99, 10));

				// In a 99-pixel-wide rectangle, a signal-to-noise ratio of 45 must fill pixel 44
				// but not pixel 90. Row 9 being filled shows the bar takes the full height.
				Assert.Equal(Color.PaleGreen.ToArgb(), bitmap.GetPixel(2, 1).ToArgb());
				Assert.Equal(Color.PaleGreen.ToArgb(), bitmap.GetPixel(44, 9).ToArgb());
				Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(90, 1).ToArgb());
			}
		}

		[Fact]
		public void SatelliteDataCountsTheUsedChannelsInItsTable()
		{
			// Two nonzero entries in ChannelIndexes must count as two satellites in use, whatever
			// the number in view.
			var data = new SatelliteData { NumberOfSatellitesInView = 9 };
			data.ChannelIndexes[1] = 4;
			data.ChannelIndexes[3] = 33;

			Assert.Equal(2, data.NumberOfSatellitesInUse);
			Assert.Contains("Satellites In View: 9\r\nSatellites In Use: 2\r\n", data.ToString());
			Assert.Contains("ID: 48\r\n", data.ToString());
		}

		/// <summary>
		/// Draws the plot and the satellite on a 200 by 200 control's bitmap, and gives the bounds
		/// of the pixels in the colour.
		/// </summary>
		private static Rectangle Plot(Satellite satellite, Color color)
		{
			using (var control = new Panel { Width = 200, Height = 200 })
			using (var bitmap = new Bitmap(200, 200))
			using (var graphics = Graphics.FromImage(bitmap))
			{
				// The null placed before the satellite means DrawSatellites has to pass over null
				// entries. The pixel at (0, 0) being black shows the plot background was drawn.
				var plotter = new SatellitePlotter(control);
				plotter.DrawPlot(graphics);
				plotter.DrawSatellites(graphics, new Collection<Satellite> { null, satellite });
				Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(0, 0).ToArgb());

				var bounds = Rectangle.Empty;
				for (var x = 0; x < 200; x++)
				{
					for (var y = 0; y < 200; y++)
					{
						if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
						{
							// The first match starts a new rectangle, because a union with
							// Rectangle.Empty would stretch the bounds back to (0, 0).
							bounds = bounds.IsEmpty ? new Rectangle(x, y, 1, 1) : Rectangle.Union(bounds, new Rectangle(x, y, 1, 1));
						}
					}
				}
				return bounds;
			}
		}
	}
}
