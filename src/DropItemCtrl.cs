/*
 * Shows a dropped item near a point. It appears 4 units up, within 2 units of the point
 * horizontally, bounces down to y 0 over 1.5 s with iTween, then deactivates itself in End.
 */
using UnityEngine;

public class DropItemCtrl : MonoBehaviour
{

    public void SetData(Vector3 _pos, int _grade)
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);


        transform.position = new Vector3(_pos.x, _pos.y, _pos.z) + Random.insideUnitSphere * 2f;
        transform.position = new Vector3(transform.position.x, 4f, transform.position.z);

        iTween.MoveTo(gameObject, iTween.Hash("y", 0, "time", 1.5f, "easeType", iTween.EaseType.easeOutBounce, "oncompletetarget", this.gameObject, "oncomplete", "End"));
    }


    private void End()
    {
        gameObject.SetActive(false);
    }
}
