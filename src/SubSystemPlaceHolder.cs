using UnityEngine;

public class SubSystemPlaceHolder : MonoBehaviour {

    public SubSystemLocation location;

    private GameObject go;

    // Use this for initialization
    void Start () {

    }
	
    public void Load() {
        SubSystemType ToLoad = ShipController.control.GetSubSystemTypeAtLocation(location);

        // An instance is replaced only when the slot's type changed. The same type keeps the
        // existing button and its charges.
        if (go != null && go.GetComponent<SubSystemButton>().subSystemType != ToLoad) {
            // Destroy old item.
            DestroyImmediate(go);
            go = null;
        }

        // Nothing leaves the slot empty, since any old instance was removed above.
        if (ToLoad == SubSystemType.Nothing) {
            // invalid weapon.  Bail
            return;
        }
        
        if (go == null) {
            // The prefab must sit at Subsystem/ with a name exactly matching the SubSystemType
            // member.
            go = (GameObject)Resources.Load("Subsystem/" + System.Enum.GetName(typeof(SubSystemType), ToLoad), typeof(GameObject));

            // Create selected weapon.
            go = Instantiate(go);
            go.transform.SetParent(this.transform, false);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            float heights = go.GetComponent<RectTransform>().rect.width;

            go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        }
    }
}
