/*
 * Toggles a HUD state on hudKey. Switching on disables pathing and waypoint movement and enables
 * camera follow and direct movement. Each press activates listToTurnOn and deactivates
 * listToTurnOff, or does the reverse when switching off.
 */
using UnityEngine;

public class HudTurnOn : MonoBehaviour
{
	public KeyCode hudKey;

	public GameObject[] listToTurnOn;

	public GameObject[] listToTurnOff;

	public AIPath playerPathing;

	public MoveTowards playerMoving;

	public WaypointMovement playerWaypoints;

	public CameraFollow cameraFollow;

	public bool isOn;

	private void Start()
	{
	}

	private void Update()
	{
		if (Input.GetKeyDown(hudKey))
		{
			isOn = !isOn;
			if (isOn)
			{
				playerPathing.enabled = false;
				playerWaypoints.enabled = false;
				cameraFollow.enabled = true;
				playerMoving.enabled = true;
			}
			foreach (GameObject itemToTurnOn in listToTurnOn)
			{
				itemToTurnOn.SetActive(isOn);
			}
			foreach (GameObject itemToTurnOff in listToTurnOff)
			{
				itemToTurnOff.SetActive(!isOn);
			}
		}
	}
}
