namespace CalsaLio.Strange
{
    /// <summary>
    /// Dispatched by HContext right after HMapContextBindingsSignal and the mediation of waiting
    /// views; contexts bind their Init commands to it.
    /// </summary>
    public class HPostContextBindingsSignal : HSignal
    {
    }
}
