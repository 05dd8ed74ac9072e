/*
 * Runs the end credits scene. Start readies the dialogue display, shows zero charges, plays
 * endDialogue and hides the game-over text and Escape hint. When the dialogue finishes or is
 * skipped, both reappear. Escape returns to the main menu at any time, whether or not the dialogue
 * is still playing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SPL_End_Credits_Controller : EventSubscriber
{
    public DialogueDisplayController dialogueDisplayController;
    public ChargesDisplayController chargesDisplayController;
    public Text gameOverText;
    public GameObject escText;

    public DialogueScriptableObject endDialogue;

    // Start is called before the first frame update
    void Start()
    {
        dialogueDisplayController.EnterLevel();
        chargesDisplayController.SetNumberOfCharges(0);
        dialogueDisplayController.DisplayDialogue(endDialogue);
        gameOverText.enabled = false;
        escText.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("SCN1_MainMenuScene");
        }
    }

    override protected void GenericMessageEventResponse(object sender, GenericMessageEventArgs gmea)
    {
        if (gmea.mainMessage == "DialogueHasFinished" || gmea.mainMessage == "DialogueWasInterrupted")
        {
            gameOverText.enabled = true;
            escText.SetActive(true);
        }
    }
}
