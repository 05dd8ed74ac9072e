using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class uses the Input functions and transforms the keyboard input into 
/// a form that's more convenient.
/// </summary>
public static class KeyboardInput
{
  /// <summary>
  /// These are true on every frame a key is held, not only on the frame it is first pressed,
  /// because they mirror Input.GetKey.
  /// </summary>
  private static bool _leftArrowKey = false;
  private static bool _rightArrowKey = false;
  private static bool _upArrowKey = false;
  private static bool _downArrowKey = false;
  private static bool _jumpKey = false;
  private static bool _cameraKey = false;
  private static bool _levelResetKey = false;

  /// <summary>
  /// Each Clear getter refreshes all fields before returning. Its value is true only when this key
  /// is the sole one held among the seven tracked keys.
  /// </summary>
  public static bool ClearLeftArrowKey
  {
    get
    {
      UpdateInput();
      return _clearLeftArrowKey;
    }
  }
  public static bool ClearRightArrowKey
  {
    get
    {
      UpdateInput();
      return _clearRightArrowKey;
    }
  }
  public static bool ClearUpArrowKey
  {
    get
    {
      UpdateInput();
      return _clearUpArrowKey;
    }
  }
  public static bool ClearDownArrowKey
  {
    get
    {
      UpdateInput();
      return _clearDownArrowKey;
    }
  }
  public static bool ClearJumpKey
  {
    get
    {
      UpdateInput();
      return _clearJumpKey;
    }
  }
  public static bool ClearCameraKey
  {
    get
    {
      UpdateInput();
      return _clearCameraKey;
    }
  }
  public static bool ClearLevelResetKey
  {
    get
    {
      UpdateInput();
      return _clearLevelResetKey;
    }
  }

  /// <summary>
  /// Example: holding Left and Space together makes both _clearLeftArrowKey and _clearJumpKey
  /// false.
  /// </summary>
  private static bool _clearLeftArrowKey = false;
  private static bool _clearRightArrowKey = false;
  private static bool _clearUpArrowKey = false;
  private static bool _clearDownArrowKey = false;
  private static bool _clearJumpKey = false;
  private static bool _clearCameraKey = false;
  private static bool _clearLevelResetKey = false;

  /// <summary>
  /// This function calls the UpdateInput method, then returns the keys pressed in a
  /// single string literal.
  /// </summary>
  public static string GetKeysAsString()
  {
    // The output is always six letters in the order up, down, left, right, jump, camera, uppercase
    // when held. With only Left held it gives "udLrjc". The reset key is not included.
    UpdateInput();
    string output = string.Empty;
    // Up
    if (_upArrowKey)
    {
      output = output + "U";
    }
    else
    {
      output = output + "u";
    }
    // Down
    if (_downArrowKey)
    {
      output = output + "D";
    }
    else
    {
      output = output + "d";
    }
    // Left
    if (_leftArrowKey)
    {
      output = output + "L";
    }
    else
    {
      output = output + "l";
    }
    // Right
    if (_rightArrowKey)
    {
      output = output + "R";
    }
    else
    {
      output = output + "r";
    }
    // Jump
    if (_jumpKey)
    {
      output = output + "J";
    }
    else
    {
      output = output + "j";
    }
    // Camera
    if (_cameraKey)
    {
      output = output + "C";
    }
    else
    {
      output = output + "c";
    }

    return output;
  }


  private static void UpdateInput()
  {
    // Order matters here: GetClearInput is computed from the pure flags, so those must be
    // refreshed first.
    GetPureInput();
    GetClearInput();
  }

  /// <summary>
  /// This function transforms Unity Input object messages into simpler setting of
  /// local _leftArrowKey, _rightArrowKey, _upArrowKey, _downArrowKey, _jumpKey,
  /// _cameraKey and _levelResetKey.
  /// </summary>
  private static void GetPureInput()
  {
    // Get Left Arrow
    if (Input.GetKey(KeyCode.LeftArrow))
    {
      _leftArrowKey = true;
    }
    else
    {
      _leftArrowKey = false;
    }

    // Get Right Arrow
    if (Input.GetKey(KeyCode.RightArrow))
    {
      _rightArrowKey = true;
    }
    else
    {
      _rightArrowKey = false;
    }

    // Get Up Arrow
    if (Input.GetKey(KeyCode.UpArrow))
    {
      _upArrowKey = true;
    }
    else
    {
      _upArrowKey = false;
    }

    // Get Down Arrow
    if (Input.GetKey(KeyCode.DownArrow))
    {
      _downArrowKey = true;
    }
    else
    {
      _downArrowKey = false;
    }

    // Get Space
    if (Input.GetKey(KeyCode.Space))
    {
      _jumpKey = true;
    }
    else
    {
      _jumpKey = false;
    }

    // Get C
    if (Input.GetKey(KeyCode.C))
    {
      _cameraKey = true;
    }
    else
    {
      _cameraKey = false;
    }

    // Get R
    if (Input.GetKey(KeyCode.R))
    {
      _levelResetKey = true;
    }
    else
    {
      _levelResetKey = false;
    }
    
  }

  /// <summary>
  /// All flags are cleared first so that a key released since the last call cannot stay set.
  /// </summary>
  private static void GetClearInput()
  {
    // Initially set all clear inputs to false
    _clearLeftArrowKey = false;
    _clearRightArrowKey = false;
    _clearUpArrowKey = false;
    _clearDownArrowKey = false;
    _clearCameraKey = false;
    _clearJumpKey = false;
    _clearLevelResetKey = false;

    // Only set the clear input to true if pure input is set to true and all other pure inputs are false

    // Left Arrow
    if (_leftArrowKey)
    {
      // A combined press, such as a diagonal or moving while jumping, yields no clear value for
      // any of the keys involved.
      if (!_rightArrowKey && !_upArrowKey && !_downArrowKey && !_jumpKey && !_cameraKey && !_levelResetKey)
      {
        _clearLeftArrowKey = true;
      }
      else
      {
        _clearLeftArrowKey = false;
      }
    }

    // Right Arrow
    if (_rightArrowKey)
    {
      if (!_leftArrowKey && !_upArrowKey && !_downArrowKey && !_jumpKey && !_cameraKey && !_levelResetKey)
      {
        _clearRightArrowKey = true;
      }
      else
      {
        _clearRightArrowKey = false;
      }
    }

    // Up Arrow
    if (_upArrowKey)
    {
      if (!_leftArrowKey && !_rightArrowKey && !_downArrowKey && !_jumpKey && !_cameraKey && !_levelResetKey)
      {
        _clearUpArrowKey = true;
      }
      else
      {
        _clearUpArrowKey = false;
      }
    }

    // Down Arrow
    if (_downArrowKey)
    {
      if (!_leftArrowKey && !_rightArrowKey && !_upArrowKey && !_jumpKey && !_cameraKey && !_levelResetKey)
      {
        _clearDownArrowKey = true;
      }
      else
      {
        _clearDownArrowKey = false;
      }
    }

    // Jump Key
    if (_jumpKey)
    {
      if (!_leftArrowKey && !_rightArrowKey && !_upArrowKey && !_downArrowKey && !_cameraKey && !_levelResetKey)
      {
        _clearJumpKey = true;
      }
      else
      {
        _clearJumpKey = false;
      }
    }

    // Camera Key
    if (_cameraKey)
    {
      if (!_leftArrowKey && !_rightArrowKey && !_upArrowKey && !_downArrowKey && !_jumpKey && !_levelResetKey)
      {
        _clearCameraKey = true;
      }
      else
      {
        _clearCameraKey = false;
      }
    }

    // Level Reset Key
    if (_levelResetKey)
    {
      if (!_leftArrowKey && !_rightArrowKey && !_upArrowKey && !_downArrowKey && !_jumpKey && !_cameraKey)
      {
        _clearLevelResetKey = true;
      }
      else
      {
        _clearLevelResetKey = false;
      }
    }

    // If no keys are pressed, set all clear values to false
    if (!_leftArrowKey && !_rightArrowKey && !_upArrowKey && !_downArrowKey && !_jumpKey && !_cameraKey && !_levelResetKey)
    {
      _clearLeftArrowKey = false;
      _clearRightArrowKey = false;
      _clearUpArrowKey = false;
      _clearDownArrowKey = false;
      _clearJumpKey = false;
      _clearCameraKey = false;
      _clearLevelResetKey = false;
    }
  }
}
