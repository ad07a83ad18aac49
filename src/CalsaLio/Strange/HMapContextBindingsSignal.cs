namespace CalsaLio.Strange
{
    /// <summary>
    /// Dispatched by HContext once after mapBindings; contexts bind their Bind commands to it.
    /// </summary>
    public class HMapContextBindingsSignal : HSignal
    {
    }
}
