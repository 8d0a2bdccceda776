// Stand-in for NGUI's UICamera (NGUI not available here): marks the camera that draws the UI; mainCamera is the first active one's Camera.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static UICamera mCurrent;

    public static Camera mainCamera
    {
        get
        {
            if (mCurrent == null || !mCurrent.enabled || !mCurrent.gameObject.activeInHierarchy) mCurrent = FindObjectOfType<UICamera>();
            return mCurrent != null ? mCurrent.GetComponent<Camera>() : null;
        }
    }
}
