using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectPanelController : EventSubscriber
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only "LoadLevel" is handled. secondaryMessage must name a scene in the build settings, or
    /// the load fails.
    /// </summary>
    override protected void GenericMessageEventResponse(object sender, GenericMessageEventArgs gmea)
    {
        if (gmea.mainMessage == "LoadLevel")
        {
            SceneManager.LoadScene(gmea.secondaryMessage);
        }
    }
}
