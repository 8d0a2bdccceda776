// Stand-in for NGUI's UIRoot (NGUI not available here): marks the top of the UI hierarchy, which the game finds by type.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
