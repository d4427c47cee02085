/*
 * Abstract base trigger whose Activate does nothing and which reports not activated unless
 * overridden.
 */
using UnityEngine;

public abstract class EndTrigger: MonoBehaviour {
	public virtual void Activate(){

	}

	public virtual bool HasActivated(){
		return false;
	}

}
