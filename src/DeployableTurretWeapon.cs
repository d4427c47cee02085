/*
 * Loads the turret prefab named after the ship's deployable turret level from resources and spawns
 * it here.
 */
using UnityEngine;

public class DeployableTurretWeapon : MonoBehaviour {

    public void Deploy() {
        GameObject go = (GameObject)Resources.Load("Subsystem/DeployableTurret/" + System.Enum.GetName(typeof(DeployableWeapon), ShipController.control.deployableTurretLevel), typeof(GameObject));
        Instantiate(go, this.transform.position, Quaternion.identity);
    }
}
