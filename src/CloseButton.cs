/*
 * Closes the front window on the shared UIManager window stack.
 */
using UnityEngine;

public class CloseButton : MonoBehaviour
{
    void OnClick()
    {
        UIManager.Instance.HideWindow();
    }
}
