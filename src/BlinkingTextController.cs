using UnityEngine;
using UnityEngine.UI;

public class BlinkingTextController : MonoBehaviour
{
	public Text myText;

	private float _myTime;
	
	private Color _myColor;
	// Use this for initialization
	void Start ()
	{
		_myTime = 0f;
		_myColor = myText.color;
	}
	
	// Update is called once per frame
	void Update ()
	{
		_myTime += Time.deltaTime;
		// Maps sin into 0..1 alpha, so one fade cycle lasts 2π/4 ≈ 1.57 s.
		var value = Mathf.Sin(_myTime * 4f);
		value *= 0.5f;
		value += 0.5f;
		_myColor.a = value;
		myText.color = _myColor;
	}
}
