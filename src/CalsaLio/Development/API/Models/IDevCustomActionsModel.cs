using UnityEngine.Events;

namespace CalsaLio.Development.API.Models
{
    /// <summary>
    /// Named developer actions that a debug console can run.
    /// </summary>
    public interface IDevCustomActionsModel
    {
        /// <summary>
        /// A second action under the same name replaces the first.
        /// </summary>
        void AddCustomAction(string name, UnityAction action);

        void RemoveCustomAction(string name);

        /// <summary>
        /// Returns false when no action has that name.
        /// </summary>
        bool Run(string name);
    }
}
