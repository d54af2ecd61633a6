// Stand-in for the Standard Assets' MouseLook: the two look sensitivities the player's camera uses.
using System;

namespace UnityStandardAssets.Characters.FirstPerson
{
    [Serializable]
    public class MouseLook
    {
        public float XSensitivity = 2f;
        public float YSensitivity = 2f;
    }
}
