// Stand-in for ControlFreak2's input: the mouse button comes from the device's press and release commands.
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetMouseButton(int button) { return Input.GetMouseButton(button); }
        public static bool GetMouseButtonUp(int button) { return Input.GetMouseButtonUp(button); }
    }
}
