using UnityEngine;

public class CamMovement : MonoBehaviour {

	//A variable which describes the offset of the camera
	public Vector3 offSet;

	// A variable to determine how much smoothing we want.
	public float smoothing;

	public Transform target;



	/// <summary>
	/// These values override whatever is set in the inspector at start.
	/// </summary>
	void Start ()
	{
		offSet = new Vector3(0.27f, 9.3f, -14.55f);
		smoothing = 0.2f;
	}


	/// <summary>
	/// LateUpdate runs after the target has moved this frame, so the camera never lags a frame
	/// behind. With smoothing 0.2 the camera covers 20% of the remaining gap each frame, so its
	/// speed depends on frame rate.
	/// </summary>
	void LateUpdate ()
	{

		//Create new vector which will get the current Position of the target and add the offset.
		Vector3 targetCamPos = target.position + offSet;
		//create a new vector, our camera has to become in certain distance to the target. We use linear interpolation to Get "smooth" camera.
		Vector3 smoothedPos = Vector3.Lerp (transform.position, targetCamPos, smoothing);
	
		//set the position of the camera to the smoothed Position
		transform.position = smoothedPos;

	}
}
