/*
 * Moves a ball from pointA to pointB and back along a curved path, then lets physics drop it and
 * destroys it. Update dispatches on baseballStatus: VotedOut flies toward pointB, HittingBall
 * returns to pointA, OnTheScreen starts the fall once, and Destroy waits. Motion integrates
 * position each frame from the launch velocity set by CalculateTargetTime, plus a time-growing
 * term on x.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum AxisType
{
	X,
	Y,
	Z,
}
[RequireComponent(typeof(Rigidbody))]
public class Baseball: MonoBehaviour {
	public float  movementSpeed  = 10;
	public float  gravityVelocity  = -10;
	public float endDist = 1;
    public float screenDist = 1;
    private float totalTime = 1;
	public AxisType axisType;
	public BaseBallStatus baseballStatus;
	private Vector3 currentSpeed;
	private Vector3 currentGravityVelocity;
	private Vector3 currentAngle;
	private float dTime;
	private Vector3 nextPoint;
	private Vector3	next;
	public Transform pointA;
	public Transform pointB;
	public bool entry=false;
    void Start()
    {
        CalculateTargetTime(pointA.position, pointB.position);
    }

	void Update() {
		switch (baseballStatus) 
		{
		case BaseBallStatus.VotedOut:
			VotedOut();
			break;
		case BaseBallStatus.HittingBall:
			entry=true;
			HittingBall();
			break;
		case BaseBallStatus.OnTheScreen:
				StartCoroutine (SlideDownTo());
			// Changing state in the same frame keeps SlideDownTo from being started again on later
			// frames.
			baseballStatus=BaseBallStatus.Destroy;
			break;
		case BaseBallStatus.Destroy:
		
			break;
		}
	}

    private void CalculateTargetTime(Vector3 pointA, Vector3 pointB)
    {
        // The x velocity is offset by half of gravity times flight time so the accumulated term
        // cancels and the ball ends at pointB.x. With distance 10, speed 10, dx 2 and gravity -10,
        // T is 1 and vx is 7, and 7 - 0.5*10*1 gives 2.
        totalTime = Vector3.Distance(pointA, pointB) / movementSpeed;
		float x = (pointB.x - pointA.x) / totalTime - 0.5f*gravityVelocity*totalTime;
		float y = (pointB.y - pointA.y) / totalTime ;
		float z = (pointB.z - pointA.z) / totalTime ;
		currentSpeed = new Vector3(x,y,z);
        currentGravityVelocity = Vector3.zero;
    }

	private void VotedOut() {
		// Nothing moves in this state until entry is true.
		if (!entry)return;
		float dist = Vector3.Distance(transform.position, pointB.position);
		if (dist <= 1)
		{
			// dTime restarts at zero so the return trip accumulates gravity from its own start,
			// and the new velocity is solved from pointB back to pointA.
			dTime = 0;
			gravityVelocity *= -1;
			CalculateTargetTime(pointB.position,pointA.position);
			entry=false;
			baseballStatus = BaseBallStatus.HittingBall;
		}
		else
			Motion();
	}
	
	private void HittingBall() {
		if (!entry)return;
        float dist = Vector3.Distance(transform.position, pointA.position);
        if (dist <= 1)
        {
			entry=false;
			baseballStatus = BaseBallStatus.OnTheScreen;
        }
        else
			Motion();
	}

	IEnumerator SlideDownTo()
	{

				yield return new WaitForSeconds (2.0f);
				GetComponent <Rigidbody> ().useGravity = true;
				Destroy (gameObject, 2.0f);

	}

	
	private void Motion()
    {
		// dTime grows every call, so the x offset grows linearly with flight time while the y and
		// z velocities stay fixed.
		currentGravityVelocity.x = gravityVelocity * (dTime += Time.deltaTime);
		nextPoint = (currentSpeed +currentGravityVelocity )*Time.deltaTime;
		next  = transform.position + nextPoint;
		transform.position = next ;
		currentAngle.y = -Mathf.Atan((currentSpeed.y + currentGravityVelocity.y) / currentSpeed.z) * Mathf.Rad2Deg;
		transform.eulerAngles = currentAngle;
	}

}
