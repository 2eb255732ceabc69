/*
 * Adapts Albers to IProjector with fixed standard parallels of 29.5 and 45.5 degrees. The
 * parameterless constructor puts the origin at latitude 23, longitude −96, and the other
 * constructor moves only the origin. All three projection calls pass straight through to the
 * single Albers instance.
 */
namespace Velviza.Gps.Projections
{
    public sealed class AlbersNorthAmerica : IProjector
    {
        private const double OriginLatitude = 23;
        private const double OriginLongitude = -96;
        private const double StandardParallelOne = 29.5;
        private const double StandardParallelTwo = 45.5;
        private readonly GpsCoordinate _origin;
        private readonly Albers _albers;

        public AlbersNorthAmerica()
        {
            _origin = new GpsCoordinate(OriginLatitude, OriginLongitude);
            // With these parallels n = (sin 29.5° + sin 45.5°)/2 ≈ (0.492 + 0.713)/2 ≈ 0.603.
            _albers = new Albers(StandardParallelOne, StandardParallelTwo, _origin);
        }

        public AlbersNorthAmerica(double originLatitude, double originLongitude)
        {
            _origin = new GpsCoordinate(originLatitude, originLongitude);
            _albers = new Albers(StandardParallelOne, StandardParallelTwo, _origin);
        }

        public GpsCoordinate Origin
        {
            get { return _origin; }
        }

        public double GetXCoordinate(GpsCoordinate coordinate)
        {
            return _albers.GetXCoordinate(coordinate);
        }

        public double GetYCoordinate(GpsCoordinate coordinate)
        {
            return _albers.GetYCoordinate(coordinate);
        }
        
        public GpsCoordinate GetGpsCoordinate(double x, double y)
        {
            return _albers.GetGpsCoordinate(x, y);
        }
    }
}
