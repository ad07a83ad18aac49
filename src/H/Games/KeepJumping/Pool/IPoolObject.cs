namespace H.Games.KeepJumping.Pool
{
    /// <summary>
    /// Reset by ObjectPool each time its object is spawned, new or reused.
    /// </summary>
    public interface IPoolObject
    {
        void Refresh();
    }
}
