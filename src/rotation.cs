using UnityEngine;

public class rotation : MonoBehaviour {

	public float xRotation;
	public float yRotation;
	public float zRotation;

	void Start ()
	{
		// 0.0167 s is about 60 calls a second. Each call adds the fixed angles, so speed is not
		// scaled by frame time.
		InvokeRepeating("rotate", 0f, 0.0167f);
	}
		
	void OnDisable ()
	{
		CancelInvoke ();
	}

	/// <summary>
	/// Restarts the repeating invoke, so repeated calls keep a single one running. clickOff or
	/// disabling cancels it.
	/// </summary>
	public void clickOn ()
	{
		CancelInvoke();
		InvokeRepeating("rotate", 0f, 0.0167f);
	}

	public void clickOff ()
	{
		CancelInvoke();
	}

	void rotate ()
	{
		transform.localEulerAngles += new Vector3 (xRotation, yRotation, zRotation);
	}
}
