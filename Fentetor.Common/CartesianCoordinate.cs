/*
 * Holds a 2-D point in public x and y floats and converts it to and from polar form with the
 * FentetorMath approximations. ToPolar returns a new PolarCoordinate whose angle lies in -PI..PI,
 * while FromPolar overwrites x and y in place.
 */
namespace Fentetor.Common
{
    public class CartesianCoordinate
    {
        public CartesianCoordinate()
        {
            this.x = 0f;
            this.y = 0f;
        }

        public CartesianCoordinate(float X, float Y)
        {
            this.x = X;
            this.y = Y;
        }

        public PolarCoordinate ToPolar()
        {
            // abs of arctan gives 0..PI/2, taken from PI when x < 0; the sign of y is applied below.
            float radians = FentetorMath.abs(FentetorMath.arctan(this.y / this.x));
            if (this.x < 0f)
            {
                radians = FentetorMath.PI - radians;
            }
            if (this.y < 0f)
            {
                // The angle is negated for points below the x-axis. Example: (3, -4) gives a
                // radius near 5 and about -0.93 radians.
                return new PolarCoordinate(FentetorMath.sqrt(this.x * this.x + this.y * this.y), -radians);
            }
            return new PolarCoordinate(FentetorMath.sqrt(this.x * this.x + this.y * this.y), radians);
        }
        public void FromPolar(float Radius, float Radians)
        {
            this.x = Radius * FentetorMath.cos(Radians);
            this.y = Radius * FentetorMath.sin(Radians);
        }
        public float x;
        public float y;
    }
}
