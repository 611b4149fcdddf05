/*
 * Tilts the camera pivot from accelerometer tilt plus keyboard offsets, filtering out small
 * changes and clamping the angles. It then jitters the child camera by a shake amount that other
 * code raises and FixedUpdate decays.
 */
using UnityEngine;

[System.Serializable]
public class cameraMovement : MonoBehaviour {
	public float responsiveness = 20f;
	
	public float sensitivity = 90f;
	
	public float antiShake = 20f;
	public float antiShakeThreshold = 5f;
	
	public float pitchMax = 45f;
	public float rollMax = 45f;
	
	public float shake = 0;
	public float cameraHeight = 115f;
	
	private float currentRoll;
	private float currentPitch;
	
	private Transform cameraTxf;
	private Transform tform;
	private float upsideDown = -1f;
	private float pcPitch;
	private float pcRoll;
	
	public float wiiX;
	public float wiiY;
	private float wiiPitch;
	private float wiiRoll;
	

	public void Awake () {
		tform = transform;
		cameraTxf = tform.Find("Main Camera");
	}
	
	public void Update () {
		// Between -0.5 and 0.5 on z, the previous sign is kept.
		if (Input.acceleration.z < -0.5) upsideDown = -1;
		if (Input.acceleration.z > 0.5)  upsideDown = 1;
		
	 	
		
		// Keyboard offsets accumulate at sensitivity degrees per second: at 90, half a second of
		// input adds 45, reaching pitchMax.
		pcPitch -= sensitivity * Input.GetAxisRaw("Vertical") * Time.deltaTime;
		if (pcPitch > pitchMax) pcPitch = pitchMax;
		if (pcPitch < -pitchMax) pcPitch = -pitchMax;
		
		pcRoll += sensitivity * Input.GetAxisRaw("Horizontal") * Time.deltaTime;
		if (pcRoll > rollMax) pcRoll = rollMax;
		if (pcRoll < -rollMax) pcRoll = -rollMax;
		
		float pitch = 0;
		float roll = 0;
		
		if (Application.platform == RuntimePlatform.Android) {
			pitch = upsideDown * (-Input.acceleration.x * sensitivity
				+ pcPitch);
			roll = upsideDown * (-Input.acceleration.y * sensitivity
				+ pcRoll);
		} else {
			pitch = upsideDown * (-Input.acceleration.y * sensitivity
				+ pcPitch);
			roll = upsideDown * (Input.acceleration.x * sensitivity
				+ pcRoll);
		}
		
		float nextPitchDelta = pitch - currentPitch;
		float nextRollDelta = roll - currentRoll;
		
		// Deltas under antiShakeThreshold are ignored; above it the step scales by the squared
		// excess over antiShake. For example, a delta of 15 gives an excess of 10, a factor of
		// 0.25 and a 3.75 degree step, while an excess of 20 or more jumps straight to the target.
		float antiShaked = Mathf.Max(Mathf.Abs(nextPitchDelta) - antiShakeThreshold, 0);
		float antiShakedRoll = Mathf.Max(Mathf.Abs(nextRollDelta) - antiShakeThreshold, 0);
		
		if (antiShaked < antiShake) {
			currentPitch += nextPitchDelta * Mathf.Pow((antiShaked / antiShake), 2);
		} else {
			currentPitch = pitch;
		}
				
		if (antiShakedRoll < antiShake) {
			currentRoll += nextRollDelta * Mathf.Pow((antiShakedRoll / antiShake), 2);
		} else {
			currentRoll = roll;
		}
		
		
		if (currentPitch > pitchMax) currentPitch = pitchMax;
		if (currentPitch < -pitchMax) currentPitch = -pitchMax;
		
		if (currentRoll > rollMax) currentRoll = rollMax;
		if (currentRoll < -rollMax) currentRoll = -rollMax;

		
		
		Quaternion targetRotation = Quaternion.Euler(currentPitch, 0, currentRoll);

		tform.localRotation = Quaternion.Slerp(tform.rotation, targetRotation, Time.deltaTime * responsiveness);
		
		
		// Jitter only updates at normal time scale, so at any other time scale the camera keeps
		// its last offset.
		if (Time.timeScale == 1)
			cameraTxf.localPosition = new Vector3(
				Random.Range(-shake, shake),
				cameraHeight + Random.Range(-shake, shake),
				Random.Range(-shake, shake));
		
		if (Input.GetKeyDown (KeyCode.Space)) {
			pcPitch = 0;
			pcRoll = 0;
		}

	}
	
	public void FixedUpdate () {
		// Shake shrinks 10% per physics step and snaps to zero below 0.01.
		if (shake > 0.01f) shake *= 0.9f;
		else shake = 0;
	}
}
