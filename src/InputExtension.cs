using UnityEngine;

/// <summary>
/// Input class to manage all input event for the game on mobile and computer
/// </summary>
public static class InputExtension
{
	/// <summary>
	/// Determines whether a touch is down or start in this screen coordinate.
	/// </summary>
	/// <returns><c>true</c> if this instance is touch down the specified nTouchIndex; otherwise, <c>false</c>.</returns>
	/// <param name="nTouchIndex">The touch index.</param>
	public static bool GetTouchDown(int nTouchIndex)
	{
		// Input.touches builds a new array on each call; an index outside 0..touchCount-1 throws.
		return Input.touches[nTouchIndex].phase == TouchPhase.Began; 
	}
	
	/// <summary>
	/// Determines whether a touch is presed in Down or Moved state.
	/// </summary>
	/// <returns><c>true</c> if this instance is touch pressed the specified nTouchIndex; otherwise, <c>false</c>.</returns>
	/// <param name="nTouchIndex">The touch index.</param>
	public static bool GetTouchPressed(int nTouchIndex)
	{
		// Began, Ended and Canceled count as not pressed, so the first touch frame returns false
		// here.
		return Input.touches[nTouchIndex].phase == TouchPhase.Stationary || Input.touches[nTouchIndex].phase == TouchPhase.Moved; 
	}
	
	/// <summary>
	/// Determines whether a touch is in a up state(Ended or Cancelad).
	/// </summary>
	/// <returns><c>true</c> if this instance is touch up the specified nTouchIndex; otherwise, <c>false</c>.</returns>
	/// <param name="nTouchIndex">The touch index.</param>
	public static bool GetTouchUp(int nTouchIndex)
	{
		return Input.touches[nTouchIndex].phase == TouchPhase.Ended || Input.touches[nTouchIndex].phase == TouchPhase.Canceled; 
	}
	
	/// <summary>
	/// Determines whether a touch has a specific phase (TouchPhase) the specified nTouchIndex cPase.
	/// </summary>
	/// <returns><c>true</c> if this instance is touch phase the specified nTouchIndex cPase; otherwise, <c>false</c>.</returns>
	/// <param name="nTouchIndex">The touch index.</param>
	/// <param name="cPase">C pase.</param>
	public static bool GetTouchPhase(int nTouchIndex, TouchPhase cPase)
	{
		return Input.touches[nTouchIndex].phase == cPase; 
	}
	
	/// <summary>
	/// Gets the touch position in a nTouchIndex.
	/// </summary>
	/// <returns>The touch position.</returns>
	/// <param name="nTouchIndex">The touch index.</param>
	public static Vector3 GetTouchPosition(int nTouchIndex)
	{
		return Input.touches[nTouchIndex].position;
	}
	
	/// <summary>
	/// Gets the is of the touch(id is recycled after the touch ends or it is canceled).
	/// </summary>
	/// <returns>The touch I.</returns>
	/// <param name="nTouchIndex">The touch index in the screen.</param>
	public static int GetTouchID(int nTouchIndex)
	{
		// A fingerId stays with its finger while it touches, but its index in Input.touches can
		// change between frames.
		return Input.touches[nTouchIndex].fingerId;
	}
	
	/// <summary>
	/// Gets the touch index of a id in an screen
	/// </summary>
	/// <returns>The touch index.</returns>
	/// <param name="nTouchID">The touch ID.</param>
	public static int GetTouchIndex(int nTouchID)
	{
		for(int i=0 ; i < Input.touchCount ; i++)
		{
			if(Input.touches[i].fingerId == nTouchID)
				return i;
		}	
		
		// A missing id returns 0, the same as a match at index 0, so callers cannot tell the two
		// apart.
		return 0;
	}
	
	/// <summary>
	/// Calibrates the Accelerometer for the device.
	/// </summary>
	/// <returns>The accelerometer callibrated quaternion.</returns>
	public static Quaternion CalibrateAccelerometer() 
    { 
        // The rotation takes the current tilt to facing straight down (0,0,-1); its inverse
        // applied by FixAcceleration makes that pose read as neutral.
        Quaternion fromTo = Quaternion.FromToRotation(new Vector3(0,0,-1),Input.acceleration); 
        return Quaternion.Inverse(fromTo); 
    }
	
	/// <summary>
	/// Fixs the device accelerometer jitter from the calibration quaternion
	/// </summary>
	/// <returns>The device accelerometer fixed.</returns>
	/// <param name="acceleration">New Acceleration device.</param>
	/// <param name="calibrationQuaternion">Calibration quaternion for the device.</param>
	public static Vector3 FixAcceleration(Vector3 acceleration, Quaternion calibrationQuaternion) 
    { 
       	return calibrationQuaternion * acceleration; 
    }
}
