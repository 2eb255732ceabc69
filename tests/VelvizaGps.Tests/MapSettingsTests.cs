/*
 * Checks MapSettings colour lookups by name, its defaults, a save and load round trip through an
 * XML file, and that save and load failures each show a message while the loads return null.
 */
using System.Drawing;
using System.IO;
using Velviza.Gps;
using Xunit;

namespace VelvizaGps.Tests
{
	public class MapSettingsTests
	{
		[Fact]
		public void ColoursComeByNameAndOthersAreBlack()
		{
			// Purple is expected to come back Black, so only some colour names map to their
			// colour.
			var settings = new MapSettings { PointColor = "Yellow", PolygonColor = "Green", LineColor = "Purple" };

			Assert.Equal(Color.Yellow, settings.GetPointColor());
			Assert.Equal(Color.Green, settings.GetPolygonColor());
			Assert.Equal(Color.Black, settings.GetLineColor());
		}

		[Fact]
		public void DefaultsShowEverythingInRedPointsAndBluePolygons()
		{
			var settings = MapSettings.GetDefaultSettings();

			Assert.Equal(Color.Red, settings.GetPointColor());
			Assert.Equal(Color.Blue, settings.GetPolygonColor());
			Assert.Equal(Color.Black, settings.GetLineColor());
			Assert.Equal(PointShape.Circle, settings.PointShape);
			Assert.Equal(4, settings.PointSize);
			Assert.True(settings.ShowPoints && settings.ShowPolygons && settings.ShowLines);
			Assert.False(settings.FillPolygon);
		}

		[Fact]
		public void SettingsSavedToXmlLoadBackWithTheirPath()
		{
			var path = Path.GetTempFileName();
			var saved = MapSettings.GetDefaultSettings();
			saved.PointShape = PointShape.Triangle;
			saved.LineColor = "Green";
			saved.FillPolygon = true;
			saved.FilePath = path;

			MapSettings.Serialize(saved);
			// Loading from a copy shows that FilePath is set to the path the settings were read
			// from, not the saved one.
			var copy = path + ".copy";
			File.Copy(path, copy, true);
			var loaded = MapSettings.Deserialize(copy);

			Assert.Equal(PointShape.Triangle, loaded.PointShape);
			Assert.Equal(Color.Green, loaded.GetLineColor());
			Assert.True(loaded.FillPolygon);
			Assert.Equal(copy, loaded.FilePath);
			File.Delete(path);
			File.Delete(copy);
		}

		[Fact]
		public void SaveAndLoadErrorsAreShownInAMessage()
		{
			var captions = RunningForm.Watch();
			var path = Path.Combine(Path.GetTempPath(), "missing", "settings.xml");
			var malformed = Path.GetTempFileName();
			File.WriteAllText(malformed, "<MapSettings><PointColor>Red</MapSettings>");

			// Saving into a folder that does not exist, loading that missing path and loading
			// unclosed XML each fail; the three captions counted below are one message apiece.
			MapSettings.Serialize(new MapSettings { FilePath = path });
			Assert.Null(MapSettings.Deserialize(path));
			Assert.Null(MapSettings.Deserialize(malformed));

			Assert.Equal(3, captions.Count);
			File.Delete(malformed);
		}
	}
}
