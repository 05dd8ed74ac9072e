using UnityEngine;

/// <summary>
/// Moves the enemy along the orbit of its node set, which starts over when the level is entered
/// or reset.
/// </summary>
public class EnemyController : MonoBehaviour, ILevelEntity
{
    public NodeCollectionManager nodeCollectionManager;

    private MovementOrbit _movementOrbit;

    private void Update()
    {
        transform.position = _movementOrbit.GetCurrentPosition(Time.deltaTime);
    }

    #region ILevelEntity

    public void PrepareLevel()
    {
        _movementOrbit = nodeCollectionManager.GetMovementOrbit();
    }

    public void EnterLevel()
    {
        _movementOrbit.EnterLevel();
    }

    public void ResetLevel()
    {
        _movementOrbit.ResetLevel();
    }

    #endregion
}
