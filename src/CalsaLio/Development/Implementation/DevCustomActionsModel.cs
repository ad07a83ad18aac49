/*
 * Keeps named development actions in a dictionary so tools can register, remove and run them by
 * name. Adding under an existing name replaces the old action. Removing an unknown name does
 * nothing. Run logs a warning and returns false for a name that was never added, and returns true
 * after dispatching a known one.
 */
using System.Collections.Generic;
using CalsaLio.Development.API.Models;
using CalsaLio.Utils.Extensions;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;

namespace CalsaLio.Development.Implementation
{
    [UsedImplicitly]
    public class DevCustomActionsModel : IDevCustomActionsModel
    {
        private readonly Dictionary<string, UnityAction> actions = new Dictionary<string, UnityAction>();

        public void AddCustomAction(string name, UnityAction action)
        {
            actions[name] = action;
        }

        public void RemoveCustomAction(string name)
        {
            actions.Remove(name);
        }

        public bool Run(string name)
        {
            if (!actions.TryGetValue(name, out var action))
            {
                Debug.LogWarningFormat("[DevCustomActionsModel] No dev action named '{0}'", name);
                return false;
            }

            Debug.LogFormat("[DevCustomActionsModel] Running dev action '{0}'", name);
            action.Dispatch();
            return true;
        }
    }
}
