// Plain stand-in for Unity's Input System package: PlayerInput holds named actions, each with a
// held value and a performed event. It is not the package: it holds only what the game's scripts
// and the example host call, written from those callers.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        object value;

        public string name { get; }
        public bool enabled { get; private set; }
        public event Action<CallbackContext> performed;

        public InputAction(string name) { this.name = name; }

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        /// <summary>A disabled action reads as its default.</summary>
        public TValue ReadValue<TValue>() where TValue : struct => enabled && value is TValue v ? v : default;

        /// <summary>The host holds a value on the action, as a stick or mouse would.</summary>
        public void Hold(object heldValue) => value = heldValue;

        /// <summary>
        /// The host performs the action once; a disabled action fires nothing. A callback's
        /// exception is logged, and the game goes on.
        /// </summary>
        public void Perform()
        {
            try
            {
                if (enabled) performed?.Invoke(default);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        public struct CallbackContext { }
    }

    public class InputActionAsset
    {
        readonly Dictionary<string, InputAction> actions = new Dictionary<string, InputAction>();

        public InputAction this[string actionNameOrId] => actions[actionNameOrId];

        public InputAction AddAction(string name) => actions[name] = new InputAction(name);

        public void Enable()
        {
            foreach (InputAction action in actions.Values) action.Enable();
        }
    }

    /// <summary>Enables its actions when it comes alive.</summary>
    public class PlayerInput : MonoBehaviour
    {
        public InputActionAsset actions = new InputActionAsset();

        void OnEnable() => actions.Enable();
    }
}
