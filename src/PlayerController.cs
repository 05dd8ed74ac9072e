/*
 * Moves the player in whole-unit steps from arrow and jump keys, with the allowed moves set by the
 * camera view: top view turns and walks with an edge check, while side view jumps, climbs ladders,
 * exits and walks off ledges. Update starts at most one action per frame, chosen through short
 * raycasts, as a coroutine that sets _playerState before its first yield. Input and the fall check
 * run only while that state is standing. PrepareLevel must run before Update, which reads the
 * camera controller it finds. EnterLevel and ResetLevel cancel running actions and respawn the
 * player, and trigger contacts start electrocution or activate save points.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class PlayerController : MonoBehaviour, ILevelEntity
{
    #region Variables

    /// <summary>
    /// Speeds are copied from here every frame by UpdatePlayerSettings, so edits to the asset take
    /// effect while playing.
    /// </summary>
    public GameSettingsScriptableObject gameSettings;

	/// <summary>
	/// Needs clips named Stand, Walk and Climb, which PrepareLevel indexes to set their playback
	/// speeds.
	/// </summary>
	public Animation animation;

    /// <summary>
    /// Found by tag in PrepareLevel; Update and GetActionCommand read CameraState from it, so it
    /// must be set before they run.
    /// </summary>
    private CameraController _cameraController;

    /// <summary>
    /// Every action coroutine writes this before its first yield, which is what stops later
    /// GetActionCommand calls in the same Update from starting a second action.
    /// </summary>
    private PlayerMainState _playerState;
    public PlayerMainState PlayerState
    {
        get { return _playerState; }
    }

    /// <summary>
    /// Respawn point, written only by ResetLevel; EnterLevel reuses the last value, which is
    /// Vector3.zero until ResetLevel has run once.
    /// </summary>
    private Vector3 _initialPosition;
    private int _initialNumberOfCharges;

    /// <summary>
    /// Moves, falls and jumps each last 1/speed seconds, climbs last height/speed and turns last
    /// angle/speed in degrees; e.g. a move speed of 4 gives a 0.25 s step.
    /// </summary>
    private float _playerMoveSpeed;
    private float _playerTurnSpeed;
    private float _playerClimbSpeed;
    private float _playerJumpSpeed;
    private float _playerFallSpeed;
    /// <summary>
    /// Cleared by DisablePlayerControl; while false Update ignores all input, though the fall check
    /// still runs.
    /// </summary>
    private bool _isControllable;
    public bool IsControllable
    {
        get { return _isControllable;  }
    }

    #endregion

    /// <summary>
    /// Runs every frame whether or not control is enabled: it replays Stand while idle, refreshes
    /// speeds and starts a fall when unsupported, then maps one command to an action for the
    /// current camera view.
    /// </summary>
    private void Update()
    {
        // Stand plays at speed 0, as set in PrepareLevel, so this holds a still pose while idle.
        if(_playerState == PlayerMainState.standing)
            animation.Play("Stand");

        UpdatePlayerSettings();        

        // Requiring standing means a fall starts only between actions, never during a walk or
        // jump; PlayerFall sets falling before yielding, so only one fall runs at a time.
        if (!IsOnGround() && _playerState == PlayerMainState.standing)
        {
            StartCoroutine(PlayerFall());
        }

        // Top view uses CanWalkSafely, which refuses to step off an edge. Side view below uses
        // CanWalk, which allows it, and the fall check above then takes over.
        if(_cameraController.CameraState == CameraMainState.topView && IsControllable)
        {
            //Horizontal movement
            if (GetActionCommand() == ActionCommand.left)
            {
                // The first press only turns toward the key's direction; a second press is needed
                // to move, and the walk starts only if CanWalkSafely accepts the target cell.
                if (CheckHeading(Vector3.left) == false)
                {
                    StartCoroutine(PlayerTurn(Vector3.left));
                }
                else if (CanWalkSafely(Vector3.left))
                {
                    StartCoroutine(PlayerWalk(Vector3.left)); 
                }
            }

            if (GetActionCommand() == ActionCommand.right)
            {
                if (CheckHeading(Vector3.right) == false)
                {
                    StartCoroutine(PlayerTurn(Vector3.right));
                }
                else if (CanWalkSafely(Vector3.right))
                {
                    StartCoroutine(PlayerWalk(Vector3.right));
                }
            }

            if (GetActionCommand() == ActionCommand.forward)
            {
                if (CheckHeading(Vector3.forward) == false)
                {
                    StartCoroutine(PlayerTurn(Vector3.forward));
                }
                else if (CanWalkSafely(Vector3.forward))
                {
                    StartCoroutine(PlayerWalk(Vector3.forward));
                }
            }

            if (GetActionCommand() == ActionCommand.back)
            {
                if (CheckHeading(Vector3.back) == false)
                {
                    StartCoroutine(PlayerTurn(Vector3.back));
                }
                else if (CanWalkSafely(Vector3.back))
                {
                    StartCoroutine(PlayerWalk(Vector3.back));
                }
            }

        }
        else if (_cameraController.CameraState == CameraMainState.sideView && IsControllable)
        {
            //Vertical movement
            if (GetActionCommand() == ActionCommand.jump)
            {
                // Jumps only when the heading is neither forward nor back, which after
                // PlayerTurn's snapping means left or right; the jump goes 2 units along that
                // heading.
                if (transform.forward != Vector3.forward && transform.forward != Vector3.back)
                {
                    if (CanJump(transform.forward))
                    {
                        StartCoroutine(PlayerJump());
                    }
                }
            }
            else if (GetActionCommand() == ActionCommand.forward)
            {
                // Up prefers a ladder over an exit. Both checks look along world forward, so the
                // player is first turned to face forward, and a second press climbs or exits.
                if(CanClimbUp())
                {
                    if(transform.forward == Vector3.forward)
                        StartCoroutine(PlayerClimbUp());
                    else
                        StartCoroutine(PlayerTurn(Vector3.forward));
                }
                else if(CanExit())
                {
                    if(transform.forward == Vector3.forward)
                        StartCoroutine(PlayerExitLevel());
                    else
                        StartCoroutine(PlayerTurn(Vector3.forward));
                }
            }
            else if (GetActionCommand() == ActionCommand.back)
            {
                // CanClimbDown looks for a Ladder directly underfoot; the descent itself steps
                // backward, so it also needs a forward heading first.
                if (CanClimbDown())
                {
                    if (transform.forward == Vector3.forward)
                        StartCoroutine(PlayerClimbDown());
                    else
                        StartCoroutine(PlayerTurn(Vector3.forward));
                }
            }
            //Horizontal movement
            else if (GetActionCommand() == ActionCommand.left)
            {
                if (CheckHeading(Vector3.left) == false)
                {
                    StartCoroutine(PlayerTurn(Vector3.left));
                }
                else
                {
                    if (CanWalk(Vector3.left))
                    {
                        StartCoroutine(PlayerWalk(Vector3.left));
                    }
                }
            }
            else if (GetActionCommand() == ActionCommand.right)
            {
                if (CheckHeading(Vector3.right) == false)
                {
                    StartCoroutine(PlayerTurn(Vector3.right));
                }
                else
                {
                    if (CanWalk(Vector3.right))
                    {
                        StartCoroutine(PlayerWalk(Vector3.right));
                    }
                }
            }
        }
    }

    #region MyEventHandling

    /// <summary>
    /// Must run before the first Update: it finds the camera controller by the MainCamera tag and
    /// sets clip speeds, with Climb at 6, Walk at 1.7 and Stand at 0 so that clip does not advance.
    /// </summary>
    public void PrepareLevel()
    {
        //Get references
        _cameraController = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>();

        //Update player settings
        UpdatePlayerSettings();

        //Setup Animation
        animation["Climb"].speed = 6;
        animation["Walk"].speed = 1.7f;
        animation["Stand"].speed = 0;

        //Set starting values
        _isControllable = true;
    }

    /// <summary>
    /// StopAllCoroutines comes before moving the transform so no cancelled action writes a position
    /// afterwards; the player then stands at _initialPosition facing back and plays the one-unit
    /// entry walk.
    /// </summary>
    public void EnterLevel()
    {
        //Stop previous life
        StopAllCoroutines();

        //Set starting values       
        transform.position = _initialPosition;
        transform.forward = Vector3.back;

        _playerState = PlayerMainState.standing;

        //Run enter script
        StartCoroutine(PlayerEnterLevel());

        // Control is granted at once, but input still waits until the entry walk sets the state
        // back to standing.
        _isControllable = true;
    }

    /// <summary>
    /// Respawns on an activated save point without an entry walk, or else at the entrance with the
    /// entry walk; either way the position is stored in _initialPosition for later EnterLevel
    /// calls.
    /// </summary>
    public void ResetLevel()
    {
        // FindGameObjectWithTag returns a single object carrying the tag, so with several save
        // points only that one is considered; the lookup is repeated below for its component and
        // position.
        bool hasSavePoint = GameObject.FindGameObjectWithTag("SavePoint") != null;
        bool isSavePointActive = false;

        if(hasSavePoint == true)
        {
            isSavePointActive = GameObject.FindGameObjectWithTag("SavePoint").GetComponent<SavePointPrefabController>().IsActivated;
        }

        // Save-point respawn: the player appears on the save point already standing, with no entry
        // walk, and _isControllable keeps its current value.
        if(isSavePointActive == true)
        {
            //Stop previous life
            StopAllCoroutines();

            //Set starting values
            _initialPosition = GameObject.FindGameObjectWithTag("SavePoint").transform.position;
            transform.position = _initialPosition;
            transform.forward = Vector3.back;

            _playerState = PlayerMainState.standing;
        }
        else
        {
            //Stop previous life           
            StopAllCoroutines();

            //Set Entrance Values
            _initialPosition = GameObject.FindGameObjectWithTag("Entrance").transform.position;

            // Placed on the entrance itself; PlayerEnterLevel then walks one unit along
            // Vector3.back from here.
            transform.position = _initialPosition;
            transform.forward = Vector3.back;

            _playerState = PlayerMainState.standing;

            StartCoroutine(PlayerEnterLevel());

            _isControllable = true;
        }        
    }

    #endregion

    #region Enabler Disabler

    public void EnablePlayerControl()
    {
        _isControllable = true;
    }

    /// <summary>
    /// Blocks new input only; a running coroutine still finishes, and Update can still start falls.
    /// </summary>
    public void DisablePlayerControl()
    {
        _isControllable = false;
    }

    #endregion

    #region Settings
    
    /// <summary>
    /// Called every frame from Update and once from PrepareLevel. A running action is unaffected,
    /// because it computed its duration from the speed when it started.
    /// </summary>
    private void UpdatePlayerSettings()
    {
        _playerMoveSpeed = gameSettings.playerMoveSpeed;       
        _playerTurnSpeed = gameSettings.playerTurnSpeed;   
        _playerClimbSpeed = gameSettings.playerClimbSpeed;
        _playerJumpSpeed = gameSettings.playerJumpSpeed;
        _playerFallSpeed = gameSettings.playerFallSpeed;
    }

    /// <summary>
    /// Returns none unless the player is grounded, standing and the camera is not transitioning.
    /// Otherwise the first key reported in the order left, right, up, down, jump wins; e.g. if both
    /// left and up report true, left is returned.
    /// </summary>
    private ActionCommand GetActionCommand()
    {
        if(IsOnGround() == true && _playerState == PlayerMainState.standing
            && _cameraController.CameraState != CameraMainState.transitioning)
        {
            if (KeyboardInput.ClearLeftArrowKey)
                return ActionCommand.left;

            if (KeyboardInput.ClearRightArrowKey)
                return ActionCommand.right;

            if (KeyboardInput.ClearUpArrowKey)
                return ActionCommand.forward;

            if (KeyboardInput.ClearDownArrowKey)
                return ActionCommand.back;

            if (KeyboardInput.ClearJumpKey)
                return ActionCommand.jump;

            return ActionCommand.none;
        }

        return ActionCommand.none;
    }

    #endregion

    #region Actions

    /// <summary>
    /// Rotates about the vertical axis the short way over |angle|/turn speed seconds, then snaps to
    /// the exact target heading.
    /// </summary>
    public IEnumerator PlayerTurn(Vector3 targetHeading)
    {
        _playerState = PlayerMainState.turning;
               
        Vector3 currentHeading = transform.forward;
        float initialAngle = transform.eulerAngles.y;
        // SignedAngle lies in -180..180 around up, so the turn takes the shorter side; e.g. facing
        // back (yaw 180) toward left gives +90 and a final yaw of 270, which faces left.
        float turnAngle = Vector3.SignedAngle(currentHeading, targetHeading, Vector3.up);
        float finalAngle = initialAngle + turnAngle;

        string textOut = string.Empty;
        textOut += "Initial Angle: " + initialAngle + " | ";
        textOut += "Turn Angle: " + turnAngle + " | ";
        textOut += "Final Angle: " + finalAngle + "\n";

        // E.g. 90 degrees at a turn speed of 360 takes 0.25 s; a zero angle makes totalTurnTime 0
        // and skips the loop.
        float totalTurnTime = Mathf.Abs(turnAngle) / _playerTurnSpeed;
        float currentTurnTime = 0f;

        while (currentTurnTime < totalTurnTime)
        {
            //Interpolate         
            float angle = MyUtilities.MapValueFloat(currentTurnTime, 0f, totalTurnTime, initialAngle, finalAngle);
            // Quaternion.Euler accepts yaw outside 0..360, so finalAngle, which can range from
            // -180 to 540, needs no wrapping.
            transform.rotation = Quaternion.Euler(0f, angle, 0f);

            yield return null;
            currentTurnTime += Time.deltaTime;
        }

        yield return null;
                
        //Set final rotation
        transform.rotation = Quaternion.Euler(0f, finalAngle, 0f);
        
        yield return null;

        // Setting forward to the exact axis vector removes float error left by the Euler rotation,
        // so the heading comparisons in CheckHeading and Update match afterwards.
        transform.forward = targetHeading;

        _playerState = PlayerMainState.standing;
    }

    /// <summary>
    /// Moves exactly one unit along targetDir in 1/move-speed seconds and ends on targetPos, so
    /// positions stay whole-unit offsets from where the walk began.
    /// </summary>
    public IEnumerator PlayerWalk(Vector3 targetDir)
    {
        ///RUN
        _playerState = PlayerMainState.walking;
                        
        animation.Play("Walk");

        //Setup Movement
        float totalWalkTime = 1 / _playerMoveSpeed;
        float currentWalkTime = 0f;

        Vector3 initPos = transform.position;
        Vector3 targetPos = initPos + targetDir;
        Vector3 currentPos = initPos;

        while (currentWalkTime < totalWalkTime)       
        {
            // The offset is computed from initPos each frame rather than added up, so uneven frame
            // times cannot accumulate into drift.
            currentPos = initPos + targetDir * MyUtilities.MapValueFloat(currentWalkTime, 0f, totalWalkTime, 0f, 1f);
            transform.position = currentPos;

            currentWalkTime += Time.deltaTime;

            // Clamping keeps the elapsed time from overshooting and ends the loop at the next
            // check; the exact end position is set after the loop.
            if (currentWalkTime > totalWalkTime)            
                currentWalkTime = totalWalkTime;

            yield return null;
        }

        //Set final position
        transform.position = targetPos;

        //Set final state
        animation.Play("Stand");

        _playerState = PlayerMainState.standing;
    }

    /// <summary>
    /// Crosses two units along the current heading in 1/jump-speed seconds on an arc of height 1
    /// and lands at the starting height. Landing support is not checked here, so Update's fall
    /// check takes over if there is none.
    /// </summary>
    public IEnumerator PlayerJump()
    {
        ///RUN
        _playerState = PlayerMainState.jumping;

        animation.Play("Walk");

        //Setup Movement
        float totalJumpTime = 1 / _playerJumpSpeed;
        float currentJumpTime = 0f;

        Vector3 initPos = transform.position;
        // Two units matches the reach that CanJump tests and that OnDrawGizmos draws.
        Vector3 relativeTargetPos = transform.forward * 2;
        Vector3 targetPos = initPos + relativeTargetPos;
        Vector3 currentPos = initPos;

        while (currentJumpTime < totalJumpTime)
        {
            currentPos = initPos + relativeTargetPos * MyUtilities.MapValueFloat(currentJumpTime, 0f, totalJumpTime, 0f, 1f);

            float yOut = MyUtilities.MapValueFloat(currentJumpTime, 0f, totalJumpTime, 0f, Mathf.PI);
            // With the phase mapped onto 0..π, its sine is 0 at both ends and 1 at π/2, so the
            // peak is 1 unit above the straight path.
            float yOut2 = currentPos.y + Mathf.Sin(yOut) * 1f;

            currentPos.y = yOut2;
            transform.position = currentPos;

            currentJumpTime += Time.deltaTime;

            if (currentJumpTime > totalJumpTime)
                currentJumpTime = totalJumpTime;

            yield return null;
        }

        //Set final position
        transform.position = targetPos;

        //Set final state
        animation.Play("Stand");

        _playerState = PlayerMainState.standing;
    }
        
    /// <summary>
    /// Drops exactly one unit over 1/fall-speed seconds with no ground test; Update starts another
    /// fall if this one ends in the air, so a three-unit drop becomes three chained falls.
    /// </summary>
    public IEnumerator PlayerFall()
    {
        //Run
        _playerState = PlayerMainState.falling;
        
        //Setup Falling
        Vector3 initPos = transform.position;
        Vector3 targetPos = transform.position + Vector3.down;
        Vector3 currentPos = initPos;

        float totalFallTime = 1 / _playerFallSpeed;
        float currentFallTime = 0f;

        while (currentFallTime < totalFallTime)
        {
            currentPos = initPos + Vector3.down * MyUtilities.MapValueFloat(currentFallTime, 0f, totalFallTime, 0f, 1f);
            transform.position = currentPos;

            currentFallTime += Time.deltaTime;

            yield return null;
        }

        //Set final position
        transform.position = targetPos;

        // Returning to standing lets Update run IsOnGround again on the next frame.
        _playerState = PlayerMainState.standing;
    }

    /// <summary>
    /// Measures the ladder in front, rises its full height and then steps one unit forward onto the
    /// top in 0.25 s. No clip is chosen at the end; once the state is standing, Update's idle
    /// branch plays Stand.
    /// </summary>
    public IEnumerator PlayerClimbUp()
    {
        //Run
        _playerState = PlayerMainState.climbing;

        //GetLadderHeight
        float ladderHeight = 0;

        // Counts consecutive rows with something on the levelElements layer within 1 unit in
        // front, probing at heights 0.5, 1.5 and so on. A three-unit ladder hits at 0.5, 1.5 and
        // 2.5 and misses at 3.5, giving ladderHeight 3. Counting stops at 50, and any collider on
        // that layer counts.
        for(int i = 0; i < 50; i++)
        {
            //Origin and Direction
            Vector3 origin = (i + 0.5f) * Vector3.up + transform.position;
            // World forward matches CanClimbUp and the forward heading that Update requires before
            // climbing.
            Vector3 direction = Vector3.forward;

            //Detection
            float detectionDistance = 1;

            //Layer
            LayerMask layerMask = LayerMask.GetMask("levelElements");

            //Detect
            RaycastHit hitOut;

            bool wasHit = Physics.Raycast(origin, direction, out hitOut, detectionDistance, layerMask);

            //Check results
            if(wasHit == false)
            {
                break;
            }
            else
            {
                ladderHeight++;
            }
        }

        //Setup Climb Up
        float currentClimbTime = 0f;
        Vector3 initPos = transform.position;

        //Up
        float climbTime1 = ladderHeight / _playerClimbSpeed;       
        // E.g. ladderHeight 3 at a climb speed of 6 takes 0.5 s; a height of 0 makes climbTime1 0
        // and skips the rise.
        Vector3 toTargetPos1 = Vector3.up * ladderHeight;

        //Forward
        float climbTime2 = 0.25f;    
        Vector3 toTargetPos2 = Vector3.forward;

        //Start core animation
        animation.Play("Climb");

        //Start climb up
        Vector3 currentPos = initPos;

        while (currentClimbTime < climbTime1)
        {            
            currentPos = initPos + toTargetPos1 * MyUtilities.MapValueFloat(currentClimbTime, 0f, climbTime1, 0f, 1f);
            transform.position = currentPos;

            currentClimbTime += Time.deltaTime;

            yield return null;
        }

        //Set Opening Animation
        transform.position = initPos + toTargetPos1;
        // Snapping to the exact top before the forward step makes the second phase start from a
        // whole-unit height.
        animation.Play("Walk");

        //Start Opening Animation   
        currentClimbTime = 0f;

        // The second phase restarts its clock and base position, so its offset is measured from
        // the top of the ladder.
        initPos = transform.position;            
        currentPos = initPos;

        while (currentClimbTime < climbTime2)
        {
            currentPos = initPos + toTargetPos2 * MyUtilities.MapValueFloat(currentClimbTime, 0f, climbTime2, 0f, 1f);
            transform.position = currentPos;

            currentClimbTime += Time.deltaTime;

            yield return null;
        }

        //Final part of the animation
        transform.position = initPos + toTargetPos2;

        //Run
        _playerState = PlayerMainState.standing;
    }

    /// <summary>
    /// Steps one unit back in 0.25 s, then descends by the measured drop. If nothing is found
    /// below, the player waits one frame and returns to standing without moving.
    /// </summary>
    public IEnumerator PlayerClimbDown()
    {
        //Run
        _playerState = PlayerMainState.climbing;

        //Setup Climbing Down
        //GetLadderHeight
        //Origin and Direction
        Vector3 origin = transform.position + Vector3.back;
        // The probe starts one unit behind at foot height, where the player will be after stepping
        // back, and looks up to 20 units down on the levelElements layer.
        Vector3 direction = Vector3.down;

        //Detection
        float detectionDistance = 20;
        float hitDistance = 0;

        //Layer
        LayerMask layerMask = LayerMask.GetMask("levelElements");

        //Detect
        RaycastHit hit;

        bool wasHit = Physics.Raycast(origin, direction, out hit, detectionDistance, layerMask);

        if (wasHit == true)
        {
            // The drop is the raw hit distance and is not rounded to whole units; e.g. a surface 3
            // units below gives a 3-unit descent lasting 3/climb-speed seconds.
            hitDistance = hit.distance;

            float currentClimbTime = 0f;
            Vector3 initPos = transform.position;

            //Backward
            float climbTime1 = 0.25f;
            Vector3 toTargetPos1 = Vector3.back;

            //Down
            float climbTime2 = hitDistance / _playerClimbSpeed;
            Vector3 toTargetPos2 = Vector3.down * hitDistance;

            //Start Opening Animation
            animation.Play("Walk");

            //Start Opening Animation           
            Vector3 currentPos = initPos;

            while (currentClimbTime < climbTime1)
            {
                currentPos = initPos + toTargetPos1 * MyUtilities.MapValueFloat(currentClimbTime, 0f, climbTime1, 0f, 1f);
                transform.position = currentPos;

                currentClimbTime += Time.deltaTime;

                yield return null;
            }

            //Set core animation
            transform.position = initPos + toTargetPos1;
            // Climb replaces Walk only after the step back has reached its exact position.
            animation.Play("Climb");

            //Start climb down
            currentClimbTime = 0f;

            initPos = transform.position;
            currentPos = initPos;

            while (currentClimbTime < climbTime2)
            {
                currentPos = initPos + toTargetPos2 * MyUtilities.MapValueFloat(currentClimbTime, 0f, climbTime2, 0f, 1f);
                transform.position = currentPos;

                currentClimbTime += Time.deltaTime;

                yield return null;
            }

            //Final part of the animation
            transform.position = initPos + toTargetPos2;            
        }

        // This yield runs on both paths, so a failed probe still takes one frame before the state
        // returns to standing.
        yield return null;

        //Run
        _playerState = PlayerMainState.standing;
        animation.Play("Stand");

    }

    /// <summary>
    /// Walks one unit along world forward in a fixed 0.5 s, independent of move speed, then raises
    /// the PlayerExitLevel message.
    /// </summary>
    public IEnumerator PlayerExitLevel()
    {
        //Animation
        _playerState = PlayerMainState.exiting;

        animation.Play("Walk");

        //Setup Walking Forward
        Vector3 initPos = transform.position;
        Vector3 targetDir = Vector3.forward;
        Vector3 targetPos = initPos + targetDir;
        Vector3 currentPos = initPos;

        float totalExitTime = 0.5f;
        float currentExitTime = 0f;

        while (currentExitTime < totalExitTime)
        {
            currentPos = initPos + targetDir * MyUtilities.MapValueFloat(currentExitTime, 0f, totalExitTime, 0f, 1f);
            transform.position = currentPos;

            currentExitTime += Time.deltaTime;

            if (currentExitTime > totalExitTime)
                currentExitTime = totalExitTime;

            yield return null;
        }

        //Animation
        animation.Play("Stand");

        // The state goes back to standing before the message is raised, so PlayerState reads
        // standing when the event goes out.
        _playerState = PlayerMainState.standing;

        //Signal exit
        GenericMessageEventArgs gmea = new GenericMessageEventArgs();
        // The same generic event also carries PlayerCollidedWithEnemy and PlayerReachedSavePoint
        // from this class, so this string is what tells them apart.
        gmea.mainMessage = "PlayerExitLevel";
        MyEventManager.instance.RaiseGenericMessageEvent(this, gmea);
    }

    /// <summary>
    /// Walks one unit along Vector3.back, the heading that EnterLevel and ResetLevel set, in a
    /// fixed 0.5 s and snaps to the end; input stays blocked while the state is entering.
    /// </summary>
    public IEnumerator PlayerEnterLevel()
    {
        //Animation
        _playerState = PlayerMainState.entering;

        animation.Play("Walk");

        //Setup Walking Forward
        Vector3 initPos = transform.position;
        Vector3 targetDir = Vector3.back;
        Vector3 targetPos = initPos + targetDir;
        Vector3 currentPos = initPos;

        float totalEnterTime = 0.5f;
        float currentEnterTime = 0f;

        while (currentEnterTime < totalEnterTime)
        {
            currentPos = initPos + targetDir * MyUtilities.MapValueFloat(currentEnterTime, 0f, totalEnterTime, 0f, 1f);
            transform.position = currentPos;

            currentEnterTime += Time.deltaTime;

            if (currentEnterTime > totalEnterTime)
                currentEnterTime = totalEnterTime;

            yield return null;
        }

        //Set final position
        transform.position = targetPos;

        //Animation
        animation.Play("Stand");

        _playerState = PlayerMainState.standing;
    }

    /// <summary>
    /// Shakes the player for 1 s around its start pose, then raises PlayerCollidedWithEnemy. The
    /// state stays dyingFromElectricity afterwards, which blocks input and falls until EnterLevel
    /// or ResetLevel sets it to standing.
    /// </summary>
    public IEnumerator PlayerDieByElectricity()
    {
        _playerState = PlayerMainState.dyingFromElectricity;

        animation.Play("Walk");
        
        //Setup shake
        float totalDieTime = 1f;
        float currentDieTime = 0f;

        Vector3 initPos = transform.position;
        Vector3 initRot = transform.eulerAngles;        
        Vector3 currentPos = initPos;
        Vector3 currentRot = initRot;

        while (currentDieTime < totalDieTime)
        {
            //Diplacement
            float ran = 0.25f;
            float randX = UnityEngine.Random.Range(-ran, ran);
            // Vertical jitter is upward only, from 0 to 0.25, while x and z range ±0.25, so the
            // shake never sinks below the start height.
            float randY = UnityEngine.Random.Range(0.0f, ran);
            float randZ = UnityEngine.Random.Range(-ran, ran);
            Vector3 rpos = new Vector3(randX, randY, randZ);

            //Rotation
            float randRotX = UnityEngine.Random.Range(-30, 30);
            // These are int arguments, so UnityEngine.Random.Range returns whole degrees from -30
            // to 29, excluding the upper bound.
            float randRotY = UnityEngine.Random.Range(-30, 30);
            float randRotZ = UnityEngine.Random.Range(-30, 30);
            Vector3 rang = new Vector3(randRotX, randRotY, randRotZ);

            //Final Calculations
            currentPos = initPos + rpos;
            // Offsets are added to the saved initial pose each frame rather than accumulated, so
            // the shake stays centred. The last random pose is kept after the loop ends.
            currentRot = initRot + rang;

            transform.position = currentPos;
            transform.eulerAngles = currentRot;

            //Advance
            currentDieTime += Time.deltaTime;

            if (currentDieTime > totalDieTime)
                currentDieTime = totalDieTime;

            yield return null;
        }

        //Set final state
        animation.Play("Stand");

        //Announce
        GenericMessageEventArgs gmea = new GenericMessageEventArgs();
        gmea.mainMessage = "PlayerCollidedWithEnemy";
        MyEventManager.instance.RaiseGenericMessageEvent(this, gmea);

    }

    #endregion

    #region Auxiliary

    #region Checkers

    /// <summary>
    /// Vector3 == in Unity is an approximate comparison, so a heading left by PlayerTurn's exact
    /// snap compares equal to the axis vector.
    /// </summary>
    private bool CheckHeading(Vector3 direction)
    {
        if (transform.forward == direction)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Casts from half a unit above the feet down 1 unit, so it finds surfaces up to half a unit
    /// below the feet. It tests all layers, and only Floor_Wall, Ladder, Exit and Entrance count as
    /// ground.
    /// </summary>
    private bool IsOnGround()
    {
        Vector3 startingPoint = transform.position + Vector3.up / 2;
        RaycastHit hitOut;
        
        if (Physics.Raycast(startingPoint, Vector3.down, out hitOut, 1f))
        {
            if(hitOut.transform.gameObject.tag == "Floor_Wall" 
                || hitOut.transform.gameObject.tag == "Ladder"
                || hitOut.transform.gameObject.tag == "Exit"
                || hitOut.transform.gameObject.tag == "Entrance")
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Blocked only when a Floor_Wall, Ladder, Entrance or Exit collider lies within one unit ahead
    /// at half height; open space, a missing floor or any other tag allows the step.
    /// </summary>
    private bool CanWalk(Vector3 direction)
    {
        Vector3 startingPoint = transform.position + Vector3.up / 2;
        RaycastHit hitOut;

        if (Physics.Raycast(startingPoint, direction, out hitOut, 1f))
        {            
            if(hitOut.collider.gameObject.tag == "Floor_Wall"
                || hitOut.collider.gameObject.tag == "Ladder"
                || hitOut.collider.gameObject.tag == "Entrance"
                || hitOut.collider.gameObject.tag == "Exit")
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Uses the same blocking test as CanWalk. When nothing at all is ahead, it also probes down at
    /// the target cell and allows the step only if one of those four tags lies within half a unit
    /// below foot level there.
    /// </summary>
    private bool CanWalkSafely(Vector3 direction)
    {
        Vector3 startingPoint = transform.position + Vector3.up / 2;
        RaycastHit hitOut;

        if (Physics.Raycast(startingPoint, direction, out hitOut, 1f))
        {
            if (hitOut.collider.gameObject.tag == "Floor_Wall"
                || hitOut.collider.gameObject.tag == "Ladder"
                || hitOut.collider.gameObject.tag == "Entrance"
                || hitOut.collider.gameObject.tag == "Exit")
            {
                return false;
            }
        } 
        else 
        {
            // startingPoint keeps its half-unit lift, so this downward ray starts half a unit
            // above the target cell's foot level and reaches half a unit below it.
            startingPoint += direction;

            if (Physics.Raycast(startingPoint, Vector3.down, out hitOut, 1f))
            {
                if (hitOut.collider.gameObject.tag == "Floor_Wall"
                    || hitOut.collider.gameObject.tag == "Ladder"
                    || hitOut.collider.gameObject.tag == "Entrance"
                    || hitOut.collider.gameObject.tag == "Exit")
                {
                    return true;
                }
            }

            return false;
        }

        // Reached when something ahead carries none of the four tags; the step is allowed without
        // the floor probe.
        return true;
    }

    /// <summary>
    /// Tests two 2-unit rays at heights 0.5 and 1.5 above the feet for Floor_Wall or Ladder.
    /// Entrance, Exit and other tags do not block, and the landing floor is not checked.
    /// </summary>
    private bool CanJump(Vector3 direction)
    {
        Vector3 startingPoint = transform.position + Vector3.up / 2;
        RaycastHit hitOut;

        //Check horizontal positions
        if (Physics.Raycast(startingPoint, direction, out hitOut, 2f))
        {
            if (hitOut.collider.gameObject.tag == "Floor_Wall"
                || hitOut.collider.gameObject.tag == "Ladder")
            {
                return false;
            }
        }

        //Check first horizontal
        startingPoint = transform.position + (3 * Vector3.up) / 2;

        if (Physics.Raycast(startingPoint, direction, out hitOut, 2f))
        {
            if (hitOut.collider.gameObject.tag == "Floor_Wall"
                || hitOut.collider.gameObject.tag == "Ladder")
            {
                return false;
            }
        }

        return true;
    }
    
    /// <summary>
    /// Looks one unit along world forward at half height. Climbing is allowed only when the first
    /// thing hit is a Ladder, so a nearer object with another tag hides the ladder.
    /// </summary>
    private bool CanClimbUp()
    {
        Vector3 startingPoint = transform.position + Vector3.up / 2;
        RaycastHit hitOut;

        if (Physics.Raycast(startingPoint, Vector3.forward, out hitOut, 1f))
        {
            if (hitOut.collider.gameObject.tag == "Ladder")
            {
                return true;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Finds a Ladder within half a unit below the feet, meaning the player is standing on top of
    /// one.
    /// </summary>
    private bool CanClimbDown()
    {
        Vector3 startingPoint = transform.position + Vector3.up / 2;
        RaycastHit hitOut;

        if (Physics.Raycast(startingPoint, Vector3.down, out hitOut, 1f))
        {
            if (hitOut.collider.gameObject.tag == "Ladder")
            {
                return true;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Uses the same probe as CanClimbUp but checks for the Exit tag; Update calls it only when no
    /// ladder is found.
    /// </summary>
    private bool CanExit()
    {
        Vector3 startingPoint = transform.position + Vector3.up / 2;
        RaycastHit hitOut;

        if (Physics.Raycast(startingPoint, Vector3.forward, out hitOut, 1f))
        {
            if (hitOut.collider.gameObject.tag == "Exit")
            {
                return true;
            }

            return false;
        }

        return false;
    }

    #endregion

    #region Editor debugging

    /// <summary>
    /// Previews the jump reach: a blue line from one unit up, running 2 units along the heading,
    /// ends in a red cube, matching PlayerJump's distance.
    /// </summary>
    private void OnDrawGizmos()
    {
        //Jumping direction
        Vector3 point1 = transform.position + Vector3.up;
        Vector3 point2 = point1 + transform.forward * 2;

        Gizmos.color = Color.blue;
        Gizmos.DrawLine(point1, point2);

        Gizmos.color = Color.red;
        Vector3 squareSize = new Vector3(0.2f, 0.2f, 0.2f);
        Gizmos.DrawCube(point2, squareSize);
    }

    #endregion

    #region Interactions with other objects

    /// <summary>
    /// Enemy contact cancels any running action, possibly mid-step, and starts the shake; the state
    /// check keeps repeated contacts from restarting it.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "EnemyCollider" || other.gameObject.tag == "EnemyRay")
        {
            if (_playerState != PlayerMainState.dyingFromElectricity)
            {
                StopAllCoroutines();
                StartCoroutine(PlayerDieByElectricity());
            }
        }

        if(other.gameObject.tag == "SavePoint")
        {
            // Only the first touch of an inactive save point activates it and raises
            // PlayerReachedSavePoint; while IsActivated is true, ResetLevel respawns the player
            // there.
            if(other.gameObject.GetComponent<SavePointPrefabController>().IsActivated == false)
            {
                other.gameObject.GetComponent<SavePointPrefabController>().ActivateSelf();

                GenericMessageEventArgs gmea = new GenericMessageEventArgs();
                gmea.mainMessage = "PlayerReachedSavePoint";
                MyEventManager.instance.RaiseGenericMessageEvent(this, gmea);
            }            
        }
    }

    #endregion

    #endregion
}
