/*
 * Groups two values of independent types in a small mutable struct.
 */
namespace RalmeNex
{
    public struct Pair<A, B>
    {
        public A first;
        public B second;
        public Pair(A a, B b)
        {
            first = a;
            second = b;
        }
    }
}
