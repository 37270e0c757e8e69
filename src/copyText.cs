/*
 * Mirrors another Text's content into this object's Text every frame, so changes appear within one
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class copyText : MonoBehaviour
{
    private Text thisText;
    public Text textToCopy;
    private void Start()
    {
        thisText = gameObject.GetComponent<Text>();
    }

    private void Update()
    {
        thisText.text = textToCopy.text;
    }
}
