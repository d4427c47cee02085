using UnityEngine;

/// <summary>
/// A door that OpenDoorTrigger opens and closes: it slides by openOffset, and opens only while openable.
/// </summary>
public class automaticDoors : MonoBehaviour {
	public bool openable;
	public bool isOpen;
	public Vector3 openOffset = new Vector3(0f, 0f, 5f);
	private Vector3 closedPosition;

	void Awake () {
		closedPosition = transform.localPosition;
	}

	public void setOpenable(bool value) {
		openable = value;
	}

	public void Open() {
		if (openable) {
			isOpen = true;
			transform.localPosition = closedPosition + openOffset;
		}
	}

	public void Close() {
		isOpen = false;
		transform.localPosition = closedPosition;
	}
}
