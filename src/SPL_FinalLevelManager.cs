using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Level manager for the final level: once the dialogue has finished or was
/// interrupted, the bad ending level is loaded.
/// </summary>
public class SPL_FinalLevelManager : EventSubscriber
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    override protected void GenericMessageEventResponse(object sender, GenericMessageEventArgs gmea)
    {
        // Skipping the dialogue leads to the same scene as letting it finish: both load
        // "Level11-Bad".
        if (gmea.mainMessage == "DialogueHasFinished" || gmea.mainMessage == "DialogueWasInterrupted")
        {
            SceneManager.LoadScene("Level11-Bad");
        }
    }
}
