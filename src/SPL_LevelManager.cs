/*
 * Coordinates one level. It finds tagged scene objects once, drives them through PrepareLevel,
 * EnterLevel and ResetLevel in a fixed order, and reacts to keys and broadcast messages. Update
 * handles R for reset, C for switching camera view, and Escape, which skips dialogue, closes the
 * menu or opens it, in that priority. Messages reset the level on death, load nextLevelName on
 * exit, refill charges at a save point, lower music during dialogue and handle in-game menu
 * buttons. Each path that can change the charge count then copies it to the charges display.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

/// <summary>
/// Standard LevelManager 
/// 
/// Primary responsibilities are to 
///
///   ---control behavior that has level wide impact
///   ---respond to messages from other classes that require level wide actions
///
/// Things that the LevelManager doesn't do, is aside from the above behaviors it leaves the control of behavior related
/// specifically to one gameobject's behavior to that particular game object.
/// 
/// STANDARD LEVEL CONTROLLER
/// </summary>
public class SPL_LevelManager : EventSubscriber
{
    [Header("Set this variable")]
    public string nextLevelName;

    // Lists of level entities
    private List<GameObject> _enemies;
    private List<EnemyController> _enemyControllers;
    private GameObject _player;
    private PlayerController _playerController;
    private GameObject _camera;
    private CameraController _cameraController;
    private GameObject _savePoint;
    private SavePointPrefabController _savePointController;
    private List<GameObject> _dialogueTriggers;

    // Music Player
    private GameObject _myMusicPlayer;
    private MusicPlayerController _myMusicPlayerController;

    // In Game Menu
    private InGameMenuController _inGameMenuController;

    // Dialogue Display Controller
    private DialogueDisplayController _dialogueDisplayController;

    // Camera Charges Display
    private ChargesDisplayController _chargesDisplayController;

    #region Standard MonoBehaviour Functions

    /// <summary>
    /// The order is required: PrepareLevel fills every cached reference that EnterLevel and
    /// ResetLevel use, so calling either of them first would hit null fields. ResetLevel then runs
    /// once so the level starts from its reset state.
    /// </summary>
    private void Start()
    {
        PrepareLevel();
        EnterLevel();
        ResetLevel();
    }

    private void Update()
    {
        // Level Specific Controls
        if (Input.GetKeyDown(KeyCode.R) && _playerController.IsControllable)
        {
            // R resets only while IsControllable is true; this class disables control while the
            // in-game menu is open and during dialogue that freezes movement.
            ResetLevel();
        }

        // Example: a standing, controllable player with 3 charges can switch; with 0 charges, or
        // while walking or jumping, C is ignored.
        bool allowCameraSwitchingToOccur = 
            _playerController.PlayerState == PlayerMainState.standing &&
            _playerController.IsControllable &&
            _cameraController.CurrentNumberOfCameraCharges > 0;

        if (Input.GetKeyDown(KeyCode.C) && allowCameraSwitchingToOccur)
        {
            // While the camera is transitioning, neither branch matches, so C does nothing. The
            // display is refreshed after the switch, so it shows whatever count the camera
            // controller holds at that point.
            if (_cameraController.CameraState == CameraMainState.topView)
            {
                _cameraController.GoToSideView();
                _chargesDisplayController.SetNumberOfCharges(_cameraController.CurrentNumberOfCameraCharges);
            }
            else if (_cameraController.CameraState == CameraMainState.sideView)
            {
                _cameraController.GoToTopView();
                _chargesDisplayController.SetNumberOfCharges(_cameraController.CurrentNumberOfCameraCharges);
            }

        }


        // Escape Key
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes dialogue first, then the menu, and only opens the menu when neither is
            // showing.
            if (_dialogueDisplayController.DialogueIsPlaying)
            {
                _dialogueDisplayController.SkipDialogue();
                // Control is re-enabled even if the skipped dialogue never froze movement.
                _playerController.EnablePlayerControl();
            }
            else if (_inGameMenuController.IsActive)
            {
                _inGameMenuController.HideInGameMenu();
                _playerController.EnablePlayerControl();
            }
            else
            {
                _inGameMenuController.ShowInGameMenu();
                _playerController.DisablePlayerControl();
            }
        }
    }

    #endregion

    #region Generic Message And Dialogue Trigger Responses
    /// <summary>
    /// The first group forms an else-if chain; the later groups are independent ifs, so each
    /// incoming message is tested against all of them.
    /// </summary>
    override protected void GenericMessageEventResponse(object sender, GenericMessageEventArgs gmea)
    {
        ///******************************************
        ///********  Oft Called Messages ************
        ///******************************************

        // PLAYER COLLIDED WITH ENEMY
        if (gmea.mainMessage == "PlayerCollidedWithEnemy")
        {
            ResetLevel();
        }

        // PLAYER EXIT LEVEL
        else if (gmea.mainMessage == "PlayerExitLevel")
        {
            // nextLevelName must be set in the Inspector, since it is the only source of the scene
            // loaded on exit.
            SceneManager.LoadScene(nextLevelName);
        }

        // PLAYER HAS FALLEN TO DEATH
        else if (gmea.mainMessage == "PlayerHasFallenToDeath")
        {
            ResetLevel();
        }

        // PLAYER REACHED SAVE POINT
        else if (gmea.mainMessage == "PlayerReachedSavePoint")
        {
            // Reaching a save point forces side view if the camera is in top view, then refills
            // the charges. The display is updated afterwards so it shows the refilled count.
            if (_cameraController.CameraState == CameraMainState.topView)
            {
                _cameraController.GoToSideView();
            }
            _cameraController.ResetCharges();
            _chargesDisplayController.SetNumberOfCharges(_cameraController.CurrentNumberOfCameraCharges);
        }

        ///******************************************
        ///********  Dialogue Related Messages ******
        ///******************************************
        if (gmea.mainMessage == "DialogueHasStarted")
        {
            _myMusicPlayerController.SetLowVolume();
        }

        // Finishing and interrupting a dialogue are handled identically: control returns and music
        // goes back to high volume.
        if (gmea.mainMessage == "DialogueHasFinished")
        {
            _playerController.EnablePlayerControl();
            _myMusicPlayerController.SetHighVolume();
        }

        if (gmea.mainMessage == "DialogueWasInterrupted")
        {
            _playerController.EnablePlayerControl();
            _myMusicPlayerController.SetHighVolume();
        }

        ///******************************************
        ///********  In Game Menu Messages **********
        ///******************************************
        if (gmea.mainMessage == "_btnResumePressed")
        {
            _inGameMenuController.HideInGameMenu();
            _playerController.EnablePlayerControl();
        }

        if (gmea.mainMessage == "_btnControlsPressed")
        {
            _inGameMenuController.ShowControls();
        }

        if (gmea.mainMessage == "_btnExitPressed")
        {
            SceneManager.LoadScene("SCN1_MainMenuScene");
        }

        if (gmea.mainMessage == "_btnQuitPressed")
        {
            Application.Quit();
        }

        
    }

    /// <summary>
    /// Triggers that fire while a dialogue is already playing are dropped, not queued, and the
    /// freeze applies only when the dialogue is actually shown.
    /// </summary>
    override protected void DialogueTriggerEventResponse(object sender, DialogueTriggerEventArguments dtea)
    {
        if (!_dialogueDisplayController.DialogueIsPlaying)
        {
            _dialogueDisplayController.DisplayDialogue(dtea.dialogue);
            if (dtea.dialogue.freezesPlayerMovement)
            {
                _playerController.DisablePlayerControl();
            }
        }
    }
    #endregion

    #region Level Entity Management Methods

    /// <summary>
    /// Objects tagged MainCamera, Player, MusicPlayer, InGameMenuController, DialogueDisplay and
    /// ChargesDisplayController must exist, or FindGameObjectWithTag returns null and the following
    /// GetComponent call throws. The save point is optional, and the enemy and trigger lists may be
    /// empty.
    /// </summary>
    private void PrepareLevel()
    {
        // Find Camera and PrepareLevel
        _camera = GameObject.FindGameObjectWithTag("MainCamera");
        // The controller is taken from Camera.main, which is the first enabled camera tagged
        // MainCamera, not from the object stored in _camera.
        _cameraController = Camera.main.GetComponent<CameraController>();
        _cameraController.PrepareLevel();

        // Find Player an PrepareLevel
        _player = GameObject.FindGameObjectWithTag("Player");
        _playerController = _player.GetComponent<PlayerController>();
        _playerController.PrepareLevel();

        // Find Enemies and PrepareLevel
        _enemies = GameObject.FindGameObjectsWithTag("Enemy").ToList<GameObject>();
        _enemyControllers = new List<EnemyController>();
        foreach(GameObject enemy in _enemies)
        {
            // Every object tagged Enemy must carry an EnemyController, because the controller is
            // used without a null check.
            EnemyController ec = enemy.GetComponent<EnemyController>();
            ec.PrepareLevel();
            _enemyControllers.Add(ec);
        }

        // Find SavePoint and PrepareLevel
        _savePoint = GameObject.FindGameObjectWithTag("SavePoint");
        // Only the first object tagged SavePoint is used; when none exists, Enter and Reset skip
        // it through the same null check.
        if (_savePoint != null)
        {
            _savePointController = _savePoint.GetComponent<SavePointPrefabController>();
            _savePointController.PrepareLevel();
        }

        // Find DialogueTriggers and PrepareLevel
        _dialogueTriggers = GameObject.FindGameObjectsWithTag("DialogueTrigger").ToList<GameObject>();
        foreach(GameObject dt in _dialogueTriggers)
        {
            // Trigger controllers are not cached, so EnterLevel and ResetLevel look each one up
            // again with GetComponent.
            dt.GetComponent<DialogueTriggerController>().PrepareLevel();
        }

        // Find Music Player and PrepareLevel
        _myMusicPlayer = GameObject.FindGameObjectWithTag("MusicPlayer");
        _myMusicPlayerController = _myMusicPlayer.GetComponent<MusicPlayerController>();
        _myMusicPlayerController.PrepareLevel();

        // Find In Game Menu and PrepareLevel
        _inGameMenuController = GameObject.FindGameObjectWithTag("InGameMenuController").GetComponent<InGameMenuController>();
        _inGameMenuController.PrepareLevel();

        // Find _dialogueDisplay and PrepareLevel
        _dialogueDisplayController = GameObject.FindGameObjectWithTag("DialogueDisplay").GetComponent<DialogueDisplayController>();
        _dialogueDisplayController.PrepareLevel();

        // Find _chargesDisplayController and PrepareLevel
        _chargesDisplayController = GameObject.FindGameObjectWithTag("ChargesDisplayController").GetComponent<ChargesDisplayController>();
        // The charges display has no PrepareLevel call; it is simply seeded with the count the
        // camera holds after its own PrepareLevel.
        _chargesDisplayController.SetNumberOfCharges(_cameraController.CurrentNumberOfCameraCharges);
    }

    /// <summary>
    /// Entities are entered in the same order they were prepared, starting with the camera and then
    /// the player. The charges display is refreshed last, once the camera has entered.
    /// </summary>
    public void EnterLevel()
    {
        // Enter Camera
        _cameraController.EnterLevel();

        // Enter Player
        _playerController.EnterLevel();

        // Enter Enemies
        foreach(EnemyController ec in _enemyControllers)
        {
            ec.EnterLevel();
        }

        // Enter Save Point
        if (_savePoint != null)
        {
            _savePointController.EnterLevel();
        }

        // Enter Dialogue Triggers
        foreach(GameObject dt in _dialogueTriggers)
        {
            dt.GetComponent<DialogueTriggerController>().EnterLevel();
        }

        // Enter Music Player
        _myMusicPlayerController.EnterLevel();

        // Enter Dialogue Display
        _dialogueDisplayController.EnterLevel();

        // Enter In Game Menu
        _inGameMenuController.EnterLevel();

        // Enter Camera Charges Display
        _chargesDisplayController.SetNumberOfCharges(_cameraController.CurrentNumberOfCameraCharges);
    }

    /// <summary>
    /// Called from Start, from the R key, and on enemy collision or a fatal fall. The charges
    /// display is synced at the end because resetting the camera may change its charge count.
    /// </summary>
    public void ResetLevel()
    {
        // Reset Camera
        _cameraController.ResetLevel();

        // Reset Player
        _playerController.ResetLevel();

        // Reset Enemies
        foreach (EnemyController ec in _enemyControllers)
        {
            ec.ResetLevel();
        }

        // Reset Save Point
        if (_savePoint != null)
        {
            _savePointController.ResetLevel();
        }

        // Reset Dialogue Triggers
        foreach (GameObject dt in _dialogueTriggers)
        {
            dt.GetComponent<DialogueTriggerController>().ResetLevel();
        }

        // Reset Music Player
        _myMusicPlayerController.ResetLevel();

        // Reset Dialogue Display
        _dialogueDisplayController.ResetLevel();

        // Reset In Game Menu
        _inGameMenuController.ResetLevel();

        // Enter Camera Charges Display
        _chargesDisplayController.SetNumberOfCharges(_cameraController.CurrentNumberOfCameraCharges);
    }

    #endregion
}
