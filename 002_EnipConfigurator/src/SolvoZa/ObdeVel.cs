/*
 * Holds a radians-to-degrees factor and RoundOff, which rounds an integer to a multiple of
 * interval.
 */
namespace SolvoZa
{
    public class ObdeVel
    {
        public const float RadToDegCoefficient = 57.295776f;

        public static int RoundOff(int number, int interval)
        {
            int rest = number % interval;
            // With interval 10, 17 gives 20, 14 gives 10 and 15 gives 20. A value of -17 gives
            // -10, and interval 0 throws.
            number += rest < interval / 2 ? -rest : (interval - rest);
            return number;
        }
    }
}
