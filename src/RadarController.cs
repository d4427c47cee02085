/*
 * Places radar icons on a circle of radius radarDiameter around the ship. The station icon points
 * toward the world origin, and when RadarLevel is above 1 there is one icon per asteroid. Start
 * registers the static rc instance and waits one second before DelayedStart creates the icons.
 * UpdateRadar then reschedules itself every repeatUpdate seconds through Invoke. Targets inside
 * the radius have their icons hidden, and asteroid icons shrink from closeScale to farScale with
 * distance. asteroids[i] is paired with roidIcons[i] by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class RadarController : MonoBehaviour {

    public int RadarLevel;

    public GameObject asteroidIcon;
    public GameObject stationIcon;
    public List<GameObject> roidIcons;
    public List<Asteroid> asteroids;
    public float closeDistance;
    public float farDistance;
    public float closeScale;
    public float farScale;
    /// <summary>
    /// Holds the first instance to run Start; later instances leave it unchanged.
    /// </summary>
    public static RadarController rc;

    public float radarDiameter;

    public float repeatUpdate;

	// Use this for initialization
	void Start () {
        if (rc == null)
        {
            rc = this;
        }
        Invoke("DelayedStart", 1.0f);
	}

    void DelayedStart()
    {
        // The stationIcon field is replaced by the scene copy, so from here on it refers to that
        // instance and not to the original object.
        GameObject m_stationIngo = Instantiate(stationIcon);
        stationIcon = m_stationIngo;
        stationIcon.SetActive(false);

        if (RadarLevel > 1)
        {
            // Only asteroids that exist at this moment are added to the list, each with its own
            // hidden icon at the same index.
            Asteroid[] m_asteroidGameObjects = FindObjectsOfType<Asteroid>();

            foreach(Asteroid m_a in m_asteroidGameObjects)
            {
                asteroids.Add(m_a);
                m_stationIngo = Instantiate(asteroidIcon);
                m_stationIngo.SetActive(false);
                roidIcons.Add(m_stationIngo);
            }

        }

        Invoke("UpdateRadar", repeatUpdate);
    }

    void UpdateRadar()
    {
        // This is the square of radarDiameter. It is compared with squared distances below, so no
        // square root is needed for asteroids inside the radius.
        float m_diameter = Mathf.Pow(radarDiameter, 2);
        Vector3 m_shipPosition = SetStaticShipObject.shipTransformCache.position;
        float m_sqrMag;
        Vector3 m_subtractVector;
        // The station is at the origin, and its icon shows only once the ship is farther away than
        // radarDiameter. The icon sits at that distance from the ship, in the XZ direction of the
        // negated ship position.
        if (Vector3.Distance(m_shipPosition, new Vector3(0,0,0)) > radarDiameter)
        {
            m_subtractVector = StarMaths.ReturnPointAtDistance(new Vector3(m_shipPosition.x * -1, 0, m_shipPosition.z * -1), radarDiameter);
            if (!stationIcon.activeInHierarchy)
            {
                stationIcon.SetActive(true);
            }
            stationIcon.transform.position = m_shipPosition + m_subtractVector;
        }
        else
        {
            stationIcon.SetActive(false);
        }


        if (RadarLevel > 1)
        {
            float m_roidDistance;
            float m_percentage;
            GameObject m_iconObject;
            Asteroid m_asteroid;
            for (int i = 0; i < asteroids.Count; i++)
            {
                m_asteroid = asteroids[i];
                m_subtractVector = m_asteroid.transformcache.position - m_shipPosition;
                m_sqrMag = m_subtractVector.sqrMagnitude;
                // Asteroids within radarDiameter have their icons hidden. Farther ones are pinned
                // to the rim in the asteroid's XZ direction.
                if (m_sqrMag > (m_diameter))
                {
                    m_iconObject = roidIcons[i];
                    if (!m_iconObject.activeInHierarchy)
                    {
                        m_iconObject.SetActive(true);
                    }
                    m_iconObject.transform.position = m_shipPosition + StarMaths.ReturnPointAtDistance(m_subtractVector, radarDiameter);
                    m_sqrMag = Mathf.Sqrt(m_sqrMag);
                    // Linear shrink with distance, clamped between farScale and closeScale. For
                    // example, with closeScale 1, farScale 0.5, closeDistance 100, farDistance 300
                    // and a distance of 200, the scale is 1 - 0.5 × 0.5 = 0.75.
                    m_sqrMag = Mathf.Clamp(closeScale - ((closeScale - farScale) * ((m_sqrMag - closeDistance) / (farDistance - closeDistance))), farScale, closeScale);
                    m_iconObject.transform.localScale = new Vector3(m_sqrMag, m_sqrMag, m_sqrMag);
                }
                else
                {
                    roidIcons[i].SetActive(false);
                }
            }

            // Icons at indexes past the current asteroid count, left over after RemoveRoid, are
            // hidden.
            if (asteroids.Count < roidIcons.Count)
            {
                for (int i = asteroids.Count; i < roidIcons.Count; i++)
                {
                    roidIcons[i].SetActive(false);
                }
            }
        }

        // Invoke runs once, so each pass schedules the next one.
        Invoke("UpdateRadar", repeatUpdate);
    }

    public void AddPoi(string tag)
    {
    }

    /// <summary>
    /// Removes the asteroid from the tracking list. roidIcons keeps its length, and the surplus
    /// icons are hidden on the next update.
    /// </summary>
    public void RemoveRoid(Asteroid go)
    {
        asteroids.Remove(go);
    }

}
