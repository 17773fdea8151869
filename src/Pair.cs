/*
 * Builds a Pair<A, B>, letting the compiler infer both type arguments from the values passed.
 */
namespace RalmeNex
{
    public class Pair
    {
        public static Pair<A, B> Make<A, B>(A a, B b)
        {
            return new Pair<A, B>(a, b);
        }
    }
}
