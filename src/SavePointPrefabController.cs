/*
 * Stores and shows whether this save point has been reached. When inactive, it sets InactiveColor
 * as the floor emission and shows the static glow; when active, it sets ActiveColor and shows a
 * dancing glow that Update moves around its start position. PrepareLevel deactivates it, and
 * PlayerController activates it on first touch and reads IsActivated in ResetLevel to choose the
 * respawn point.
 */
using UnityEngine;

public class SavePointPrefabController : MonoBehaviour, ILevelEntity
{
    #region Variables

    //Properties
    private bool _isActivated;
    public bool IsActivated
    {
        get { return _isActivated; }
    }

    //Colors
    [Header("Colors")]
    public Color InactiveColor;
    public Color ActiveColor;

    //References
    [Header("References")]
    public GameObject savePointFloor;
    public GameObject staticGlow;
    public GameObject dancingGlow;
    public BoxCollider savePointCollider;

    //Aux variables
    private Vector3 _dancingGlowInitialPosition;

    #endregion

    #region MonoBehavior

    private void Start()
    {
        // Saved once, so Update's offsets are always relative to this fixed centre.
        _dancingGlowInitialPosition = dancingGlow.transform.position;
    }

    private void Update()
    {
        if(IsActivated == true)
        {
            // Each axis swings at most 1/6 unit, at rates of 6, 5 and 4 radians per second; e.g.
            // at time 0 the offset is (0, 1/6, 0).
            float xOut = Mathf.Sin(Time.time * 6.0f) / 6;
            float yOut = Mathf.Cos(Time.time * 5.0f) / 6;
            float zOut = Mathf.Sin(Time.time * 4.0f) / 6;

            Vector3 vOut = new Vector3(xOut, yOut, zOut);

            dancingGlow.transform.position = _dancingGlowInitialPosition + vOut;
        }        
    }

    #endregion

    #region Events

    public void PrepareLevel()
    {
        DeactivateSelf();
    }

    public void ResetLevel()
    {
        //Do nothing
    }

    public void EnterLevel()
    {
        //Do Nothing
    }

    #endregion

    #region Enablers Disablers

    public void ActivateSelf()
    {
        _isActivated = true;

        SetAppearence();
    }

    public void DeactivateSelf()
    {
        _isActivated = false;

        SetAppearence();
    }

    #endregion

    #region Appearence

    private void SetAppearence()
    {
        if (_isActivated == false)
        {
            // Renderer.materials gives this renderer its own material instances, so recolouring
            // one save point leaves others that share the material unchanged.
            savePointFloor.GetComponent<MeshRenderer>().materials[0].SetColor("_EmissionColor", InactiveColor);
            staticGlow.SetActive(true);
            dancingGlow.SetActive(false);
        }
        else
        {
            savePointFloor.GetComponent<MeshRenderer>().materials[0].SetColor("_EmissionColor", ActiveColor);
            staticGlow.SetActive(false);
            dancingGlow.SetActive(true);
        }
    }

    #endregion
}
