/*
 * Turns clicks on this GameObject's Button into generic message events. On each click it copies
 * the four inspector values into a new GenericMessageEventArgs and raises it through
 * MyEventManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericButtonEventRaiser : MonoBehaviour
{
    public string mainMessage;
    public string secondaryMessage;
    public int integerNumber;
    public float floatNumber;

    private Button _myButton;

    // Start is called before the first frame update
    void Start()
    {
        _myButton = GetComponent<Button>();
        _myButton.onClick.AddListener(ButtonClicked);
    }

    void ButtonClicked()
    {
        GenericMessageEventArgs args = new GenericMessageEventArgs();
        args.mainMessage = mainMessage;
        args.secondaryMessage = secondaryMessage;
        args.integerNumber = integerNumber;
        args.floatNumber = floatNumber;
        MyEventManager.instance.RaiseGenericMessageEvent(this, args);
    }
}
