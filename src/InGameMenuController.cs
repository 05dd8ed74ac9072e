/*
 * Controls a pause menu that has a main panel and a controls panel shown over a background
 * overlay. Panels are hidden by moving them to local position (4000, 4000) and deactivating them.
 * They are shown by moving them back to (0, 0) and activating them. Every change calls HideAll
 * first, so at most one panel is on screen. IsActive is set by ShowInGameMenu and cleared by
 * HideInGameMenu, which the three level hooks call.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameMenuController : MonoBehaviour, ILevelEntity
{
    public GameObject inGameMenuMainPanel;
    public GameObject inGameMenuControlsPanel;
    public GameObject inGameMenuBackgroundOverlayPanel;

    private bool _isActive;

    public bool IsActive
    {
        get { return _isActive; }
    }

    #region ILevelEntity

    public void PrepareLevel()
    {
        HideInGameMenu();
    }

    public void EnterLevel()
    {
        HideInGameMenu();
    }

    public void ResetLevel()
    {
        HideInGameMenu();
    }
    #endregion

    public void ShowInGameMenu()
    {
        _isActive = true;
        HideAll();

        Vector3 localPos = new Vector3(0, 0, 0);
        RectTransform rt1 = inGameMenuBackgroundOverlayPanel.GetComponent<RectTransform>();
        rt1.localPosition = localPos;
        inGameMenuBackgroundOverlayPanel.SetActive(true);
        RectTransform rt2 = inGameMenuMainPanel.GetComponent<RectTransform>();
        rt2.localPosition = localPos;
        inGameMenuMainPanel.SetActive(true);
    }

    public void HideInGameMenu()
    {
        _isActive = false;
        HideAll();
    }

    /// <summary>
    /// Leaves _isActive unchanged, so opening controls from the menu keeps IsActive true.
    /// </summary>
    public void ShowControls()
    {
        HideAll();

        Vector3 localPos = new Vector3(0, 0, 0);
        RectTransform rt1 = inGameMenuBackgroundOverlayPanel.GetComponent<RectTransform>();
        rt1.localPosition = localPos;
        inGameMenuBackgroundOverlayPanel.SetActive(true);
        RectTransform rt2 = inGameMenuControlsPanel.GetComponent<RectTransform>();
        rt2.localPosition = localPos;
        inGameMenuControlsPanel.SetActive(true);
    }

    /// <summary>
    /// Going back from the controls simply shows the main menu again, which sets IsActive true once
    /// more.
    /// </summary>
    public void HideControls()
    {
        ShowInGameMenu();
    }

    private void HideAll()
    {
        Vector3 offScreenPos = new Vector3(4000, 4000, 0);
        RectTransform rt1 = inGameMenuBackgroundOverlayPanel.GetComponent<RectTransform>();
        rt1.localPosition = offScreenPos;
        // The overlay stays active while it is moved off screen; the two panels are both moved and
        // deactivated.
        inGameMenuBackgroundOverlayPanel.SetActive(true);
        RectTransform rt2 = inGameMenuMainPanel.GetComponent<RectTransform>();
        rt2.localPosition = offScreenPos;
        inGameMenuMainPanel.SetActive(false);
        RectTransform rt3 = inGameMenuControlsPanel.GetComponent<RectTransform>();
        rt3.localPosition = offScreenPos;
        inGameMenuControlsPanel.SetActive(false);
    }
}
