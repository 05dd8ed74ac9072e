/*
 * Inspector-editable asset of tuning values for starting camera charges, player move, turn, climb,
 * jump and fall speeds, camera transition times and clip-frame distances. The Range attributes
 * only bound the Inspector sliders; they do not clamp values assigned from code.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GameSettings", menuName = "Split/GameSettings", order = 1)]
public class GameSettingsScriptableObject : ScriptableObject
{
  [Header("Camera Settings")]
  [Range(10, 30)]
  public int initialNumberOfCameraCharges;

  [Header("Player Settings")]
  [Range(0.1f, 5.0f)]
  public float playerMoveSpeed = 0.5f;
  [Range(90.0f, 720f)]
  public float playerTurnSpeed = 0.5f;
  [Range(0.1f, 5.0f)]
  public float playerClimbSpeed = 0.5f;
  [Range(0.1f, 5.0f)]
  public float playerJumpSpeed = 0.5f;
  [Range(0.1f, 5.0f)]
  public float playerFallSpeed = 0.5f;


  [Range(0.1f,1.0f)]
  public float cameraTransitionTime = 1.0f;
  [Range(0.1f, 1.0f)]
  public float cameraClipFrameTransitionTime = 1.0f;

  /// <summary>
  /// Space only adds an 8-pixel gap in the Inspector, visually separating the distance settings
  /// from the transition times above.
  /// </summary>
  [Space(8)]
  [Range(5.0f, 60.0f)]
  public float cameraDistanceFromTarget = 30f;
  [Range(0.5f, 5f)]
  public float topViewClipFrameDistanceFromPlayer = 2f;
  [Range(0.5f, 5f)]
  public float sideViewClipFrameDistanceFromPlayer = 2f;
  [Range(0.5f, 10f)]
  public float transitionClipFrameDistanceFromPlayer = 2f;

}
