/*
 * Scrolls the world map camera within bounds. Touch drags, edge scrolling by hover and eased moves
 * from MoveTo all go through AdjustCamera, which rounds the position and clamps it to _cameraMin
 * and _cameraMax. Start derives those bounds from the view's position, its size and the camera's
 * half extents, and SetLimit can later widen the right bound. Shake moves the camera sideways
 * around a stored origin. GetZForY turns a height on the map into a depth.
 */
using System.Collections;
using System.Collections.Generic;
using PPTech;
using UnityEngine;

using Braveland.CoreHacks;

public class WorldMapView : MonoBehaviour
{
	public Vector2 size;
	public float nodeVisibleRadius = 350;
	public float scrollSpeed;
	public float scrollRadius;
	public Camera worldCamera;
	
	Vector2 _cameraMin, _cameraMax;
	float _camWidth2;
	Transform _cameraTransform;
	PPTouchLayer _touchLayer;
	PPTouchInfo _currentTouch;
	Vector3 _previousScreenPos;
	
	bool _started;
	
	bool _move;
	Vector2 _moveDirection;
	float _moveDistance;
	float _movedDistance;
	float _movePrevious;

	#region Public Methods

	/// <summary>
	/// Cancels any eased move and shifts the camera straight to the point, within bounds.
	/// </summary>
	public void Focus (Vector2 point)
	{
		_move = false;
		AdjustCamera (point - (Vector2)_cameraTransform.position);
	}
	
	public void MoveTo (Vector2 point)
	{
		// Ignored while a touch is dragging the map.
		if (_currentTouch != null)
			return;

		point.x = Mathf.Clamp (point.x, _cameraMin.x, _cameraMax.x);
		point.y = Mathf.Clamp (point.y, _cameraMin.y, _cameraMax.y);
		
		// Gets the distance and direction to the clamped target; a distance of zero starts no
		// move.
		_moveDistance = (point - (Vector2)_cameraTransform.position).Normalize (out _moveDirection);
		if (_moveDistance > float.Epsilon) {
			_movedDistance = 0;
			_movePrevious = 0;
			_move = true;
		}
	}

	public float GetZForY (float y)
	{
		float k = -y / size.y; // k \in [0; 1) as y \in [0, -height)
		// Depth runs from ObjectsLast (50) at the top to 40 at the bottom. For example, y =
		// -size.y/2 gives 45; Lerp clamps anything outside the map.
		return Mathf.Lerp (BattleMapLayers.ObjectsLast, BattleMapLayers.ObjectsLast - BattleMapLayers.ObjectsZStep, k);
	}

	#endregion
	
	public void Start ()
	{
		// Start is public and guarded, so an earlier call by other code makes Unity's own call do
		// nothing.
		if (_started)
			return;

		_started = true;
				
		Vector3 camPos = transform.position;
		
		_touchLayer = AutoSingletonBehaviour<PPTouchManager>.current.groundLayer;
		_cameraTransform = worldCamera.transform;

		float camH2 = worldCamera.orthographicSize;
		
		_camWidth2 = camH2 * worldCamera.aspect;
		
		// The centre's x starts half a screen in from the left edge. The right bound allows
		// nodeVisibleRadius of map width, capped by size.x, but never less than one screen.
		// Example: left 0, half width 480, size.x 3000, radius 350 give min 480 and max 480 +
		// max(960, 350) - 960 = 480, so there is no sideways scrolling until SetLimit.
		_cameraMin.x = camPos.x + _camWidth2;
		_cameraMax.x = _cameraMin.x + Mathf.Max (2 * _camWidth2, Mathf.Min (size.x, nodeVisibleRadius)) - 2 * _camWidth2; 

		// y runs downward from the view's top. The maximum sits half a screen below the top, and
		// the minimum half a screen above the bottom at -size.y.
		_cameraMax.y = camPos.y - camH2;
		_cameraMin.y = _cameraMax.y - size.y + 2 * camH2; 
	}

	void AdjustCamera (Vector2 shift)
	{
		// During a shake the move applies to the shake origin, which the shake centres on and
		// finally restores.
		Vector3 cameraPos = _shakeCoroutine != null ? _shakeOrigin : _cameraTransform.position;

		// Positions are rounded to whole units before clamping.
		cameraPos.x = Mathf.Clamp (Mathf.Round (cameraPos.x + shift.x), _cameraMin.x, _cameraMax.x);
		cameraPos.y = Mathf.Clamp (Mathf.Round (cameraPos.y + shift.y), _cameraMin.y, _cameraMax.y);

		if (_shakeCoroutine != null)
			_shakeOrigin = cameraPos;
		else
			_cameraTransform.position = cameraPos;
	}

	void Update ()
	{	
		// The touch manager is updated here first, so the touch states read below are current.
		AutoSingletonBehaviour<PPTouchManager>.current.Update ();

		// If the current touch has ended, release it
		if (_currentTouch != null) {
			if (_currentTouch.State == PPTouchState.Ended || _currentTouch.State == PPTouchState.Cancelled) {

				_currentTouch = null;

			} else if (_currentTouch.State == PPTouchState.Moved) {

				// A drag of 32 pixels or more from its start is made exclusive.
				if (!_currentTouch.IsExclusive && (_currentTouch.ScreenPosition - _currentTouch.ScreenOrigin).sqrMagnitude >= 32* 32)
					_currentTouch.UpgradeToExclusive ();

				// The world point under the last screen position minus the touch's world position,
				// so the map follows the finger.
				Vector3 shift = _touchLayer.camera.ScreenToWorldPoint (_previousScreenPos) - (Vector3)_currentTouch.Position;
				_previousScreenPos = _currentTouch.ScreenPosition;
				AdjustCamera (shift);
			}
		}	
		
		// hit new current touches
		if (_currentTouch == null) {
			foreach (PPTouchInfo ti in _touchLayer.Touches) {
				if (ti.State != PPTouchState.Began)
					continue;
				
				// Only the first newly begun touch is taken, and it cancels any eased move.
				_currentTouch = ti.Retain ();
				_move = false;
				_previousScreenPos = ti.ScreenPosition;
				break;
			}
		}
		
		// handle "scrolling" by hover
		if (_currentTouch == null) {
			PPTouchInfo hover = AutoSingletonBehaviour<PPTouchManager>.current.groundLayer.Hover;
			if (hover != null && hover.State != PPTouchState.Ended	&& hover.State != PPTouchState.Cancelled) {
				Vector2 delta = Vector2.zero;
				Vector2 pos = hover.ScreenPosition;
				
				// Within scrollRadius pixels of a screen edge, the camera drifts toward that edge
				// at scrollSpeed per second; in a corner it moves diagonally.
				if (pos.x < scrollRadius)
					delta.x = -1;
				else if (pos.x > Screen.width - scrollRadius)
					delta.x = 1;
					
				if (pos.y < scrollRadius)
					delta.y = -1;
				else if (pos.y > Screen.height - scrollRadius)
					delta.y = 1;
					
				if (delta != Vector2.zero) {
					_move = false;
					AdjustCamera (delta * (scrollSpeed * Time.deltaTime));
				}
			}
		}
		
		// do move
		if (_move)
			DoMove ();
	}
	
	void DoMove ()
	{
		// Progress runs at 120 units per second and is capped at the full distance, which also
		// ends the move.
		_movedDistance += Time.deltaTime * 120;
		if (_movedDistance >= _moveDistance) {
			_movedDistance = _moveDistance;
			_move = false;
		}
		
		// now we're moving along the trajectory from 0 till _moveDistance	
		float easingMovedDistance = Easings.easeInOutCubic (0, _moveDistance, _movedDistance / _moveDistance);
		
		// Each shift is the change in eased distance since the last frame, so the shifts add up to
		// _moveDistance unless clamping cuts them short.
		Vector2 shift = (easingMovedDistance - _movePrevious) * _moveDirection;
		
		_movePrevious = easingMovedDistance;
		
		AdjustCamera (shift);
	}

	/// <summary>
	/// Only ever widens the right bound. The visible width reaches to maxX plus nodeVisibleRadius,
	/// capped by size.x and at least one screen, and the camera is then re-clamped. Example: min
	/// 480, half width 480, maxX 1000, radius 350 give a width of 1350 and a new maximum of 870.
	/// </summary>
	public void SetLimit (float maxX)
	{
		float newWidth = Mathf.Max (2 * _camWidth2, Mathf.Min (size.x, maxX + nodeVisibleRadius));
		float newCamMax = _cameraMin.x + newWidth - 2 * _camWidth2;
		if (newCamMax > _cameraMax.x) {
			_cameraMax.x = newCamMax;
			AdjustCamera (Vector2.zero);
		}
	}
	
	#region Shake / Slap device

	IEnumerator _shakeCoroutine;
	
	Vector3 _shakeOrigin;
	
	/// <summary>
	/// Ends a running shake and puts the camera back on its origin.
	/// </summary>
	public void StopShake ()
	{
		if (_shakeCoroutine != null) {
			StopCoroutine (_shakeCoroutine);
			_shakeCoroutine = null;
			_cameraTransform.position = _shakeOrigin;
		}
	}
	
	IEnumerator ShakeCoroutine (float intensity, float intensityDecay)
	{
		_shakeOrigin = _cameraTransform.position;
		
		Vector3 pos = _shakeOrigin;
		
		float dx = 0;
		float time = 0;
		
		while (intensity > 0) {
			// Sideways sine at 12.5 cycles per second. Its amplitude falls by intensityDecay per
			// second, so intensity 10 with decay 20 lasts half a second.
			dx = intensity * Mathf.Sin (Mathf.PI * 25 * time);
			
			pos.x = Mathf.Clamp (_shakeOrigin.x + dx, _cameraMin.x, _cameraMax.x);
			pos.y = _shakeOrigin.y;
			_cameraTransform.position = pos;
			
			intensity -= Time.deltaTime * intensityDecay;
			time += Time.deltaTime;
			
			yield return null;
		}
		
		_cameraTransform.position = _shakeOrigin;
		
		_shakeCoroutine = null;
	}
	
	public void Shake (float intensity, float intensityDecay)
	{
		StopShake ();
		
		// The previous shake is stopped first, so the new origin is the camera's real resting
		// position.
		StartCoroutine (_shakeCoroutine = ShakeCoroutine (intensity, intensityDecay));
	}
	
	#endregion
}
