using UnityEngine;

public class DisableObjectsIfFlagSet : BaseFlagWatcher {

		public GameObject[] disableObjects;
		
		
		// Use this for initialization
		void Start () {
			base.Start();
		}
		
		// Update is called once per frame
		void Update () {
			
			base.Update();
			
			if (spent)
			{
			foreach (GameObject go in disableObjects)
			{
				go.SetActive(false);
			}
				gameObject.SetActive(false);
			}
		}
}
