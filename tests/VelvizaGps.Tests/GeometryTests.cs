/*
 * Checks the geometry code against fixed numbers: great-circle distance and bearing near the
 * origin, destinations that cross the antimeridian, the Albers projection and its inverse, and how
 * a ScreenMapper centres, pans, fits a set of shapes and hands its state to each shape. Every
 * double is compared to a stated number of decimal places, so the expected values are rounded
 * results. A private recording shape stands in for real shapes, so the mapper's calls and
 * arguments can be read back.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using Velviza.Gps;
using Velviza.Gps.Projections;
using Velviza.Gps.Shapes;
using Xunit;

namespace VelvizaGps.Tests
{
	public class GeometryTests
	{
		/// <summary>
		/// Expected length in metres of one degree of arc along the equator or a meridian, used
		/// both as a distance result and as a distance to travel.
		/// </summary>
		private const double OneDegreeOnTheEquator = 111319.49;

		[Fact]
		public void GreatCircleGivesDistanceAndBearing()
		{
			var origin = new GpsCoordinate(0, 0);

			// Distance is checked along the equator and along a meridian, and in both directions,
			// all against the same value.
			Assert.Equal(OneDegreeOnTheEquator, GreatCircle.GetDistance(origin, new GpsCoordinate(0, 1)), 2);
			Assert.Equal(OneDegreeOnTheEquator, GreatCircle.GetDistance(new GpsCoordinate(1, 0), origin), 2);
			// Bearings are degrees clockwise from north: due north is 0, due east 90, and due west
			// 270 rather than -90, so results lie in the 0 to 360 range.
			Assert.Equal(0, GreatCircle.GetBearing(origin, new GpsCoordinate(1, 0)), 6);
			Assert.Equal(90, GreatCircle.GetBearing(origin, new GpsCoordinate(0, 1)), 6);
			Assert.Equal(270, GreatCircle.GetBearing(origin, new GpsCoordinate(0, -1)), 6);
		}

		[Fact]
		public void GreatCircleDestinationWrapsAcrossTheAntimeridian()
		{
			// Travelling east along the equator for one degree's length should add exactly one
			// degree of longitude and keep latitude at zero.
			var east = GreatCircle.GetDestinationCoordinate(new GpsCoordinate(0, 0), 90, OneDegreeOnTheEquator);
			Assert.Equal(0, east.LatitudeDecimal, 6);
			Assert.Equal(1, east.LongitudeDecimal, 6);

			// 50000 m is about 50000 / 111319.49 = 0.4492 degree, so 179.9 + 0.4492 = 180.3492,
			// which wraps by 360 to -179.6508.
			var acrossEast = GreatCircle.GetDestinationCoordinate(new GpsCoordinate(0, 179.9), 90, 50000);
			Assert.Equal(-179.6508, acrossEast.LongitudeDecimal, 4);

			// The mirror case: -179.9 - 0.4492 = -180.3492 wraps to 179.6508.
			var acrossWest = GreatCircle.GetDestinationCoordinate(new GpsCoordinate(0, -179.9), 270, 50000);
			Assert.Equal(179.6508, acrossWest.LongitudeDecimal, 4);
		}

		[Fact]
		public void AlbersNorthAmericaProjectsAndInverts()
		{
			var albers = new AlbersNorthAmerica();
			var point = new GpsCoordinate(35, -75);

			// The projection's origin maps to (0, 0), so x and y are offsets from that origin.
			Assert.Equal(0, albers.GetXCoordinate(albers.Origin), 6);
			Assert.Equal(0, albers.GetYCoordinate(albers.Origin), 6);
			// Fixed projected values for 35 N, 75 W; any change to the projection's parameters or
			// formulas changes them.
			Assert.Equal(1883285.31, albers.GetXCoordinate(point), 2);
			Assert.Equal(1541451.88, albers.GetYCoordinate(point), 2);

			// Inverting the rounded x and y must return the starting point to six decimals, tying
			// GetGpsCoordinate to the forward formulas.
			var back = albers.GetGpsCoordinate(1883285.31, 1541451.88);
			Assert.Equal(35, back.LatitudeDecimal, 6);
			Assert.Equal(-75, back.LongitudeDecimal, 6);
		}

		[Fact]
		public void ScreenMapperCentresOnACoordinateOrAPoint()
		{
			// An origin at 38.5, -97.75 makes that point project to (0, 0).
			var albers = new AlbersNorthAmerica(38.5, -97.75);
			// On a 200 by 100 screen the mapper's screen centre is half of each size, (100, 50),
			// and its first centre coordinate is the projection's origin object itself.
			var mapper = new ScreenMapper(albers, 200, 100);
			Assert.Equal(new Point(100, 50), mapper.MapCenter);
			Assert.Same(albers.Origin, mapper.CenterCoordinate);

			var field = new GpsCoordinate(38.6, -97.7);
			// Centring on a coordinate keeps that same object, as Assert.Same shows.
			mapper.SetCenterPoint(field);
			Assert.Same(field, mapper.CenterCoordinate);

			// Centring on a projected point converts it back through the projection, giving a new
			// coordinate equal to the field to six decimals.
			mapper.SetCenterPoint(new PointD(albers.GetXCoordinate(field), albers.GetYCoordinate(field)));
			Assert.Equal(38.6, mapper.CenterCoordinate.LatitudeDecimal, 6);
			Assert.Equal(-97.7, mapper.CenterCoordinate.LongitudeDecimal, 6);
		}

		[Fact]
		public void PansMoveTheCentreByTheDistanceOverZoom()
		{
			var albers = new AlbersNorthAmerica(38.5, -97.75);
			var mapper = new ScreenMapper(albers, 200, 100) { Zoom = 2 };

			// With zoom 2, panning north by 1000 moves the projected centre up 1000 / 2 = 500 in
			// y.
			mapper.PanNorth(1000);
			Assert.True(mapper.CenterCoordinate.LatitudeDecimal > 38.5);
			Assert.Equal(500, albers.GetYCoordinate(mapper.CenterCoordinate), 3);
			// The expected -1000 is 500 - 3000 / 2, so south moves y down by the size of the
			// distance even when the distance is negative.
			mapper.PanSouth(-3000);
			Assert.Equal(-1000, albers.GetYCoordinate(mapper.CenterCoordinate), 3);
			// East and west work the same on x: 0 + 1000 / 2 = 500, then 500 - 3000 / 2 = -1000.
			mapper.PanEast(1000);
			Assert.True(mapper.CenterCoordinate.LongitudeDecimal > -97.75);
			Assert.Equal(500, albers.GetXCoordinate(mapper.CenterCoordinate), 3);
			mapper.PanWest(3000);
			Assert.Equal(-1000, albers.GetXCoordinate(mapper.CenterCoordinate), 3);
		}

		[Fact]
		public void ZoomToExtentFitsAllShapesIncludingAnEdgeAtZero()
		{
			var mapper = new ScreenMapper(new AlbersNorthAmerica(), 200, 100);
			var shape = new TestShape(new Rectangle(0, 0, 10, 20));
			// The extents (0, 0, 10, 20) and (5, 5, 10, 5) join into 0 to 15 across and 0 to 20
			// down; the zoom is the smaller of 200 / 15 and 100 / 20, times 0.95, that is 5 * 0.95
			// = 4.75.
			mapper.ZoomToExtent(new Collection<IShape> { shape, new TestShape(new Rectangle(5, 5, 10, 5)) });
			mapper.SetScreenCoordinates(shape, null, null);

			Assert.Equal(100 / 20d * 0.95, mapper.Zoom, 6);
			// The centre handed to the shape is the middle of the 15 by 20 extent in whole
			// numbers: 15 / 2 gives 7 and 20 / 2 gives 10.
			Assert.Equal(7, shape.ProjectedCenter.X);
			Assert.Equal(10, shape.ProjectedCenter.Y);

			// A single extent 20 wide and 19 tall: 200 / 20 = 10 against 100 / 19, about 5.26, so
			// the height still sets the zoom, and an edge at zero is included.
			mapper.ZoomToExtent(new Collection<IShape> { new TestShape(new Rectangle(0, 0, 20, 19)) });
			Assert.Equal(100 / 19d * 0.95, mapper.Zoom, 6);

			// With no shapes the expected zoom is a factor of 1 scaled by 0.95, and the centre x
			// is 0.
			mapper.ZoomToExtent(new Collection<IShape>());
			mapper.SetScreenCoordinates(shape, null, null);
			Assert.Equal(0.95, mapper.Zoom, 6);
			Assert.Equal(0, shape.ProjectedCenter.X);
		}

		[Fact]
		public void ProjectAndSetScreenCoordinatesHandTheShapeTheMappersState()
		{
			var albers = new AlbersNorthAmerica();
			var mapper = new ScreenMapper(albers, 200, 100) { Zoom = 3, Rotation = 45 };
			var shape = new TestShape(Rectangle.Empty);
			var settings = MapSettings.GetDefaultSettings();
			// The centre is set to the projected point (10, 20) so the shape can be checked for
			// receiving x 10.
			mapper.SetCenterPoint(new PointD(10, 20));

			// The call list checked below expects Project, then SetScreenCoordinates,
			// SetBoundingRectangle and SetLabelRectangle, in that order.
			mapper.Project(shape);
			using (var bitmap = new Bitmap(10, 10))
			using (var graphics = Graphics.FromImage(bitmap))
			{
				// One call records three entries: it places the shape, passes on the settings, and
				// passes on the graphics.
				mapper.SetScreenCoordinates(shape, graphics, settings);
				Assert.Same(graphics, shape.Graphics);
			}

			Assert.Same(albers, shape.Projector);
			Assert.Equal(new[] { "Project", "SetScreenCoordinates", "SetBoundingRectangle", "SetLabelRectangle" }, shape.Calls);
			// The shape gets the mapper's projected centre, screen centre, zoom and rotation
			// unchanged, and the same settings object.
			Assert.Equal(10, shape.ProjectedCenter.X);
			Assert.Equal(new Point(100, 50), shape.MapCenter);
			Assert.Equal(new[] { 3d, 45d }, new[] { shape.Zoom, shape.Rotation });
			Assert.Same(settings, shape.MapSettings);
		}

		/// <summary>
		/// A caller's shape that notes what the mapper hands it.
		/// </summary>
		private sealed class TestShape : IShape
		{
			/// <summary>
			/// Fixed extent returned by GetExtent, so ZoomToExtent sees known rectangles.
			/// </summary>
			private readonly Rectangle _extent;
			/// <summary>
			/// Names of the IShape calls in the order they arrive, for the order check.
			/// </summary>
			public readonly List<string> Calls = new List<string>();
			public IProjector Projector;
			public PointD ProjectedCenter;
			public Point MapCenter;
			public double Zoom;
			public double Rotation;
			public MapSettings MapSettings;
			public Graphics Graphics;

			public TestShape(Rectangle extent)
			{
				_extent = extent;
			}

			/// <summary>
			/// Members the mapper does not use in these tests do nothing or return fixed values.
			/// </summary>
			public bool IsHighlighted { get; set; }
			public void Draw(MapSettings mapSettings, Graphics graphics) { }
			public void Highlight(MapSettings mapSettings, Graphics graphics) { }
			public Rectangle RemoveHighlight() { return Rectangle.Empty; }
			public void Label(MapSettings mapSettings, Graphics graphics) { }
			public bool NeedsToBeDrawn(MapSettings mapSettings, Graphics graphics, Rectangle clip) { return true; }
			public bool IsTapOn(Point tapPoint) { return false; }
			public Rectangle GetExtent() { return _extent; }

			public void Project(IProjector projector)
			{
				Calls.Add("Project");
				Projector = projector;
			}

			public void SetScreenCoordinates(PointD projectedCenter, Point mapCenter, double zoom, double rotation)
			{
				Calls.Add("SetScreenCoordinates");
				ProjectedCenter = projectedCenter;
				MapCenter = mapCenter;
				Zoom = zoom;
				Rotation = rotation;
			}

			public void SetBoundingRectangle(MapSettings mapSettings)
			{
				Calls.Add("SetBoundingRectangle");
				MapSettings = mapSettings;
			}

			public void SetLabelRectangle(Graphics graphics)
			{
				Calls.Add("SetLabelRectangle");
				Graphics = graphics;
			}
		}
	}
}
