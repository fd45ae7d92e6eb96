namespace Fentetor.Common
{
    /// <summary>
    /// Angle is in radians; conversions use the FentetorMath series approximations, so results hold
    /// only for small angles and radii.
    /// </summary>
    public class PolarCoordinate
    {
        public PolarCoordinate()
        {
            this.radius = 0f;
            this.radians = 0f;
        }

        public PolarCoordinate(float Radius, float Radians)
        {
            this.radius = Radius;
            this.radians = Radians;
        }

        public CartesianCoordinate ToCartesian()
        {
            return new CartesianCoordinate(this.radius * FentetorMath.cos(this.radians), this.radius * FentetorMath.sin(this.radians));
        }
        public void FromCartesian(float x, float y)
        {
            // FentetorMath.sqrt returns -1 when x*x + y*y exceeds 900, so radius is -1 for points
            // farther than 30 units.
            this.radius = FentetorMath.sqrt(x * x + y * y);
            // Avoids dividing by zero; a point on the y axis gets +/-PI/2 once the sign of y is
            // applied below.
            if (x == 0f)
            {
                this.radians = FentetorMath.PIo2;
            }
            else
            {
                // abs of arctan gives 0..PI/2, taken from PI when x < 0; then the sign of y is
                // restored.
                this.radians = FentetorMath.abs(FentetorMath.arctan(y / x));
                if (x < 0f)
                {
                    this.radians = FentetorMath.PI - this.radians;
                }
            }
            if (y < 0f)
            {
                this.radians = -this.radians;
            }
        }
        public float radius;
        public float radians;
    }
}
