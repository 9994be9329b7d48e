// Stand-in for CenterSpace.Free.NormalDist (CenterSpace's free normal distribution), over MathNet.Numerics.
using MathNet.Numerics.Distributions;

namespace CenterSpace.Free
{
    public class NormalDist
    {
        private Normal normal;

        public NormalDist(double mean, double sigma)
        {
            normal = new Normal(mean, sigma);
        }

        public double CDF(double x)
        {
            return normal.CumulativeDistribution(x);
        }
    }
}
