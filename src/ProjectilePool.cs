/*
 * Object pool of projectile instances, with one list per weapon type. On the first Update it asks
 * WeaponControl for a count per weapon type and instantiates that many inactive copies of each
 * prefab, loaded from Resources under "Projectile/" plus the enum name. GetProjectile hands out
 * the first inactive instance of a type, and the caller's Fire reactivates it; the projectiles
 * return to the pool by deactivating themselves. CheckLoadExtraProjectiles and the empty-pool path
 * in GetProjectile grow a list when demand reaches its size. Start must create the lists before
 * any load, and Unity runs Start before the first Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProjectilePool : MonoBehaviour
{
    /// <summary>
    /// Static access point, set by the first pool whose Start runs; later pools leave it unchanged.
    /// </summary>
    public static ProjectilePool pool;

    /// <summary>
    /// Each list holds every instance ever created for one weapon type, active or not; this class
    /// never removes one.
    /// </summary>
    private List<BaseProjectile> Laser1;
    private List<BaseProjectile> Laser2;
    private List<BaseProjectile> Laser3;
    private List<BaseProjectile> Laser4;
    private List<BaseProjectile> Laser5;

    private List<BaseProjectile> Missile1;
    private List<BaseProjectile> Missile2;
    private List<BaseProjectile> Missile3;

    private List<BaseProjectile> MassAccel1;
    private List<BaseProjectile> MassAccel2;
    private List<BaseProjectile> MassAccel3;

    private List<BaseProjectile> PlasmaPulse1;
    private List<BaseProjectile> PlasmaPulse2;
    private List<BaseProjectile> PlasmaPulse3;

    private List<BaseProjectile> Railgun1;
    private List<BaseProjectile> Railgun2;
    private List<BaseProjectile> Railgun3;

    private List<BaseProjectile> IonCannon1;
    private List<BaseProjectile> IonCannon2;
    private List<BaseProjectile> IonCannon3;

    private List<BaseProjectile> Torpedo1;
    private List<BaseProjectile> Torpedo2;
    private List<BaseProjectile> Torpedo3;

    private List<BaseProjectile> Lightning1;
    private List<BaseProjectile> Lightning2;
    private List<BaseProjectile> Lightning3;

    /// <summary>
    /// Like the numbered lists above, these map one-to-one to WeaponType values through the three
    /// switches below.
    /// </summary>
    private List<BaseProjectile> eHarmoniser;
    private List<BaseProjectile> uTorrentiser;

    private List<BaseProjectile> Kornhub;
    private List<BaseProjectile> CoreChan;

    private List<BaseProjectile> MothershipLaser;

    /// <summary>
    /// Set after the one-time load in Update, so later frames skip it.
    /// </summary>
    bool RunOnUpdate = false;

    void Start()
    {
        if (pool == null)
        { pool = this; }
        // All pool lists must exist before LoadProjectiles or GetProjectile run; a call from
        // another script before this Start would find null lists.
        Laser1 = new List<BaseProjectile>();
        Laser2 = new List<BaseProjectile>();
        Laser3 = new List<BaseProjectile>();
        Laser4 = new List<BaseProjectile>();
        Laser5 = new List<BaseProjectile>();
        Missile1 = new List<BaseProjectile>();
        Missile2 = new List<BaseProjectile>();
        Missile3 = new List<BaseProjectile>();

        MassAccel1 = new List<BaseProjectile>();
        MassAccel2 = new List<BaseProjectile>();
        MassAccel3 = new List<BaseProjectile>();

        PlasmaPulse1 = new List<BaseProjectile>();
        PlasmaPulse2 = new List<BaseProjectile>();
        PlasmaPulse3 = new List<BaseProjectile>();

        Railgun1 = new List<BaseProjectile>();
        Railgun2 = new List<BaseProjectile>();
        Railgun3 = new List<BaseProjectile>();
        
        IonCannon1 = new List<BaseProjectile>();
        IonCannon2 = new List<BaseProjectile>();
        IonCannon3 = new List<BaseProjectile>();

        Torpedo1 = new List<BaseProjectile>();
        Torpedo2 = new List<BaseProjectile>();
        Torpedo3 = new List<BaseProjectile>();

        Lightning1 = new List<BaseProjectile>();
        Lightning2 = new List<BaseProjectile>();
        Lightning3 = new List<BaseProjectile>();

        eHarmoniser = new List<BaseProjectile>();
        uTorrentiser = new List<BaseProjectile>();

        Kornhub = new List<BaseProjectile>();
        CoreChan = new List<BaseProjectile>();

        MothershipLaser = new List<BaseProjectile>();
    }

    void Update()
    {
        // Runs once; later growth goes through CheckLoadExtraProjectiles or the fallback in
        // GetProjectile.
        if (!RunOnUpdate)
        {
            // Element i is the number of copies to create for the weapon type whose integer value
            // is i, so {3, 0, 2} loads three of type 0, none of type 1 and two of type 2.
            int[] qty = WeaponControl.weaponcontrol.WeaponCounts();

            for (int i = 0; i < qty.Length; i++)
            {
                // A zero count adds nothing and skips the Resources load entirely.
                LoadProjectiles(qty[i], i);
            }
            RunOnUpdate = true;
        }
    }

    //put this somewhere, it doesn't matter where it is, as long as it has a projectile before fire, it just needs the variable
    public void LoadProjectiles(int count, int weaponType)
    {
        // Only values named in the cases have a list; any other value leaves bpList null, and the
        // Add below then throws once count is positive.
        List<BaseProjectile> bpList = null;
        // The cast is needed because Update passes a loop index, which must equal the enum's
        // underlying value.
        switch ((WeaponType)weaponType)
        {
            case WeaponType.Laser1:
                bpList = Laser1;
                break;
            case WeaponType.Laser2:
                bpList = Laser2;
                break;
            case WeaponType.Laser3:
                bpList = Laser3;
                break;
            case WeaponType.Laser4:
                bpList = Laser4;
                break;
            case WeaponType.Laser5:
                bpList = Laser5;
                break;
            case WeaponType.Missile1:
                bpList = Missile1;
                break;
            case WeaponType.Missile2:
                bpList = Missile2;
                break;
            case WeaponType.Missile3:
                bpList = Missile3;
                break;
            case WeaponType.MassAccel1:
                bpList = MassAccel1;
                break;
            case WeaponType.MassAccel2:
                bpList = MassAccel2;
                break;
            case WeaponType.MassAccel3:
                bpList = MassAccel3;
                break;
            case WeaponType.PlasmaPulse1:
                bpList = PlasmaPulse1;
                break;
            case WeaponType.PlasmaPulse2:
                bpList = PlasmaPulse2;
                break;
            case WeaponType.PlasmaPulse3:
                bpList = PlasmaPulse3;
                break;
            case WeaponType.Railgun1:
                bpList = Railgun1;
                break;
            case WeaponType.Railgun2:
                bpList = Railgun2;
                break;
            case WeaponType.Railgun3:
                bpList = Railgun3;
                break;
            case WeaponType.IonCannon1:
                bpList = IonCannon1;
                break;
            case WeaponType.IonCannon2:
                bpList = IonCannon2;
                break;
            case WeaponType.IonCannon3:
                bpList = IonCannon3;
                break;
            case WeaponType.Torpedo1:
                bpList = Torpedo1;
                break;
            case WeaponType.Torpedo2:
                bpList = Torpedo2;
                break;
            case WeaponType.Torpedo3:
                bpList = Torpedo3;
                break;
            case WeaponType.Lightning1:
                bpList = Lightning1;
                break;
            case WeaponType.Lightning2:
                bpList = Lightning2;
                break;
            case WeaponType.Lightning3:
                bpList = Lightning3;
                break;
            case WeaponType.eHarmoniser:
                bpList = eHarmoniser;
                break;
            case WeaponType.uTorrentiser:
                bpList = uTorrentiser;
                break;
            case WeaponType.Kornhub:
                bpList = Kornhub;
                break;
            case WeaponType.CoreChan:
                bpList = CoreChan;
                break;
            case WeaponType.MotherShipLaser:
                bpList = MothershipLaser;
                break;
        }

        //test, load the projectile into memory
        GameObject projectile = null;
        // deploy holds only the latest copy; the list keeps the rest.
        GameObject deploy = null;

        // Each pass adds one inactive instance, so the list grows by exactly count.
        for (int i = 0; i < count; i++)
        {
            // The prefab is loaded once per call, on the first pass, and reused for the remaining
            // copies.
            if (projectile == null)
            {
                // GetName turns the integer back into the member name, so the prefab under
                // Resources/Projectile must be named exactly like the WeaponType member; if none
                // is found, Load returns null and Instantiate throws.
                projectile = (GameObject)Resources.Load("Projectile/" + System.Enum.GetName(typeof(WeaponType), weaponType), typeof(GameObject));
            }
            // Each copy is a separate scene object with its own state and is not parented under
            // the pool.
            deploy = Instantiate(projectile);
            // Copies start inactive, which is what marks them as free for GetProjectile.
            deploy.SetActive(false);
            // GetComponent finds the BaseProjectile subclass on the prefab root; the list stores
            // that component, not the GameObject.
            bpList.Add(deploy.GetComponent<BaseProjectile>());
        }
    }

    /// <summary>
    /// Tops up a pool when the projectiles that may be out at once could use it all up, comparing
    /// wCount weapons of this type times projectileCount each with the list size. With 3 weapons
    /// and 2 projectiles each, 6 &gt;= 6 existing instances adds 2 more, giving 8; with 10
    /// instances nothing is added. The top-up is projectileCount, not the shortfall, so a large gap
    /// closes over several calls.
    /// </summary>
    public void CheckLoadExtraProjectiles(int projectileCount, int weaponType)
    {
        int wCount = WeaponControl.weaponcontrol.WeaponCount(weaponType);
        List<BaseProjectile> bpList = null;
        switch ((WeaponType)weaponType)
        {
            case WeaponType.Laser1:
                bpList = Laser1;
                break;
            case WeaponType.Laser2:
                bpList = Laser2;
                break;
            case WeaponType.Laser3:
                bpList = Laser3;
                break;
            case WeaponType.Laser4:
                bpList = Laser4;
                break;
            case WeaponType.Laser5:
                bpList = Laser5;
                break;
            case WeaponType.Missile1:
                bpList = Missile1;
                break;
            case WeaponType.Missile2:
                bpList = Missile2;
                break;
            case WeaponType.Missile3:
                bpList = Missile3;
                break;
            case WeaponType.MassAccel1:
                bpList = MassAccel1;
                break;
            case WeaponType.MassAccel2:
                bpList = MassAccel2;
                break;
            case WeaponType.MassAccel3:
                bpList = MassAccel3;
                break;
            case WeaponType.PlasmaPulse1:
                bpList = PlasmaPulse1;
                break;
            case WeaponType.PlasmaPulse2:
                bpList = PlasmaPulse2;
                break;
            case WeaponType.PlasmaPulse3:
                bpList = PlasmaPulse3;
                break;
            case WeaponType.Railgun1:
                bpList = Railgun1;
                break;
            case WeaponType.Railgun2:
                bpList = Railgun2;
                break;
            case WeaponType.Railgun3:
                bpList = Railgun3;
                break;
            case WeaponType.IonCannon1:
                bpList = IonCannon1;
                break;
            case WeaponType.IonCannon2:
                bpList = IonCannon2;
                break;
            case WeaponType.IonCannon3:
                bpList = IonCannon3;
                break;
            case WeaponType.Torpedo1:
                bpList = Torpedo1;
                break;
            case WeaponType.Torpedo2:
                bpList = Torpedo2;
                break;
            case WeaponType.Torpedo3:
                bpList = Torpedo3;
                break;
            case WeaponType.Lightning1:
                bpList = Lightning1;
                break;
            case WeaponType.Lightning2:
                bpList = Lightning2;
                break;
            case WeaponType.Lightning3:
                bpList = Lightning3;
                break;
            case WeaponType.eHarmoniser:
                bpList = eHarmoniser;
                break;
            case WeaponType.uTorrentiser:
                bpList = uTorrentiser;
                break;
            case WeaponType.Kornhub:
                bpList = Kornhub;
                break;
            case WeaponType.CoreChan:
                bpList = CoreChan;
                break;
            case WeaponType.MotherShipLaser:
                bpList = MothershipLaser;
                break;
        }
        // The comparison uses >=, so a pool exactly equal to the demand still grows.
        if (wCount * projectileCount >= bpList.Count)
        {
            LoadProjectiles(projectileCount, weaponType);
        }
    }

    //the actual fire command, we search our list of enemy lasers (once on turret)
    public BaseProjectile GetProjectile(WeaponType wp)
    {
        // Same mapping as in LoadProjectiles; a type without a case leaves bpList null and the
        // foreach throws.
        List<BaseProjectile> bpList = null;
        switch (wp)
        {
            case WeaponType.Laser1:
                bpList = Laser1;
                break;
            case WeaponType.Laser2:
                bpList = Laser2;
                break;
            case WeaponType.Laser3:
                bpList = Laser3;
                break;
            case WeaponType.Laser4:
                bpList = Laser4;
                break;
            case WeaponType.Laser5:
                bpList = Laser5;
                break;
            case WeaponType.Missile1:
                bpList = Missile1;
                break;
            case WeaponType.Missile2:
                bpList = Missile2;
                break;
            case WeaponType.Missile3:
                bpList = Missile3;
                break;
            case WeaponType.MassAccel1:
                bpList = MassAccel1;
                break;
            case WeaponType.MassAccel2:
                bpList = MassAccel2;
                break;
            case WeaponType.MassAccel3:
                bpList = MassAccel3;
                break;
            case WeaponType.PlasmaPulse1:
                bpList = PlasmaPulse1;
                break;
            case WeaponType.PlasmaPulse2:
                bpList = PlasmaPulse2;
                break;
            case WeaponType.PlasmaPulse3:
                bpList = PlasmaPulse3;
                break;
            case WeaponType.Railgun1:
                bpList = Railgun1;
                break;
            case WeaponType.Railgun2:
                bpList = Railgun2;
                break;
            case WeaponType.Railgun3:
                bpList = Railgun3;
                break;
            case WeaponType.IonCannon1:
                bpList = IonCannon1;
                break;
            case WeaponType.IonCannon2:
                bpList = IonCannon2;
                break;
            case WeaponType.IonCannon3:
                bpList = IonCannon3;
                break;
            case WeaponType.Torpedo1:
                bpList = Torpedo1;
                break;
            case WeaponType.Torpedo2:
                bpList = Torpedo2;
                break;
            case WeaponType.Torpedo3:
                bpList = Torpedo3;
                break;
            case WeaponType.Lightning1:
                bpList = Lightning1;
                break;
            case WeaponType.Lightning2:
                bpList = Lightning2;
                break;
            case WeaponType.Lightning3:
                bpList = Lightning3;
                break;
            case WeaponType.eHarmoniser:
                bpList = eHarmoniser;
                break;
            case WeaponType.uTorrentiser:
                bpList = uTorrentiser;
                break;
            case WeaponType.Kornhub:
                bpList = Kornhub;
                break;
            case WeaponType.CoreChan:
                bpList = CoreChan;
                break;
            case WeaponType.MotherShipLaser:
                bpList = MothershipLaser;
                break;
        }
        
        // Linear scan in creation order, where the first inactive instance wins, so older
        // instances are reused first. Free is judged only by activeSelf, so the caller must
        // activate it (Fire does) before asking again, or the same instance comes back twice.
        foreach (BaseProjectile projectile in bpList)
        {
            if ((projectile.isActive()) == false)
            {
                return projectile;
            }
        }
        //emergecy load
        LoadProjectiles(2, (int)wp);
        return null;
    }
}
