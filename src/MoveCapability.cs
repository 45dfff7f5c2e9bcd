/*
 * Base class giving entities a speed and two movement helpers. MoveToDirection moves in the
 * object's local space by the physics step, for use from FixedUpdate, while MoveToTarget moves by
 * the frame time toward a point without overshooting it.
 */
using UnityEngine;

public class MoveCapability: MonoBehaviour {

    [Header("Move : ")]

    protected float horizontal;
    protected float vertical;

	public float speed = 2;
    protected Vector3 direction = Vector3.zero;

    protected void MoveToDirection(Vector2 direction)
    {
        // With speed 2 and a 0.02 fixed step, a unit direction moves 0.04 units per call.
        transform.Translate(new Vector2(direction.x * speed * Time.fixedDeltaTime, direction.y * speed * Time.fixedDeltaTime));
    }

	protected void MoveToTarget(Vector3 target)
	{		
	    // MoveTowards stops exactly on the target instead of overshooting, so repeated calls
	    // settle there.
	    transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
	}
}
