// Stand-in for the Unity packages that the game uses.
using System;

namespace UnityEngine.SceneManagement
{
    public record struct Scene(string name);

    public static class SceneManager
    {
        // the host builds the scene
        public static Action build;
        public static Scene GetActiveScene() => new Scene("Game");
        /// <summary>
        /// Both overloads ignore their argument and flag a rebuild of this one scene, where Unity
        /// loads the scene asked for.
        /// </summary>
        public static void LoadScene(int index) => PlayerLoop.loadPending = true;
        public static void LoadScene(string name) => PlayerLoop.loadPending = true;
    }
}

namespace UnityEngine.InputSystem
{
    // the host presses it, holding a value, and lets go
    public class InputAction
    {
        public struct CallbackContext { }

        public event Action<CallbackContext> started, canceled;
        object value;

        public void Enable() { }
        public T ReadValue<T>() where T : struct => value is T held ? held : default;

        public void Press(object held = null)
        {
            value = held;
            started?.Invoke(default);
        }

        public void Release()
        {
            value = null;
            canceled?.Invoke(default);
        }
    }
}

namespace UnityEngine.Rendering
{
    class Nothing { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
        public void SetText(string text) => this.text = text;
    }
}
