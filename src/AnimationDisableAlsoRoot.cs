/*
 * disableMe hides both this object and the root of its hierarchy.
 */
using UnityEngine;

public class AnimationDisableAlsoRoot : MonoBehaviour
{

	public void disableMe()
	{
		this.gameObject.SetActive(false);
		this.transform.root.gameObject.SetActive(false);

	}

}
