/*
 * Runs the main menu scene by reacting to button messages delivered through the EventSubscriber
 * override. Four panels are managed by always hiding all of them and then showing exactly one, so
 * only one is visible at a time; Start opens on the main panel. Other messages either load a scene
 * by name or quit the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuController : EventSubscriber
{
    public GameObject panel_MainMenu;
    public GameObject panel_LevelSelect;
    public GameObject panel_HowToPlay;
    public GameObject panel_Credits;

    // Start is called before the first frame update
    void Start()
    {
        ShowMainMenuPanel();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The new-game check stands apart from the else-if chain below, but each message string
    /// matches only one test, so at most one action runs per message.
    /// </summary>
    override protected void GenericMessageEventResponse(object sender, GenericMessageEventArgs gmea)
    {
        if (gmea.mainMessage == "_btnNewGamePressed")
        {
            LoadLevel("Level1");
        }

        if (gmea.mainMessage == "_btnLevelSelectPressed")
        {
            ShowLevelSelectPanel();
        }
        else if (gmea.mainMessage == "_btnHowToPlayPressed")
        {
            ShowHowToPlayPanel();
        }
        else if (gmea.mainMessage == "_btnCreditsPressed")
        {
            ShowCreditsPanel();
        }
        else if (gmea.mainMessage == "_btnQuitPressed")
        {
            QuitApplication();
        }
        else if (gmea.mainMessage == "_btnBackPressed")
        {
            ShowMainMenuPanel();
        }
        else if (gmea.mainMessage == "_btnLoadLevelPressed")
        {
            // The secondary message carries the scene name, so it must name a scene included in
            // the build settings for LoadScene to find it.
            LoadLevel(gmea.secondaryMessage);
        }
    }

    private void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    /// <summary>
    /// Each panel is both moved far off screen and deactivated; every Show method reverses both
    /// steps for its panel, so a new panel must also reset its position to zero or it stays out of
    /// view.
    /// </summary>
    private void HideAllPanels()
    {
        panel_MainMenu.GetComponent<RectTransform>().localPosition = new Vector3(4000, 4000, 0);
        panel_MainMenu.SetActive(false);
        panel_LevelSelect.GetComponent<RectTransform>().localPosition = new Vector3(4000, 4000, 0);
        panel_LevelSelect.SetActive(false);
        panel_HowToPlay.GetComponent<RectTransform>().localPosition = new Vector3(4000, 4000, 0);
        panel_HowToPlay.SetActive(false);
        panel_Credits.GetComponent<RectTransform>().localPosition = new Vector3(4000, 4000, 0);
        panel_Credits.SetActive(false);
    }

    private void ShowMainMenuPanel()
    {
        HideAllPanels();
        panel_MainMenu.SetActive(true);
        panel_MainMenu.GetComponent<RectTransform>().localPosition = Vector3.zero;
    }

    private void ShowLevelSelectPanel()
    {
        HideAllPanels();
        panel_LevelSelect.SetActive(true);
        panel_LevelSelect.GetComponent<RectTransform>().localPosition = Vector3.zero;
    }

    private void ShowHowToPlayPanel()
    {
        HideAllPanels();
        panel_HowToPlay.SetActive(true);
        panel_HowToPlay.GetComponent<RectTransform>().localPosition = Vector3.zero;
    }

    private void ShowCreditsPanel()
    {

        HideAllPanels();
        panel_Credits.SetActive(true);
        panel_Credits.GetComponent<RectTransform>().localPosition = Vector3.zero;
    }

    private void QuitApplication()
    {
        // Application.Quit has no effect when running inside the Unity Editor.
        Application.Quit();
    }
}
