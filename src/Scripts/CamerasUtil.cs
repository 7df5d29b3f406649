/*
 * Finds the main and CameraGate cameras; a null camera counts as not enabled.
 */
using UnityEngine;

public static class CamerasUtil
{
	public static Camera GetMainCamera()
	{
		return Camera.main;
	}

	public static Camera GetCameraGate()
	{
		return GameObject.Find("CameraGate").camera;
	}

	public static bool IsCameraEnabled(Camera camera)
	{
		return camera != null && camera.enabled;
	}
}
