/*
 * Drives this transform's local rotation from the device gyroscope attitude. Awake and every
 * enable build a reference rotation from a fixed base orientation and a calibration taken from the
 * current attitude. They also capture the transform's current horizontal heading as the camera
 * base, so the gyro view starts from that heading. Update then slerps 35% of the way toward the
 * gyro-derived target on each frame.
 */
using UnityEngine;

public class GyroController : MonoBehaviour
{
	public GameObject CameraPivot;

	private readonly Quaternion baseIdentity = Quaternion.Euler(90, 0, 0);

	private Quaternion cameraBase = Quaternion.identity;
	private Quaternion calibration = Quaternion.identity;
	private Quaternion baseOrientation = Quaternion.Euler(90, 0, 0);
	private Quaternion baseOrientationRotationFix = Quaternion.identity;
	private Quaternion referanceRotation = Quaternion.identity;

	public bool revertToLastGyro = true;

	void Awake ()
	{
		ResetBaseOrientation();
		UpdateCalibration(true);
		UpdateCameraBaseRotation(true);
		RecalculateReferenceRotation();
	}

	protected void OnEnable()
	{
		Input.gyro.enabled = true;

		AttachGyro();
	}

	protected void Update()
	{
		// The attitude is first moved into the reference frame, then converted by ConvertRotation,
		// then offset by the camera base. A factor of 0.35 per frame smooths sensor jitter.
		transform.localRotation = Quaternion.Slerp(transform.localRotation, cameraBase * (ConvertRotation(referanceRotation * Input.gyro.attitude) * Quaternion.identity), 0.35f);
	}

	private void AttachGyro()
	{
		ResetBaseOrientation();

		// When revertToLastGyro is false, only the base orientation is reset, and the calibration
		// and camera base keep their earlier values.
		if (!revertToLastGyro) 
		{
			return;
		}

		UpdateCalibration(true);
		UpdateCameraBaseRotation(true);
		RecalculateReferenceRotation();
	}
	
	private void UpdateCalibration (bool onlyHorizontal)
	{
		if (onlyHorizontal)
		{
			// Horizontal calibration flattens the device's backward direction by dropping z and
			// rotates up onto it. A zero vector would give no defined rotation, so identity is
			// used instead.
			var fw = (Input.gyro.attitude) * (-Vector3.forward);
			fw.z = 0;
			if (fw == Vector3.zero)
			{
				calibration = Quaternion.identity;
			}
			else
			{
				calibration = (Quaternion.FromToRotation(baseOrientationRotationFix * Vector3.up, fw));
			}
		}
		else
		{
			calibration = Input.gyro.attitude;
		}
	}
	
	private void UpdateCameraBaseRotation (bool onlyHorizontal)
	{
		if (onlyHorizontal)
		{
			// Keeps only the heading. A forward pointing straight up or down flattens to zero and
			// gives identity.
			var fw = transform.forward;
			fw.y = 0;

			if (fw == Vector3.zero)
			{
				cameraBase = Quaternion.identity;
			}
			else
			{
				cameraBase = Quaternion.FromToRotation(Vector3.forward, fw);
			}
		}
		else
		{
			cameraBase = transform.localRotation;
		}
	}

	private static Quaternion ConvertRotation(Quaternion q)
	{
		// Negating z and w converts the gyroscope's right-handed attitude into Unity's left-handed
		// frame.
		return new Quaternion(q.x, q.y, -q.z, -q.w);	
	}

	private void ResetBaseOrientation()
	{
		baseOrientationRotationFix = Quaternion.identity;
		baseOrientation = baseOrientationRotationFix * baseIdentity;
	}
	
	System.Collections.IEnumerator ResetOr ()
	{
		while(!Input.gyro.enabled)
		{
			yield return null;
		}
		yield return null;
		CameraPivot.transform.localRotation = Quaternion.Inverse(ConvertRotation(referanceRotation * Input.gyro.attitude));
		Vector3 lookPoint = CameraPivot.transform.position + CameraPivot.transform.forward;
		lookPoint.y = CameraPivot.transform.position.y;
		CameraPivot.transform.LookAt(lookPoint);
	}
	
	private void ResetOrientation()
	{		
		StartCoroutine(ResetOr());
	}

	private void RecalculateReferenceRotation()
	{
		// Undoes the calibration first and then the base orientation when applied to the raw
		// attitude.
		referanceRotation = Quaternion.Inverse(baseOrientation) * Quaternion.Inverse(calibration);
	}
}
