/*
 * Abstract base for level objectives that by default has empty text and never completes.
 */
using UnityEngine;

	public abstract class Objective : MonoBehaviour {
	    public virtual string ObjectiveText(){
	        return string.Empty;
	    }

	    public virtual bool ObjectiveComplete(){
	        return false;
	    }
	

	}
