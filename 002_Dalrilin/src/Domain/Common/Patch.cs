/*
 * Wraps an optional update: Keep leaves the target unchanged, Set writes Value even when it is
 * null; default(Patch<T>) also means Keep.
 */
namespace Dalrilin.Domain.Common
{
    public struct Patch<T>
    {
        public bool Apply { get; }
        public T Value { get; }

        private Patch(bool apply, T value)
        {
            Apply = apply;
            Value = value;
        }

        public static Patch<T> Keep() => new Patch<T>(false, default);

        public static Patch<T> Set(T value) => new Patch<T>(true, value);
    }
}
