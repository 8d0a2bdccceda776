/*
 * Reports to FishingSystem whether this object's 2D trigger overlaps an object named
 * "sprite_check": IN on entering and OUT on leaving. CheckCastingThumbPos acts on the last
 * reported state.
 */
using UnityEngine;

public class FishingCastingThumbCtrl : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name.Equals("sprite_check"))
        {
            MonoSingleton<FishingSystem>.Instance.SetCastingThumbColState(FishingSystem.CastingThumbColState.IN);        
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.name.Equals("sprite_check"))
        {
            MonoSingleton<FishingSystem>.Instance.SetCastingThumbColState(FishingSystem.CastingThumbColState.OUT);
        }
    }

}
