/*
 * Base end-of-level event whose hooks by default do nothing, never trigger and never resolve.
 */
using UnityEngine;
public class EndEvent:MonoBehaviour{
	public virtual bool EventResolved(){
		return false;
	}

	public virtual void TriggerEvent(){

	}

	public virtual bool EventTriggered(){
		return false;
	}
}
