/*
 * Each frame, Update reads the joystick's direction, moves the hero through its NavMeshAgent,
 * turns it to face that way and sets the animator's "Run" flag. Start uses the joystick on the
 * "sprite_move" object when none is assigned, and without one Update does nothing.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Walks the offline lobby hero by the move joystick and teleports it to a LobbyManager place
/// entry. HeroController adds it to the hero.
/// </summary>
public class MoveController : MonoSingleton<MoveController>
{
    public ControllerManager m_controllerManagerMove;
    public float m_speed = 5.0f;

    private NavMeshAgent m_navMeshAgent;
    private HeroController m_heroController;

    void Start()
    {
        m_navMeshAgent = GetComponent<NavMeshAgent>();
        m_heroController = GetComponent<HeroController>();

        if (m_controllerManagerMove == null)
        {
            GameObject joystick = GameObject.Find("sprite_move");
            if (joystick != null)
            {
                m_controllerManagerMove = joystick.GetComponent<ControllerManager>();
            }
        }
    }

    /// <summary>
    /// False for a hero this player does not steer.
    /// </summary>
    protected virtual bool IsControlled()
    {
        return true;
    }

    void Update()
    {
        if (m_controllerManagerMove == null || !IsControlled())
        {
            return;
        }

        Vector3 joyStick = m_controllerManagerMove.JoyStick;
        // An emote stops walking even while the stick is held, and Run is then set false.
        bool move = joyStick != Vector3.zero && !m_controllerManagerMove.m_animation;
        if (move)
        {
            // The stick's length is at most 1, so m_speed is units per second at full tilt; half
            // tilt at speed 5 gives 2.5.
            m_navMeshAgent.Move(joyStick * m_speed * Time.deltaTime);
            transform.LookAt(transform.position + joyStick);
        }

        if (m_heroController.Animator != null)
        {
            m_heroController.Animator.SetBool("Run", move);
        }
    }

    public void SetTeleportPlace(LobbyManager.PLACE_TYPE _placeType)
    {
        LobbyManager.PlaceEntryData entry = LobbyManager.Instance.GetPlaceEntryDataByPlace(_placeType);
        if (entry == null)
        {
            return;
        }

        LobbyManager.Instance.SetPlaceState(_placeType);
        // Warp moves the agent itself, so its navmesh position follows the jump.
        m_navMeshAgent.Warp(entry.m_position);
        transform.eulerAngles = entry.m_rotation;
    }
}
