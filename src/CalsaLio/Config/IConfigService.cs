namespace CalsaLio.Config
{
    public interface IConfigService
    {
        /// <summary>
        /// The loaded config of type T, or null when there is none.
        /// </summary>
        T GetConfig<T>() where T : AbstractConfig;
    }
}
