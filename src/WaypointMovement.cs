/*
 * Walks an AIPathAgent through wayPointList by moving the agent's target transform to each point
 * in turn. The agent waits until enableAtTime has counted down to zero, then gets the current
 * point as its target and is enabled. While active, reaching within closeEnough of the current
 * point advances to the next one. Past the last point the index wraps to 0, and movement stops for
 * good unless repeatWaypoints is set.
 */
using UnityEngine;
using Pathfinding;

/// <summary>
/// Handle a single waypoint movement
/// </summary>
public class WaypointMovement : MonoBehaviour {

	public Transform[] wayPointList;
	public bool repeatWaypoints;
	public int startingPoint;
	private AIPathAgent pathAgent;
	public bool isActive;
	public Transform transformCache;
	private bool reachedEnd;

	public bool makeTarget;
	public float closeEnough=0.5f;

	[Tooltip("Time to enable this ship in bla seconds")]
	public float enableAtTime=1;

	private float checkActiveTime;

	private BaseEnemy basee;
	// Use this for initialization
	void Start () {
		pathAgent=GetComponent<AIPathAgent>();
		// Squared once so it can be compared with sqrMagnitude without a square root: 0.5 becomes
		// 0.25.
		closeEnough=closeEnough*closeEnough;

		if(makeTarget){
			// With makeTarget, a new GameObject becomes the agent's target; otherwise the agent
			// must already have one.
			GameObject target=new GameObject(ToString()+" Target");
			target.transform.position=transform.position;
			pathAgent.target=target.transform;
		}
		pathAgent.target.position=wayPointList[startingPoint].position;
		transformCache=transform;
	}


	// Update is called once per frame
	void Update () {
		if(isActive){
			if(!reachedEnd){
				if((transformCache.position-wayPointList[startingPoint].position).sqrMagnitude<closeEnough){
					NextPoint();
				}
				if(checkActiveTime>1 && !pathAgent.enabled){
					pathAgent.enabled=true;
				}
			}
			
		}else if(enableAtTime>0){
			enableAtTime-=Time.deltaTime;
		}else{
			isActive=true;
			pathAgent.target.position=wayPointList[startingPoint].position;
			pathAgent.enabled=true;
		}
	}

	void NextPoint(){
		// With 3 points at index 2, 3 > 2 wraps the index to 0.
		if(startingPoint+1>wayPointList.Length-1){
			startingPoint=0;
			if(!repeatWaypoints){
				reachedEnd=true;
			}
		}else{
			startingPoint++;
		}
		if(!reachedEnd){
			pathAgent.target.position=wayPointList[startingPoint].position;
			pathAgent.enabled=true;
		}
		
	}
	

}
