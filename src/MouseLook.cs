/*
 * Turns the view with the mouse: on the player (MouseX) it turns left and right with the Mouse X
 * axis, on the camera (MouseY) it looks up and down with Mouse Y within minimumY and maximumY.
 * PlayerWeapons sends SetSensitivity(1) up when the scope comes up and SetSensitivity(-1) when it
 * goes down: zoomed, the turn is divided by zoomDivisor. Nothing turns while the game is paused.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour {
	
	public enum RotationAxes { MouseX, MouseY }
	public RotationAxes axes = RotationAxes.MouseX;
	
	public float sensitivityX = 15.0f;
	public float sensitivityY = 15.0f;
	public float minimumY = -60.0f;
	public float maximumY = 60.0f;
	public float zoomDivisor = 4.0f;
	
	private float sensitivity = 1.0f;
	private float rotationY;
	
	public void SetSensitivity(int zoom) {
		sensitivity = (zoom > 0) ? 1.0f / zoomDivisor : 1.0f;
	}
	
	void Update() {
		if (Time.timeScale == 0) {
			return;
		}
		if (axes == RotationAxes.MouseX) {
			float yaw = transform.eulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX * sensitivity;
			transform.eulerAngles = new Vector3(0, yaw, 0);
		} else {
			rotationY = Mathf.Clamp(rotationY + Input.GetAxis("Mouse Y") * sensitivityY * sensitivity, minimumY, maximumY);
			transform.localRotation = Quaternion.AngleAxis(-rotationY, Vector3.right);
		}
	}
}
