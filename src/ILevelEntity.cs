/// <summary>
/// All level entities should implement this interface
/// </summary>
public interface ILevelEntity
{
  /// <summary>
  /// PrepareLevel readies level entities to be loaded by Unity.
  /// </summary>
  void PrepareLevel();

  /// <summary>
  /// EnterLevel loads level the level entities
  /// </summary>
  void EnterLevel();

  /// <summary>
  /// ResetLevel returns the game to the state in which
  /// it was when it was entered the first time
  /// </summary>
  void ResetLevel();
}
