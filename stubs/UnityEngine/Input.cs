// Stand-in for the Unity Input System package (not the real package): actions that a host's presses of a
// binding perform and cancel, and the mouse's screen position.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button, PassThrough }

    public class InputAction
    {
        internal static readonly List<InputAction> enabledActions = new List<InputAction>();

        public struct CallbackContext
        {
            internal object value;
            public T ReadValue<T>() where T : struct => value is T v ? v : default;
        }

        public string name { get; }
        public InputActionType type { get; }
        public string binding { get; }
        public bool enabled => enabledActions.Contains(this);
        public event Action<CallbackContext> performed, canceled;

        public InputAction(string name = null, InputActionType type = default, string binding = null)
        {
            this.name = name;
            this.type = type;
            this.binding = binding;
        }

        public void Enable() { if (!enabled) enabledActions.Add(this); }
        public void Disable() => enabledActions.Remove(this);

        /// <summary>Performs every enabled action bound to the path (the host's press), or cancels them.</summary>
        public static void Trigger(string bindingPath, object value, bool cancel = false)
        {
            foreach (InputAction action in enabledActions.ToArray())
            {
                if (action.binding != bindingPath || !action.enabled) continue;
                var context = new CallbackContext { value = value };
                try { (cancel ? action.canceled : action.performed)?.Invoke(context); }
                catch (Exception e) { EngineHost.LogException(e); }
            }
        }
    }

    public class Mouse
    {
        public static Mouse current { get; } = new Mouse();
        public Vector2Control position { get; } = new Vector2Control();
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class Vector2Control
    {
        Vector2 value;
        public Vector2 ReadValue() => value;
        /// <summary>The host moves the pointer.</summary>
        public void Set(Vector2 screenPosition) => value = screenPosition;
    }
}
