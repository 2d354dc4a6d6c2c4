using System;

namespace dalraRa.Common
{
    /// <summary>
    /// Use this class instead of System.Random which is time dependant.
    /// </summary>
    public static class BARandom
    {
        /// <summary>
        /// Shared by all callers; not locked, so calls from several threads can interleave.
        /// </summary>
        static Random random = new Random();

        /// <summary>
        /// Overrides the default constructor seeded by current time.
        /// </summary>
        /// <param name="seed"></param>
        public static void SetSeed(int seed)
        {
            // Replacing the generator makes later Next and NextDouble calls repeat for the same
            // seed.
            random = new Random(seed);
        }

        public static int Next(int maxValue)
        {
            // Returns 0 up to maxValue minus one; a negative maxValue throws.
            return random.Next(maxValue);
        }
        public static double NextDouble()
        {
            return random.NextDouble();
        }
    }
}
