/*
 * Plays a sprite-sheet animation by moving the renderer material's texture offset over a grid of
 * _FramesX by _FramesY cells. Each clip lists cell numbers and a frame time. Update steps through
 * the current clip's frames, repeats the clip a randomly rolled number of loops, then moves to the
 * next clip, and _EndAnimAction decides what follows the last clip. Start sets the texture scale
 * and the first frame and rolls every clip's loop count. Reset and Play let other code restart or
 * resume playback.
 */
using UnityEngine;
using System;

public class AnimationFrameClips : MonoBehaviour {

	public enum EAnimEndAction { NOTHING, DISABLE, LOOP };

	[Serializable]
	public class FrameClipData
	{
		/// <summary>
		/// Cell numbers in the sheet, counted row by row (see MoveTexture).
		/// </summary>
		public int[] _Frames;
		public int _MinLoops = 1;
		public int _MaxLoops = 1;
		public float _FrameTime = 0.1f;
		/// <summary>
		/// Rolled at runtime from _MinLoops and _MaxLoops in Start and again each time the clip
		/// finishes, so the inspector value is overwritten.
		/// </summary>
		[HideInInspector]
		public int _Loops = 1; 
	}

	public int _FramesX = 1;
	public int _FramesY = 1;
	public bool _Autoplay = true;
	public EAnimEndAction _EndAnimAction = EAnimEndAction.LOOP;
	public FrameClipData[] _Clips;
	

	
	private float _NextFrameAt = 1;
	private int _CurrentFrame = 0;
	private int _CurrentFrameIndex = 0;
	private int _ClipIndex = 0;
	
	private float _ScaleX = 1;
	private float _ScaleY = 1;
	private int _ClipLoop = 0;

	void Start () {
		if(_Clips.Length == 0 || _Clips[_ClipIndex]._Frames.Length == 0)
		{
			Debug.LogWarning("Uzupelnij klatki animacji!");
			return;
		}

		// One cell's share of the texture, e.g. 4 columns give 0.25, so a single cell fills the
		// quad.
		_ScaleX = 1f/_FramesX;
		_ScaleY = 1f/_FramesY;
		
		renderer.material.mainTextureScale = new Vector2(_ScaleX, _ScaleY);
		
		_NextFrameAt = Time.time + _Clips[_ClipIndex]._FrameTime;
		_CurrentFrame = _Clips[_ClipIndex]._Frames[0];

		for(int i = 0; i < _Clips.Length; ++i)
		{
			// Integer Random.Range excludes its maximum, so _MinLoops 1 and _MaxLoops 3 give 1 or
			// 2, and equal values give that value.
			_Clips[i]._Loops = UnityEngine.Random.Range(_Clips[i]._MinLoops, _Clips[i]._MaxLoops);
		}
	}
	
	void Update () {
		if(!_Autoplay)
			return;

		if(_Clips.Length == 0 || _Clips[_ClipIndex]._Frames.Length == 0)
			return;

		if( Time.time > _NextFrameAt )
		{
			// Trace for a 3-frame clip with _Loops 1: index 0 goes to 1, then to 2, which counts
			// the loop; on the next tick the count is used up and the clip switches.
			if(_ClipLoop < _Clips[_ClipIndex]._Loops)
			{
				_CurrentFrameIndex++;
				// A loop is counted once, when the index reaches the last frame (for a one-frame
				// clip, when it wraps back to it).
				if(_CurrentFrameIndex % _Clips[_ClipIndex]._Frames.Length == _Clips[_ClipIndex]._Frames.Length - 1)
				{
					_ClipLoop++;
				}
				_CurrentFrameIndex %= _Clips[_ClipIndex]._Frames.Length;
			}
			else
			{
				_ClipLoop = 0;
				// The finished clip gets a fresh loop count before moving on, so it can differ the
				// next time it plays.
				_Clips[_ClipIndex]._Loops = UnityEngine.Random.Range(_Clips[_ClipIndex]._MinLoops, _Clips[_ClipIndex]._MaxLoops);
				_ClipIndex++;
				_CurrentFrameIndex = 0;
				if(_ClipIndex >= _Clips.Length )
				{
					switch(_EndAnimAction)
					{
						case EAnimEndAction.NOTHING:
							// Reset(false) clears _Autoplay, so Update stops at the next call
							// until Play is used; the first frame of clip 0 is still shown below.
							Reset(false);
						break;
						
						case EAnimEndAction.DISABLE:
							// Keeps the index in range for the frame lookup below, so the last
							// clip's first frame is shown before the component stops updating.
							_ClipIndex = _Clips.Length - 1;
							enabled = false;
						break;
						
						case EAnimEndAction.LOOP:
							_ClipIndex = 0;
							_CurrentFrameIndex = 0;
							_Clips[_ClipIndex]._Loops = UnityEngine.Random.Range(_Clips[_ClipIndex]._MinLoops, _Clips[_ClipIndex]._MaxLoops);							
						break;
					}
				}
			}
			
			_CurrentFrame = _Clips[_ClipIndex]._Frames[_CurrentFrameIndex];
			// Timed from now, so a late tick pushes back the following frames instead of catching
			// up.
			_NextFrameAt = Time.time + _Clips[_ClipIndex]._FrameTime;
			MoveTexture();
		}
	}
	
	void MoveTexture()
	{
		// Column of the cell, e.g. with _FramesX 4, cell 6 sits in column 2 at x 0.5 and in row 1.
		float x = ( _CurrentFrame % _FramesX ) * _ScaleX;
		// Each row holds _FramesX frames.
		float y = (_CurrentFrame / _FramesX) * _ScaleY;
		
		renderer.material.mainTextureOffset = new Vector2(x, y);
	}
	
	public void Play()
	{
		_Autoplay = true;
	}
	
	/// <summary>
	/// Needs at least one clip with a frame. Does not call MoveTexture, so the displayed cell
	/// changes only on the next timed tick.
	/// </summary>
	public void Reset(bool play = false)
	{
		_Autoplay = play;
		_CurrentFrameIndex = 0;
		_ClipIndex = 0;
		_ClipLoop = 0;
		_NextFrameAt = Time.time + _Clips[_ClipIndex]._FrameTime;
		_CurrentFrame = _Clips[_ClipIndex]._Frames[0];
	}
}
