/*
 * Projects latitude and longitude to planar meters with the Albers equal-area conic formulas on a
 * sphere of radius 6378137, and back again. The constructor derives n, C and the origin radius ρ0
 * once from the two standard parallels and the origin. The forward methods then need only θ = n(λ
 * − λ0) and ρ, and the inverse recovers both from x and y.
 */
using System;

namespace Velviza.Gps.Projections
{
    public class Albers
    {
        private const int EarthRadius = 6378137;
        private readonly double _originLatitudeRadians;
        private readonly double _originLongitudeRadians;
        private readonly double _pNot;
        private readonly double _c;
        private readonly double _n;

        public Albers(double parallelOne, double parallelTwo, GpsCoordinate origin)
        {
            _originLatitudeRadians = origin.LatitudeDecimal.ToRadians();
            _originLongitudeRadians = origin.LongitudeDecimal.ToRadians();
            // n is the mean of the parallels' sines; parallels whose sines cancel give n = 0, and
            // CalculateP then divides by zero.
            _n = CalculateN(parallelOne.ToRadians(), parallelTwo.ToRadians());
            _c = CalculateC(parallelOne.ToRadians(), _n);
            // Stored so y is measured from the origin latitude: at the origin θ is 0 and ρ equals
            // ρ0, so x and y both come out 0.
            _pNot = CalculateP(_c, _n, _originLatitudeRadians);
        }

        public double GetXCoordinate(GpsCoordinate destination)
        {
            var destinationLatitude = destination.LatitudeDecimal.ToRadians();
            var destinationLongitude = destination.LongitudeDecimal.ToRadians();

            var theta = CalculateTheta(_n, destinationLongitude, _originLongitudeRadians);
            var p = CalculateP(_c, _n, destinationLatitude);
            return p*Math.Sin(theta);
        }

        public double GetYCoordinate(GpsCoordinate destination)
        {
            var destinationLatitude = destination.LatitudeDecimal.ToRadians();
            var destinationLongitude = destination.LongitudeDecimal.ToRadians();

            var theta = CalculateTheta(_n, destinationLongitude, _originLongitudeRadians);
            var p = CalculateP(_c, _n, destinationLatitude);
            // For positive n, ρ shrinks as latitude rises, so y grows northward.
            return _pNot - p*Math.Cos(theta);
        }

        public GpsCoordinate GetGpsCoordinate(double x, double y)
        {
            var p = CalculateInverseP(x, y, _pNot);
            var theta = CalculateInverseTheta(x, y, _pNot);
            // Inverts ρ = R√(C − 2n sin φ)/n for φ, giving sin φ = (C − (ρn/R)²)/(2n).
            var latitude = Math.Asin((_c - Math.Pow(p*_n/EarthRadius, 2))/(2*_n));
            var longitude = _originLongitudeRadians + theta/_n;

            var latitudeDegrees = latitude.ToDegrees();
            var longitudeDegrees = longitude.ToDegrees();
            return new GpsCoordinate(latitudeDegrees, longitudeDegrees);
        }

        private static double CalculateN(double parallelOne, double parallelTwo)
        {
            return 0.5 * (Math.Sin(parallelOne) + Math.Sin(parallelTwo));
        }

        private static double CalculateC(double parallelOne, double n)
        {
            return Math.Pow(Math.Cos(parallelOne), 2) + 2 * n * Math.Sin(parallelOne);
        }

        private static double CalculateTheta(double n, double destinationLongitude, double originLongitude)
        {
            return n * (destinationLongitude - originLongitude);
        }

        private static double CalculateP(double c, double n, double latitude)
        {
            // Latitude is in radians; ρ comes out in meters because EarthRadius is in meters.
            return EarthRadius*(Math.Sqrt(c - 2*n*Math.Sin(latitude))/n);
        }

        private static double CalculateInverseP(double x, double y, double pNot)
        {
            return Math.Sqrt(Math.Pow(x, 2) + Math.Pow(pNot - y, 2));
        }

        private static double CalculateInverseTheta(double x, double y, double pNot)
        {
            return Math.Atan2(x, (pNot - y));
        }
    }
}
