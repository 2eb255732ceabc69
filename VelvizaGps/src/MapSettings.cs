/*
 * Stores map display options for points, polygons and lines, keeping colors as names that the
 * three getters turn into System.Drawing colors. It saves and loads these options as XML with
 * XmlSerializer at FilePath. File and XML errors during a save or load are shown in a Windows
 * Forms message box rather than thrown, so Deserialize returns null after one. GetDefaultSettings
 * supplies a starting set when no file is loaded.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace Velviza.Gps
{
	[Serializable]
	public class MapSettings
	{
		public bool ShowPoints { get; set; }
		public string PointColor { get; set; }
		public PointShape PointShape { get; set; }
		public int PointSize { get; set; }
		public bool ShowPointLabel { get; set; }

		public bool ShowPolygons { get; set; }
		public string PolygonColor { get; set; }
		public bool ShowPolygonLabel { get; set; }
		public bool FillPolygon { get; set; }

		public bool ShowLines { get; set; }
		public string LineColor { get; set; }
		public bool ShowLineLabel { get; set; }

		// Only used when loading or saving to an XML file
		public string FilePath { get; set; }

		public Color GetPointColor()
		{
			// The match is exact and case-sensitive: "Red" gives red, but "red", null or any other
			// name falls through to Black.
			switch (PointColor)
			{
				case "Yellow":
					return Color.Yellow;
				case "Red":
					return Color.Red;
				case "Blue":
					return Color.Blue;
				case "Green":
					return Color.Green;
			}

			return Color.Black;
		}

		public Color GetPolygonColor()
		{
			switch (PolygonColor)
			{
				case "Yellow":
					return Color.Yellow;
				case "Red":
					return Color.Red;
				case "Blue":
					return Color.Blue;
				case "Green":
					return Color.Green;
			}

			return Color.Black;
		}

		public Color GetLineColor()
		{
			switch (LineColor)
			{
				case "Yellow":
					return Color.Yellow;
				case "Red":
					return Color.Red;
				case "Blue":
					return Color.Blue;
				case "Green":
					return Color.Green;
			}

			return Color.Black;
		}

		public static void Serialize(MapSettings mapSettings)
		{
			// The file is opened inside the try block, so an IOException from opening the file is
			// shown like one from writing it.
			XmlSerializer xmlSerializer = new XmlSerializer(mapSettings.GetType());

			try
			{
				// StreamWriter replaces any existing file at FilePath rather than appending to it.
				using (TextWriter textWriter = new StreamWriter(mapSettings.FilePath))
				{
					xmlSerializer.Serialize(textWriter, mapSettings);
					textWriter.Close();
				}
			}
			catch (IOException ioException)
			{
				MessageBox.Show(string.Format("There was an error saving the map settings: {0}", ioException.Message));
			}
			catch (XmlException xmlException)
			{
				MessageBox.Show(string.Format("There was an error saving the map settings file: {0}", xmlException.Message));
			}
		}

		public static MapSettings Deserialize(string filePath)
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(MapSettings));

			// XmlSerializer reports malformed or mismatched XML as InvalidOperationException,
			// which the second catch handles; exceptions of other types propagate to the caller.
			try
			{
				using (TextReader textReader = new StreamReader(filePath))
				{
					MapSettings mapSettings = (MapSettings)xmlSerializer.Deserialize(textReader);
					// FilePath is itself a public property, so it is written into the XML; the
					// path actually read here replaces whatever value the file held.
					mapSettings.FilePath = filePath;
					return mapSettings;
				}
			}
			catch (IOException ioException)
			{
				MessageBox.Show(string.Format("There was an error retrieving the map settings: {0}", ioException.Message));
			}
			catch (InvalidOperationException xmlException)
			{
				MessageBox.Show(string.Format("There was an error retrieving the map settings file: {0}", xmlException.Message));
			}

			// Reached only after a message box was shown, so callers must treat null as a failed
			// load.
			return null;
		}

		public static MapSettings GetDefaultSettings()
		{
			// LineColor and FillPolygon are left unset, so lines draw Black through GetLineColor
			// and polygons start unfilled.
			return new MapSettings
			       	{
						PointColor = "Red",
						PointShape = PointShape.Circle,
						PointSize = 4,
						PolygonColor = "Blue",
						ShowPointLabel = true,
						ShowPolygonLabel = true,
						ShowLineLabel = true,
						ShowPoints = true,
						ShowPolygons = true,
						ShowLines = true
			       	};
		}
	}
}
