/*
 * Keeps the camera at a fixed distance from the object tagged "Player", either straight above it
 * or level with it, and animates the switch between these two views. PrepareLevel, EnterLevel and
 * ResetLevel reload values from gameSettings, and LateUpdate then places the camera each frame
 * according to _cameraState. GoToSideView and GoToTopView start a coroutine that uses up one
 * charge and then runs three phases: it moves the near clip plane, swings the camera around the
 * target, and moves the clip plane again. While the state is transitioning, only the coroutine
 * moves the camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;

public class CameraController : MonoBehaviour
{

	public GameSettingsScriptableObject gameSettings;

	public CameraMainState CameraState
	{
		get { return _cameraState; }
	}
	
	public int InitialNumberOfCameraCharges
	{
		get { return _initialNumberOfCameraCharges; }
	}

	/// <summary>
	/// Each started transition lowers this by one. PrepareLevel, EnterLevel, ResetLevel and
	/// ResetCharges set it back to the initial count.
	/// </summary>
	public int CurrentNumberOfCameraCharges
	{
		get { return _currentNumberOfCameraCharges; }
	}
	
	private GameObject _target;

	/// <summary>
	/// Each transition reads this once when it starts, so the camera swings around the player's
	/// position at that moment even if the player then moves.
	/// </summary>
	private Vector3 _targetPos;

	private CameraMainState _cameraState;

	private int _initialNumberOfCameraCharges;

	private float _cameraTransitionTime;
	
	private float _cameraClipFrameTransitionTime;
	
	private float _cameraDistanceFromTarget;
	
	private float _topViewClipFrameDistanceFromPlayer;

	private float _sideViewClipFrameDistanceFromPlayer;
	
	private float _transitionClipFrameDistanceFromPlayer;
	
	/// <summary>
	/// UpdateCameraSettings derives these near clip plane distances, one for each view.
	/// </summary>
	private float _topViewCameraClipFrameDistance;
	
	private float _sideViewCameraClipFrameDistance;

	private float _transitionCameraClipFrameDistance;
	
	private float _currentCameraClipFrameDistance;
	
	/// <summary>
	/// These angles are passed to CalculateCameraPosition. An angle of 0 puts the camera straight
	/// above the target, and π/2 puts it level with the target on the negative z side.
	/// </summary>
	private const float _sideViewCameraAngle = Mathf.PI / 2f;

	private const float _topViewCameraAngle = 0f;

	private float _currentCameraAngle;
	
	private int _currentNumberOfCameraCharges;
	
	// Use this for initialization
	void Start () 
	{
	}

	public void PrepareLevel()
	{
		// LateUpdate and every GoTo method read _target, so this method must run before any of
		// them.
		_target = GameObject.FindGameObjectWithTag("Player");
		
		UpdateCameraSettings();

		_currentNumberOfCameraCharges = _initialNumberOfCameraCharges;

		RenderSettings.fog = true;
	}

	public void EnterLevel()
	{
		UpdateCameraSettings();
		
		GetComponent<Camera>().orthographic = false;
		
		GetComponent<Camera>().farClipPlane = 20000f;
		
		_currentNumberOfCameraCharges = _initialNumberOfCameraCharges;
	}

	public void ResetLevel()
	{
		UpdateCameraSettings();
		
		// This stops any transition in progress, which would otherwise leave the state at
		// transitioning. GoToSideViewImmediate then sets a fixed view.
		StopAllCoroutines();

		GoToSideViewImmediate();

		_currentNumberOfCameraCharges = _initialNumberOfCameraCharges;
	}

	public void GoToSideViewImmediate()
	{
		_cameraState = CameraMainState.sideView;
		
		_targetPos = _target.transform.position;
		
		transform.position = CalculateCameraPosition(_targetPos, _sideViewCameraAngle,
			_sideViewCameraClipFrameDistance);
		
		transform.LookAt(_targetPos, Vector3.up);
	}

	public void GoToTopViewImmediate()
	{
		_cameraState = CameraMainState.topView;
		
		_targetPos = _target.transform.position;
		
		transform.position = CalculateCameraPosition(_targetPos, _topViewCameraAngle,
			_topViewCameraClipFrameDistance);
		
		// The up hint is Vector3.forward because this view looks straight down along Vector3.up.
		transform.LookAt(_targetPos, Vector3.forward);
	}
	
	public void GoToSideView()
	{
		StartCoroutine(MoveDown());
	}

	public void GoToTopView()
	{
		StartCoroutine(MoveUp());
	}

	public void ResetCharges()
	{
		_currentNumberOfCameraCharges = _initialNumberOfCameraCharges;
	}

	private void UpdateCameraSettings()
	{
		_initialNumberOfCameraCharges = gameSettings.initialNumberOfCameraCharges;
		_cameraTransitionTime = gameSettings.cameraTransitionTime;
		_cameraClipFrameTransitionTime = gameSettings.cameraClipFrameTransitionTime;
		_cameraDistanceFromTarget = gameSettings.cameraDistanceFromTarget;
		_topViewClipFrameDistanceFromPlayer = gameSettings.topViewClipFrameDistanceFromPlayer;
		_sideViewClipFrameDistanceFromPlayer = gameSettings.sideViewClipFrameDistanceFromPlayer;
		_transitionClipFrameDistanceFromPlayer = gameSettings.transitionClipFrameDistanceFromPlayer;
		
		// Example: a distance from target of 10 and a side-view clip frame distance of 2 give a
		// near clip plane of 8. Anything closer to the camera than 2 units in front of the player
		// is then cut away.
		_topViewCameraClipFrameDistance = _cameraDistanceFromTarget - _topViewClipFrameDistanceFromPlayer;
		_sideViewCameraClipFrameDistance = _cameraDistanceFromTarget - _sideViewClipFrameDistanceFromPlayer;
		_transitionCameraClipFrameDistance = _cameraDistanceFromTarget - _transitionClipFrameDistanceFromPlayer;
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{

		// The settings are read again every frame, so changes to gameSettings during play take
		// effect at once.
		UpdateCameraSettings();
		
		_targetPos = _target.transform.position;
		
		// While transitioning, neither branch runs, which leaves the position and the clip plane
		// to the coroutine.
		if (_cameraState == CameraMainState.topView)
		{
			
			transform.position = CalculateCameraPosition(_targetPos, _topViewCameraAngle, _cameraDistanceFromTarget);
			GetComponent<Camera>().nearClipPlane = _topViewCameraClipFrameDistance;

		}
		else if (_cameraState == CameraMainState.sideView)
		{

			transform.position = CalculateCameraPosition(_targetPos, _sideViewCameraAngle,
				_cameraDistanceFromTarget);
			GetComponent<Camera>().nearClipPlane = _sideViewCameraClipFrameDistance;
			
		}

		RenderSettings.fogStartDistance = 2f;
		
		RenderSettings.fogEndDistance = 20f;
		
		RenderSettings.fogColor = new Color(0.08f, 0.06f, 0.1f);
	}

	private void ReduceCameraCharges()
	{
		_currentNumberOfCameraCharges--;
	}
	
	IEnumerator MoveDown()
	{
		// The first loop moves the clip plane between the top-view and transition values over
		// _cameraClipFrameTransitionTime. If that time is zero or less, the loop is skipped.
		_cameraState = CameraMainState.transitioning;
		
		ReduceCameraCharges();

		_targetPos = _target.transform.position;

		float currentTime = 0f;
		while (currentTime < _cameraClipFrameTransitionTime)
		{
			_currentCameraClipFrameDistance = MyUtilities.MapValueFloat(currentTime, 0f, _cameraClipFrameTransitionTime,
				_topViewCameraClipFrameDistance, _transitionCameraClipFrameDistance);
			
			GetComponent<Camera>().nearClipPlane = _currentCameraClipFrameDistance;
			
			currentTime += Time.deltaTime;
			yield return null;
		}

		// The loop's last step runs with currentTime below the duration, so the exact transition
		// value is set here.
		_currentCameraClipFrameDistance = _transitionCameraClipFrameDistance;
		
		GetComponent<Camera>().nearClipPlane = _currentCameraClipFrameDistance;
		
		currentTime = 0f;
		while (currentTime < _cameraTransitionTime)
		{
			// The camera swings from angle 0 to π/2 around the captured target position.
			_currentCameraAngle = MyUtilities.MapValueFloat(currentTime, 0f, _cameraTransitionTime, _topViewCameraAngle,
				_sideViewCameraAngle);

			transform.position = CalculateCameraPosition(_targetPos, _currentCameraAngle,
				_cameraDistanceFromTarget);
			
			transform.LookAt(_targetPos);
			
			currentTime += Time.deltaTime;
			yield return null;
		}

		_currentCameraAngle = _sideViewCameraAngle;
		
		transform.position = CalculateCameraPosition(_targetPos, _currentCameraAngle,
			_cameraDistanceFromTarget);

		transform.LookAt(_targetPos);

		yield return null;
		
		currentTime = 0f;
		while (currentTime < _cameraClipFrameTransitionTime)
		{
			_currentCameraClipFrameDistance = MyUtilities.MapValueFloat(currentTime, 0f, _cameraClipFrameTransitionTime,
				_transitionCameraClipFrameDistance, _sideViewCameraClipFrameDistance);
			
			GetComponent<Camera>().nearClipPlane = _currentCameraClipFrameDistance;
			
			currentTime += Time.deltaTime;
			yield return null;
		}
		
		// The clip plane is not snapped to its final value here, because LateUpdate applies the
		// side-view value once the state changes.
		_cameraState = CameraMainState.sideView;
	}

	IEnumerator MoveUp()
	{
		_cameraState = CameraMainState.transitioning;
		ReduceCameraCharges();

		_targetPos = _target.transform.position;
		
		float currentTime = 0f;
		while (currentTime < _cameraClipFrameTransitionTime)
		{
			_currentCameraClipFrameDistance = MyUtilities.MapValueFloat(currentTime, 0f, _cameraClipFrameTransitionTime,
				_sideViewCameraClipFrameDistance, _transitionCameraClipFrameDistance);
			
			GetComponent<Camera>().nearClipPlane = _currentCameraClipFrameDistance;
			
			currentTime += Time.deltaTime;
			yield return null;
		}
		
		currentTime = 0f;
		
		while (currentTime < _cameraTransitionTime)
		{
			_currentCameraAngle = MyUtilities.MapValueFloat(currentTime, 0f, _cameraTransitionTime, _sideViewCameraAngle,
				_topViewCameraAngle);
			
			transform.position = CalculateCameraPosition(_targetPos, _currentCameraAngle,
				_cameraDistanceFromTarget);

			transform.LookAt(_targetPos);
			
			currentTime += Time.deltaTime;
			yield return null;
		}

		// The angle is computed at the full duration, so the final placement uses the end of the
		// range rather than the last partial step.
		currentTime = _cameraTransitionTime;
		
		_currentCameraAngle = MyUtilities.MapValueFloat(currentTime, 0f, _cameraTransitionTime, _sideViewCameraAngle,
			_topViewCameraAngle);
			
		transform.position = CalculateCameraPosition(_targetPos, _currentCameraAngle,
			_cameraDistanceFromTarget);

		transform.LookAt(_targetPos, Vector3.forward);
		
		yield return null;
		
		currentTime = 0f;
		while (currentTime < _cameraClipFrameTransitionTime)
		{
			_currentCameraClipFrameDistance = MyUtilities.MapValueFloat(currentTime, 0f, _cameraClipFrameTransitionTime,
				_transitionCameraClipFrameDistance, _topViewCameraClipFrameDistance);
			
			GetComponent<Camera>().nearClipPlane = _currentCameraClipFrameDistance;
			
			currentTime += Time.deltaTime;
			yield return null;
		}
		
		yield return null;
		
		// Setting the state last hands control back to LateUpdate.
		_cameraState = CameraMainState.topView;
	}
	
	/// <summary>
	/// With d = _cameraDistanceFromTarget, the offset is (0, sin(angle + π/2)·d, cos(angle +
	/// π/2)·d). Example: angle 0 gives (0, d, 0), directly above, and angle π/2 gives (0, 0, −d).
	/// </summary>
	private Vector3 CalculateCameraPosition(Vector3 pointOfInterest, float angle, float distance)
	{

		var y = Mathf.Sin(angle + _sideViewCameraAngle) * _cameraDistanceFromTarget;
		
		var z = Mathf.Cos(angle + _sideViewCameraAngle) * _cameraDistanceFromTarget;

		return pointOfInterest + new Vector3(0f, y, z);

	}
}
