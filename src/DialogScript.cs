using UnityEngine;
using UnityEngine.UI;

public class DialogScript : MonoBehaviour
{
    public GameObject dialogBox;
    public Text dialogText;

    public GameObject objectiveBox;
    public Text objectiveText;

    /// <summary>
    /// Shows a line of the mission's dialog. The dialog button hands on to gameControl for the
    /// next line.
    /// </summary>
    public void showDialogBox(string text)
    {
        dialogText.text = text;
        dialogBox.SetActive(true);
    }

    public void hideDialogBox()
    {
        dialogBox.SetActive(false);
    }

    public void showObjectiveBox(string text)
    {
        objectiveText.text = text;
        objectiveBox.SetActive(true);
    }

    public void hideObjBox()
    {
        objectiveBox.SetActive(false);
    }
}
