/*
 * Moves a sprite along a polyline of waypoints and draws it rotated toward its current segment.
 * SetWaypoints turns n waypoints into n - 1 segment vectors. Each MoveAlongWaypoints call advances
 * an offset along the current segment, Update eases the drawn angle toward its target, and OnGUI
 * draws the sprite at the segment's start plus that offset.
 */
using UnityEngine;

[System.Serializable]
public class PathSprite : MonoBehaviour 
{
	public bool enableMove = true;
	public Texture sprite;
	public bool isFinishedMoving;
	public Vector3 centerPosition;
	private Vector3[] waypoints, vertices;
	private int waypointIndex = 0;
	private Vector3 distanceFromLastWaypoint = Vector3.zero;
	private float targetRotateAngle, currentRotateAngle;
	private float currentSpeed = 0f;
	
	public virtual void SetWaypoints (Vector3[] waypoints)
	{
		this.waypoints = waypoints;
		vertices = new Vector3[waypoints.Length-1];
		for(int i = 1; i < waypoints.Length; i++)
			vertices[i-1] = waypoints[i] - waypoints[i-1];
	}
	
	public virtual void EnableMovement (bool enable)
	{
		enableMove = enable;
	}
	
	public virtual void Reset ()
	{
		waypointIndex = 0;
		distanceFromLastWaypoint = Vector3.zero;
		isFinishedMoving = false;
	}
	
	public virtual void Update ()
	{
		currentRotateAngle = Mathf.Lerp(currentRotateAngle, targetRotateAngle, Time.deltaTime*3);
		if(isFinishedMoving)
			currentSpeed = 0;
	}
	
	public virtual void MoveAlongWaypoints (float speed)
	{
		if(isFinishedMoving || !enableMove)
			return;
		
		currentSpeed = speed;
		
		Vector3 next = vertices[waypointIndex].normalized;
		// Steps by the square root of speed on each call, so a speed of 4 moves 2 units.
		Vector3 movement = next * Mathf.Sqrt(speed); // allow speed to be a tad slower
		
		distanceFromLastWaypoint += movement;
		// Once past a segment's end, the next segment starts from its own waypoint with the offset
		// reset, so any overshoot is dropped. After the last segment the index stays on it and
		// movement stops.
		if(distanceFromLastWaypoint.magnitude > vertices[waypointIndex].magnitude) {
			if(++waypointIndex > vertices.Length-1) {
				isFinishedMoving = true;
				waypointIndex = vertices.Length-1;
			} else {
				targetRotateAngle = Vector3.Angle(-Vector3.up,vertices[waypointIndex]);
				distanceFromLastWaypoint = Vector3.zero;
			}
		}
	}
	
	public virtual void OnGUI ()
	{
		centerPosition = waypoints[waypointIndex] + distanceFromLastWaypoint;
		Matrix4x4 savedMtrx = GUI.matrix;
		// The rotation is applied through the GUI matrix, which is restored after drawing so later
		// GUI is not rotated.
		GUIUtility.RotateAroundPivot(currentRotateAngle, centerPosition);
		GUI.DrawTexture(new Rect(centerPosition.x - sprite.width/2, centerPosition.y - sprite.height/2, sprite.width, sprite.height), sprite);
		GUI.matrix = savedMtrx;
	}
}
