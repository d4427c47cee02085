/*
 * Shows which weapon a hardpoint slot holds by activating one of several icon objects and tinting
 * that icon's Image to mark the tier. LoadWeaponIcon first hides every icon through
 * DisableWeaponIcon. It then picks the icon and the colour from weaponTypeInstalled, so the field
 * must be set before the call. Each weapon family shares one icon object, and its tiers differ
 * only in colour. The shared icon objects and the colours are public fields, and each icon object
 * must be assigned before LoadWeaponIcon runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class HardpointTile : MonoBehaviour {

    /// <summary>
    /// Key that ShipEdit passes to ShipController.control to fetch this slot's HardpointData and to
    /// check whether the slot is unlocked.
    /// </summary>
    public string hardpointTag;

    /// <summary>
    /// LoadWeaponIcon reads this field. ShipEdit writes it before each call so the icon matches the
    /// hardpoint data.
    /// </summary>
    public WeaponType weaponTypeInstalled;

    /// <summary>
    /// One icon object per weapon family, shared by all tiers of that family. DisableWeaponIcon
    /// deactivates every one of these, so an unassigned field stops it with an exception.
    /// </summary>
    public GameObject LaserWeapon;
    public GameObject MissileWeapon;
    public GameObject MassWeapon;
    public GameObject PlasmaWeapon;
    public GameObject RailgunWeapon;
    public GameObject IonWeapon;

    public GameObject Mining;
    public GameObject TractorBeam;
    public GameObject emptyItem;

    /// <summary>
    /// Tier tints chosen in LoadWeaponIcon: level 1 mostly uses bronze, level 2 silver and level 3
    /// gold, and Laser4 uses purple.
    /// </summary>
    public Color bronze;
    public Color gold;
    public Color purple;
    public Color silver;


    public void LoadWeaponIcon()
    {
        // Hide every icon first, so exactly one icon is active when the method returns.
        DisableWeaponIcon();
        GameObject m_chosenTile = null;
        Color m_color = new Color(255, 255, 255);

        // weaponTypeInstalled must match one of these cases. If none matches, m_chosenTile stays
        // null and the lines after the switch throw.
        switch (weaponTypeInstalled)
        {
            case WeaponType.Laser1:
                m_chosenTile = LaserWeapon;
                m_color = bronze;
                break;
            case WeaponType.Laser2:
                m_chosenTile = LaserWeapon;
                m_color = silver;
                break;
            case WeaponType.Laser3:
                m_chosenTile = LaserWeapon;
                m_color = gold;
                break;
            case WeaponType.Laser4:
                m_chosenTile = LaserWeapon;
                m_color = purple;
                break;
            case WeaponType.Laser5:
                m_chosenTile = LaserWeapon;
                m_color = silver;
                break;
            case WeaponType.Missile1:
                m_chosenTile = MissileWeapon;
                m_color = bronze;
                break;
            case WeaponType.Missile2:
                m_chosenTile = MissileWeapon;
                m_color = silver;
                break;
            case WeaponType.Missile3:
                m_chosenTile = MissileWeapon;
                m_color = gold;
                break;
            case WeaponType.MassAccel1:
                m_chosenTile = MassWeapon;
                m_color = bronze;
                break;
            case WeaponType.MassAccel2:
                m_chosenTile = MassWeapon;
                m_color = silver;
                break;
            case WeaponType.MassAccel3:
                m_chosenTile = MassWeapon;
                m_color = gold;
                break;
            case WeaponType.PlasmaPulse1:
                m_chosenTile = PlasmaWeapon;
                m_color = bronze;
                break;
            case WeaponType.PlasmaPulse2:
                m_chosenTile = PlasmaWeapon;
                m_color = silver;
                break;
            case WeaponType.PlasmaPulse3:
                m_chosenTile = PlasmaWeapon;
                m_color = gold;
                break;
            case WeaponType.Railgun1:
                m_chosenTile = RailgunWeapon;
                m_color = bronze;
                break;
            case WeaponType.Railgun2:
                m_chosenTile = RailgunWeapon;
                m_color = silver;
                break;
            case WeaponType.Railgun3:
                m_chosenTile = RailgunWeapon;
                m_color = gold;
                break;
            case WeaponType.IonCannon1:
                m_chosenTile = IonWeapon;
                m_color = bronze;
                break;
            case WeaponType.IonCannon2:
                m_chosenTile = IonWeapon;
                m_color = silver;
                break;
            case WeaponType.IonCannon3:
                m_chosenTile = IonWeapon;
                m_color = gold;
                break;
            case WeaponType.TractorBeam1:
                m_chosenTile = TractorBeam;
                m_color = bronze;
                break;
            case WeaponType.TractorBeam2:
                m_chosenTile = TractorBeam;
                m_color = silver;
                break;
            case WeaponType.TractorBeam3:
                m_chosenTile = TractorBeam;
                m_color = gold;
                break;
            case WeaponType.MiningLaser1:
                m_chosenTile = Mining;
                m_color = bronze;
                break;
            case WeaponType.MiningLaser2:
                m_chosenTile = Mining;
                m_color = silver;
                break;
            case WeaponType.MiningLaser3:
                m_chosenTile = Mining;
                m_color = gold;
                break;
            // An empty slot shows the emptyItem icon, tinted silver.
            case WeaponType.Nothing:
                m_chosenTile = emptyItem;
                m_color = silver;
                break;
        }

        
        // The chosen icon must carry an Image, and setting its color tints the sprite. For
        // example, Missile2 activates MissileWeapon and tints it silver.
        Image m_imageComponent = m_chosenTile.GetComponent<Image>();
        m_chosenTile.SetActive(true);
        m_imageComponent.color = m_color;
    }

    /// <summary>
    /// Deactivates all nine icon objects, so LoadWeaponIcon can then turn on a single one.
    /// </summary>
    void DisableWeaponIcon()
    {
        LaserWeapon.SetActive(false);
        MissileWeapon.SetActive(false);
        MassWeapon.SetActive(false);
        PlasmaWeapon.SetActive(false);
        RailgunWeapon.SetActive(false);
        IonWeapon.SetActive(false);
        Mining.SetActive(false);
        TractorBeam.SetActive(false);
        emptyItem.SetActive(false);
    }
}
