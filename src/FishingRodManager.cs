/*
 * Holds the rod's line renderer and three line point objects; no behaviour.
 */
using UnityEngine;

public class FishingRodManager : MonoBehaviour
{
    public LineRenderer m_LineRenderer = null;
    public GameObject[] m_LinePointList = new GameObject[3];
}
