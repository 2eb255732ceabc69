using System.Collections.ObjectModel;
using System.Drawing;
using Velviza.Gps.Projections;
using Velviza.Gps.Shapes;

namespace Velviza.Gps
{
    /// <summary>
    /// Translates between a dataset and a geometry on the screen.
    /// </summary>
    public sealed class ScreenMapper
    {
        private readonly IProjector _projector;
        private Point _mapCenter;
        private int _mapHeight;
        private int _mapWidth;
        private int _viewableWidth;
        private int _viewableHeight;
        private PointD _projectedCenter;
        private GpsCoordinate _centerCoordinate;
        
        /// <summary>
        /// The projector must be non-null with an origin, since the centre starts at that origin.
        /// </summary>
        public ScreenMapper(IProjector projector, int mapWidth, int mapHeight)
        {
            _projector = projector;
            SetMapSize(mapWidth, mapHeight);
            SetCenterPoint(_projector.Origin);
            Zoom = 1;
        }

        public double Zoom
        {
            get;
            set;
        }

        public double Rotation
        {
            get;
            set;
        }

        public Point MapCenter
        {
            get { return _mapCenter; }
        }

        public int MapHeight
        {
            get { return _mapHeight; }
        }

        public int MapWidth
        {
            get { return _mapWidth; }
        }

        public GpsCoordinate CenterCoordinate
        {
            get { return _centerCoordinate; }
        }

        public IProjector Projector
        {
            get { return _projector; }
        }
        
        /// <summary>
        /// Sets the size of the map (on the images drawn by the CustomControl).
        /// </summary>
        /// <param name="mapWidth">The new map width</param>
        /// <param name="mapHeight">The new map height</param>
        public void SetMapSize(int mapWidth, int mapHeight)
        {
            // Resetting the map size also resets the viewable area to match, so
            // SetViewableAreaSize has to be called after this, not before.
            _mapHeight = _viewableHeight = mapHeight;
            _mapWidth = _viewableWidth = mapWidth;
            _mapCenter = new Point(_mapWidth/2, _mapHeight/2);
        }

        /// <summary>
        /// Sets the size of the viewable area (on the image presented by the CustomControl).
        /// </summary>
        /// <param name="viewableWidth">The new viewable width.</param>
        /// <param name="viewableHeight">The new viewable height.</param>
        public void SetViewableAreaSize(int viewableWidth, int viewableHeight)
        {
            _viewableWidth = viewableWidth;
            _viewableHeight = viewableHeight;
        }
        
        /// <summary>
        /// Zooms and pans so that the bounding rectangle of all of the shapes fills the viewable area.
        /// </summary>
        /// <param name="shapes"></param>
        public void ZoomToExtent(Collection<IShape> shapes)
        {
            // The first shape's edges are taken whatever their value. An empty collection leaves
            // everything at 0, which gives Zoom 0.95.
            var iXmin = 0;
            var iXmax = 0;
            var iYmin = 0;
            var iYmax = 0;
            var isFirst = true;
            
            foreach (var shape in shapes)
            {
                var xyExtent = shape.GetExtent();
                if (isFirst || xyExtent.Left < iXmin)
                    iXmin = xyExtent.Left;
                if (isFirst || xyExtent.Right > iXmax)
                    iXmax = xyExtent.Right;
                if (isFirst || xyExtent.Top < iYmin)
                    iYmin = xyExtent.Top;
                if (isFirst || xyExtent.Bottom > iYmax)
                    iYmax = xyExtent.Bottom;
                isFirst = false;
            }
            
            // Pan to the point. (Should be in the center of the viewable area.)
            var xDiff = iXmax - iXmin;
            var yDiff = iYmax - iYmin;
            
            // Zoom by the side that limits the fit, so the whole extent stays in view.
            if (xDiff > 0 && (yDiff == 0 || _viewableWidth/(double) xDiff <= _viewableHeight/(double) yDiff))
            {
                Zoom = _viewableWidth/(double) xDiff;
            }
            else if (yDiff > 0)
            {
                Zoom = _viewableHeight/(double)yDiff;
            }
            else
            {
                Zoom = 1;
            }
            // Zoom out just a litle bit.
            Zoom -= Zoom*0.05;

            // Pan to the center.
            var centerPoint = new PointD(iXmin + (xDiff / 2), iYmin + (yDiff / 2));
            SetCenterPoint(centerPoint);
        }

        /// <summary>
        /// Takes projected coordinates and keeps the GPS centre in step through the inverse
        /// projection.
        /// </summary>
        public void SetCenterPoint(PointD centerPoint)
        {
            _projectedCenter = centerPoint;
            _centerCoordinate = _projector.GetGpsCoordinate(centerPoint.X, centerPoint.Y);
        }
        
        public void SetCenterPoint(GpsCoordinate gpsCoordinate)
        {
            var x = _projector.GetXCoordinate(gpsCoordinate);
            var y = _projector.GetYCoordinate(gpsCoordinate);
            _projectedCenter = new PointD(x, y);
            _centerCoordinate = gpsCoordinate;
        }

        /// <summary>
        /// Project a specific shape using the current projector.
        /// </summary>
        /// <param name="shape"></param>
        public void Project(IShape shape)
        {
            shape.Project(_projector);
        }

        /// <summary>
        /// Sets the screen coordinate values on the passed in shape.
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="graphics"></param>
        /// <param name="mapSettings"></param>
        public void SetScreenCoordinates(IShape shape, Graphics graphics, MapSettings mapSettings)
        {
            // The order matters here, because the bounding and label rectangles depend on the
            // screen coordinates just set.
            shape.SetScreenCoordinates(_projectedCenter, _mapCenter, Zoom, Rotation);
            shape.SetBoundingRectangle(mapSettings);
            shape.SetLabelRectangle(graphics);
        }
        
        /// <summary>
        /// Pans the center point of the screen to the west by the specified distance.
        /// </summary>
        /// <param name="meters">Distance to pan.</param>
        public void PanWest(double meters)
        {
            // The sign is discarded, so direction comes only from which Pan method is called.
            if (meters < 0)
            {
                meters = -meters;
            }
            // The distance is divided by Zoom. At zoom 2 a 100-unit pan moves the centre 50 units.
            meters = meters/Zoom;
            SetCenterPoint(new PointD(_projectedCenter.X - meters, _projectedCenter.Y));
        }

        /// <summary>
        /// Pans the center point of the screen to the east by the specified distance.
        /// </summary>
        /// <param name="meters">Distance to pan.</param>
        public void PanEast(double meters)
        {
            if (meters < 0)
            {
                meters = -meters;
            }
            meters = meters/Zoom;
            SetCenterPoint(new PointD(_projectedCenter.X + meters, _projectedCenter.Y));
        }

        /// <summary>
        /// Pans the center point of the screen to the north by the specified distance.
        /// </summary>
        /// <param name="meters">Distance to pan.</param>
        public void PanNorth(double meters)
        {
            if (meters < 0)
            {
                meters = -meters;
            }
            meters = meters/Zoom;
            // The projected y grows northward, as in Albers.
            SetCenterPoint(new PointD(_projectedCenter.X, _projectedCenter.Y + meters));
        }

        /// <summary>
        /// Pans the center point of the screen to the south by the specified distance.
        /// </summary>
        /// <param name="meters">Distance to pan.</param>
        public void PanSouth(double meters)
        {
            if (meters < 0)
            {
                meters = -meters;
            }
            meters = meters/Zoom;
            SetCenterPoint(new PointD(_projectedCenter.X, _projectedCenter.Y - meters));
        }
    }
}
