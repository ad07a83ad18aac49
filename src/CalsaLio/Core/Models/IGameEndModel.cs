namespace CalsaLio.Core.Models
{
    public interface IGameEndModel
    {
        /// <summary>
        /// Reports a lost round. True when the round ends; false when a continue is offered
        /// instead.
        /// </summary>
        bool TryEndGame();
        void Init();
    }
}
