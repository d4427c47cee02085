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
    }
}
