// Stand-in for HydraCommon's HydraMathUtils (the one helper src/Hydra uses).
using System;

namespace Hydra.HydraCommon.Utils
{
    public static class HydraMathUtils
    {
        /// <summary>True when a and b differ by no more than float rounding.</summary>
        public static bool Approximately(float a, float b)
        {
            return Math.Abs(a - b) <= Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), 1e-6f);
        }
    }
}
