/*
 * Turns this object toward the target's x and z position (with y taken as zero) by at most
 * rotateSpeed degrees per second. It shows a separate arrow object only while the target is active
 * and its distance lies between radiusInside and radiusOutside. Entering that band enables the
 * Animator and fires "Entrance". Leaving it, or the target going inactive, fires "Exit" and hides
 * the arrow 0.2 seconds later through a delayed call.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    public float radiusInside;
    public float radiusOutside;
    public GameObject target;
    public GameObject arrow;
    public float rotateSpeed;

    private Animator animator;
    private Transform transformCache;
    private float distance;
    private bool isOn;

    //the following caches are here to prevent constant memory creation and destruction for garbage collection
    private Vector3 relativePosCache; //cache for calculations
    Quaternion rotationCache; //cache for rotation
    private float step; //cache for speed calculation
    private Transform targetTransform;
    private bool targetActive;

    private void Start()
    {
        isOn = true;
        transformCache = transform;
        animator = GetComponent<Animator>();

        targetTransform = target.GetComponent<Transform>();

    }

    void Update()
    {
        targetActive = target.activeInHierarchy;
        if (targetActive)
        {
            distance = Vector3.Distance(targetTransform.position, transformCache.position);
            // Degrees turned this frame, e.g. rotateSpeed 90 at 0.02 s gives 1.8 degrees.
            step = rotateSpeed * Time.deltaTime;
            relativePosCache = new Vector3(targetTransform.position.x, 0, targetTransform.position.z) - transformCache.position;
            rotationCache = Quaternion.LookRotation(relativePosCache);
            transformCache.rotation = Quaternion.RotateTowards(transformCache.rotation, rotationCache, step);
        }

        // Both band checks here and below are strict, so a distance exactly equal to a radius
        // neither shows nor hides the arrow.
        if (targetActive && !isOn && distance < radiusOutside && distance > radiusInside)
        {

            arrow.SetActive(true);
            animator.enabled = true;
            animator.SetTrigger("Entrance");
            CancelInvoke();
            isOn = true;

        }
        else if (isOn)
        {
            if (!targetActive || distance < radiusInside || distance > radiusOutside)
            {
                animator.SetTrigger("Exit");
                isOn = false;
                Invoke("disableArrow", 0.2f);
            }
        }
    }

    private void disableArrow ()
    {
        animator.enabled = false;
        arrow.SetActive(false);
    }



}
