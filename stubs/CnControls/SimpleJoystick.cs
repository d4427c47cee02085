// Stand-in for CN Controls' SimpleJoystick (as modified by the game): on-screen joystick input that the host sets.
using UnityEngine;

namespace CnControls
{
    public class SimpleJoystick : MonoBehaviour
    {
        /// <summary>Where the stick points; set by the host.</summary>
        public Vector3 direction;
        /// <summary>Whether the stick is held away from its centre; set by the host.</summary>
        public bool isMovingDirection;
        /// <summary>Set by the host when the stick is pressed; the game clears it after reading.</summary>
        public bool PointerDownThisFrame;

        public Vector3 currentDirection()
        {
            return direction;
        }

        /// <summary>The player presses the stick and holds it toward "X Z" (on the XZ plane), as a touch on it would.</summary>
        public void Hold(string xz)
        {
            var p = xz.Split(' ');
            direction = new Vector3(float.Parse(p[0], System.Globalization.CultureInfo.InvariantCulture), 0f, float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture));
            isMovingDirection = true;
            PointerDownThisFrame = true;
        }

        /// <summary>The player lets the stick go.</summary>
        public void Release()
        {
            direction = Vector3.zero;
            isMovingDirection = false;
        }
    }
}
