namespace CalsaLio.AsyncLoader
{
    /// <summary>
    /// Reference-counted loading overlay: each TryShow needs a matching TryHide.
    /// </summary>
    public interface IAsyncLoaderModel
    {
        void TryShow(bool fullFade = false);
        void TryHide();
    }
}
