using strange.extensions.signal.impl;

namespace CalsaLio.Strange
{
    /// <summary>
    /// Base of the project's payload-less signals.
    /// </summary>
    public class HSignal : Signal
    {
    }

    public class HSignal<T> : Signal<T>
    {
    }

    public class HSignal<T1, T2> : Signal<T1, T2>
    {
    }
}
