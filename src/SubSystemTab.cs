/*
 * A tab button for one subsystem type in the select panel. SelectType redraws the linked
 * SubSystemSelect for this type, and that panel calls SetColor to highlight or unhighlight the
 * tab.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class SubSystemTab : MonoBehaviour
{
    public SubSystemType systemType;
    public SubSystemSelect sss;

    public Image buttonImage;
    // Use this for initialization
    void Start()
    {
        LoadData();
    }

    public void LoadData()
    {
        // Whether or not a holder exists, the button is left interactable. The locked state is
        // shown through SubSystemSelect's own button instead.
        SubSystemUpgradeHolder ssuh = ShipController.control.GetCurrentSubSystemUpgradeData(systemType);
        if(ssuh==null)
        {
            this.GetComponent<Button>().interactable = true;
            
        }
        else
        {
            this.GetComponent<Button>().interactable = true;
        }

    }

    public void SelectType()
    {
        sss.LoadData(systemType);
    }

    public void SetColor(Color col)
    {
        buttonImage.color = col;
    }
}
