/*
 * Steps through every cell of a _FramesX by _FramesY sprite sheet by moving the texture offset.
 * Each cell shows for _FrameTime, except _PauseFrame, which holds for a random time between
 * _MinPauseTime and _MaxPauseTime. Start begins one cell before _PauseFrame, so the first tick
 * lands on it.
 */
using UnityEngine;

public class AnimationSpioch : MonoBehaviour
{
	public float _MinPauseTime = 0;
	public int _FramesX = 1;
	public int _FramesY = 1;
	public float _FrameTime = 1;
	public float _MaxPauseTime = 1;
	public int _PauseFrame = 1;
	
	private float _NextFrameAt = 1;
	private int _CurrentFrame = 1;
	
	private float _ScaleX = 1;
	private float _ScaleY = 1;
	
	void Start ()
	{
		_ScaleX = 1f/_FramesX;
		_ScaleY = 1f/_FramesY;
		
		renderer.material.mainTextureScale = new Vector2(_ScaleX, _ScaleY);
		
		_NextFrameAt = Time.time + _FrameTime;
		_CurrentFrame = _PauseFrame-1;
	}
	
	void Update ()
	{
		if( Time.time > _NextFrameAt )
		{
			_CurrentFrame++;
			// Wraps to 0 after the last cell, e.g. a 2x2 sheet runs 0, 1, 2, 3, 0.
			_CurrentFrame %= (_FramesX*_FramesY);
			
			_NextFrameAt = _CurrentFrame == _PauseFrame ? Time.time + Random.Range(_MinPauseTime, _MaxPauseTime) : Time.time + _FrameTime;
			
			MoveTexture();
		}
	}
	
	void MoveTexture()
	{
		float x = ( _CurrentFrame %_FramesX )*_ScaleX;
		// Rows of _FramesX frames are counted from the top, since UV offset y grows upward.
		float y = (_FramesY - 1 - _CurrentFrame/_FramesX)*_ScaleY;
		
		renderer.material.mainTextureOffset = new Vector2(x,y);
	}
}
