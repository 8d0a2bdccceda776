/*
 * Touching this trigger nearly freezes game time and opens the next-dungeon panel.
 */
using UnityEngine;

public class RandomDungeonEnd : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        Time.timeScale = 0.001f;
        MonoSingleton<RandomDungeonUI>.Instance.ShowNextDungeonPanel();
    }
}
