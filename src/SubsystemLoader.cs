/*
 * Singleton that, on Awake, activates the objects of the layout matching
 * ShipController.control.subSystemLayout and deactivates those of every other layout. It then
 * calls Load on each SubSystemPlaceHolder found under the active layout's objects.
 * SetSubsystemView must run before LoadSubsystems because it fills layoutset.
 */
using System;
using UnityEngine;

public class SubsystemLoader : MonoBehaviour {

    public static SubsystemLoader instance;
    public SubSystemLayoutData[] layouts;
    private GameObject[] layoutset;
    private SubSystemPlaceHolder[] placeholders;

    [Serializable]
    public struct SubSystemLayoutData
    {
        public string name;
        public SubsystemLayout layout;
        public GameObject[] layoutObjects;
    }

	// Use this for initialization
	void Awake () {

        if (!instance) instance = this;
        if (instance != this) Destroy(this.gameObject);
        SetSubsystemView();
        LoadSubsystems();
	}

    private void SetSubsystemView()
    {
        for (int layoutIndex = 0; layoutIndex < layouts.Length; layoutIndex++)
        {
            if(layouts[layoutIndex].layout == ShipController.control.subSystemLayout)
            {
                // If several entries share the selected layout, the last one's objects are the
                // ones loaded, though all of them are activated.
                layoutset = layouts[layoutIndex].layoutObjects;
                
            }

            for(int i = 0; i < layouts[layoutIndex].layoutObjects.Length; i++)
            {
                if (layouts[layoutIndex].layout == ShipController.control.subSystemLayout)
                {
                    layouts[layoutIndex].layoutObjects[i].SetActive(true);
                }
                else layouts[layoutIndex].layoutObjects[i].SetActive(false);
            }
        }
    }

    public void LoadSubsystems()
    {
        for (int j = 0; j < layoutset.Length; j++)
        {
            // GetComponentsInChildren with no argument skips inactive objects, so this depends on
            // the activation done in SetSubsystemView.
            placeholders = layoutset[j].GetComponentsInChildren<SubSystemPlaceHolder>();
            for (int i = 0; i < placeholders.Length; i++)
            {
                placeholders[i].Load();
            }
        }
    }
}
