/*
 * Shows or hides the inventory canvas each time this object's Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class toBeReplaced : MonoBehaviour
{

    public Canvas inventoryRenderer;

    Button myButton;

    int funcDef;

    void Start()
    {
        myButton = GetComponent<Button>();

        // The listener is added in Start, so this object needs a Button component before Start
        // runs.
        myButton.onClick.AddListener(ButtonAction);
    }


    void ButtonAction()
    {

        // The check reads activeSelf, so it uses the canvas's own flag and ignores whether its
        // parents are active.
        if(inventoryRenderer.gameObject.activeSelf)
        {
        inventoryRenderer.gameObject.SetActive(false);

        }
        else
        {
        inventoryRenderer.gameObject.SetActive(true);
        }
    }

}
