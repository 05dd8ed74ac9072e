/// <summary>
/// These are all the commands
/// </summary>
public enum ActionCommand
{
  forward,
  back,
  left,
  right,
  jump,
  none
}

public enum DialoguePerson
{
  player,
  unknown,
  matt_nf,
  matt_f,
  description
}

/// <summary>
/// The various states the player can be in
/// </summary>
public enum PlayerMainState
{
  /// <summary>
  /// The level manager only allows camera switching while the player is in the standing state.
  /// </summary>
  standing,
  turning,
  walking,
  jumping,
  falling,
  climbing,
  entering,
  exiting,
  dyingFromElectricity
}

/// <summary>
/// The various states the camera can be in
/// </summary>
public enum CameraMainState
{
  /// <summary>
  /// While the camera is transitioning, switch presses are ignored, because the level manager only
  /// acts on topView and sideView.
  /// </summary>
  topView,
  transitioning,
  sideView
}

/// <summary>
/// The various states the player's heading can be in
/// </summary>
public enum PlayerHeading
{
  forward,
  back,
  left,
  right
}
