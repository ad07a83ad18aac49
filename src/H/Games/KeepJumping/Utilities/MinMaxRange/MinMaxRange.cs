/*
 * Serializable min/max pair. The base GetRandomValue just returns min, while the float and int
 * subclasses draw a value within the range.
 */
namespace H.Games.KeepJumping.Utilities.MinMaxRange
{
    [System.Serializable]
    public class MinMaxRange<T>
    {
        public T min, max;

        public MinMaxRange()
        {
        }

        public MinMaxRange(T min, T max)
        {
            this.min = min;
            this.max = max;
        }

        public virtual T GetRandomValue()
        {
            return min;
        }
    }
}
