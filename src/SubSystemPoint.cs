/*
 * A ship-layout button for one subsystem location. LoadData reads the installed type, shows its
 * icon, and tints it with SSNotAvailableColor when the slot holds Nothing. EditSubSystem opens the
 * select panel for an empty slot and the info panel otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SubSystemPoint : MonoBehaviour
{
    public Color SSavailableColor;
    public Color SSNotAvailableColor;

    public SubSystemLocation location;
    public Image iconImage;
    private SubSystemType currentSystem;

    // Use this for initialization
    void Start()
    {
        LoadData();
    }

    public void LoadData()
    {
        SubSystemType currentSS = ShipController.control.GetSubSystemTypeAtLocation(location);
        SubSystemDataIconData data = MothershipGUI.instance.GetSubSystemIconData(currentSS);
        iconImage.sprite = data.subSystemIcon;
        // Cached so EditSubSystem branches on the type seen at the last LoadData. The panels that
        // change a slot call LoadData again afterwards.
        currentSystem = currentSS;

        if(currentSS== SubSystemType.Nothing)
        {
            iconImage.color = SSNotAvailableColor;
        }
        else
        {
            iconImage.color = SSavailableColor;
        }

    }

    public void EditSubSystem()
    {
        if(currentSystem== SubSystemType.Nothing)
        {
            MothershipGUI.instance.OpenPanelSubSystemSelectPanel(location);
        }
        else
        {
            MothershipGUI.instance.OpenPanelSubSystemInfoPanel(location);
        }
    }

}
