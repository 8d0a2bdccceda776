/*
 * Drives a camera rig as a small state machine. SetState runs the old state's exit delegate, picks
 * the new state's init, and that init installs the update and exit delegates that Update calls
 * each frame. The rig root follows the hero, found by the object name Character, while its first
 * child (the camera) keeps a fixed offset and pitch. SHAKE jitters the rig for one second and then
 * returns to NORMAL. LOOKAT_TARGET eases toward the point set by SetTargetView and aims the camera
 * at its target, so SetTargetView must come before switching to that state.
 */
using UnityEngine;

public class CameraManager : MonoSingleton<CameraManager>
{
    public Vector3 m_offset = new Vector3(0, 20, -5);
    public float m_rotateX = 70;

    private DelegateVoid OnUpdate;
    private DelegateVoid OnInit;
    private DelegateVoid OnExit;

    private Transform m_transformCamera;
    private float m_shakeTime = 0;

    private Vector3 m_originPos;

    private Transform m_heroTarget;
    private Transform m_target;

    private CAMERA_STATE m_cameraState;

    public Transform HeroTarget {
        get { return m_heroTarget; }
        set { m_heroTarget = value; }
    }

    // Use this for initialization
    void Start()
    {
        // The camera must be assigned before SetState, because OnNormalInit positions it.
        m_transformCamera = this.transform.GetChild(0);
        m_heroTarget = GameObject.Find("Character").GetComponent<Transform>();
        SetState(CAMERA_STATE.NORMAL);
    }

    public void ResetTarget()
    {
        GameObject _hero = GameObject.Find("Character");
        if (_hero != null)
            m_heroTarget = _hero.GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        if(OnUpdate != null)
            OnUpdate();
    }

    public void SetTargetView(Vector3 _pos, Transform _target)
    {
        m_originPos = _pos;
        m_target = _target;
    }

    public void SetState(CAMERA_STATE _state)
    {
        if(OnExit != null)
            OnExit();

        // A state missing from the switch leaves OnInit unchanged, so the previous state's init
        // runs again.
        m_cameraState = _state;

        switch (m_cameraState)
        {
            case CAMERA_STATE.NORMAL:
                OnInit = OnNormalInit;
                break;
            case CAMERA_STATE.SHAKE:
                OnInit = OnShakeInit;
                break;
            case CAMERA_STATE.LOOKAT_TARGET:
                OnInit = OnTargetViewInit;
                break;
            default:
                break;
        }
        OnInit();
	}


    private void OnNormalInit()
    {
        OnUpdate = OnNormalUpdate;
        OnExit = OnNormalExit;

        // The offset and pitch are applied to the child camera, not the rig root that follows the
        // hero.
        m_transformCamera.localPosition = m_offset;
        m_transformCamera.localEulerAngles = new Vector3(m_rotateX, 0, 0);
    }

    private void OnNormalUpdate()
    {
        if (m_heroTarget == null)
        {
            // When the hero is gone, this frame only searches for it again, and following resumes
            // on a later frame once it is found.
            ResetTarget();
            return;
        }

        // Frame-rate-scaled easing: each frame covers deltaTime*3 of the remaining distance, about
        // 5% at 60 fps.
        this.transform.position = Vector3.Lerp(transform.position, m_heroTarget.position, Time.deltaTime * 3.0f);
    }

    private void OnNormalExit()
    {

    }
    private void OnShakeInit()
    {
        m_shakeTime = 1;
        // This overwrites the point from SetTargetView, so SetTargetView has to be called again
        // before LOOKAT_TARGET.
        m_originPos = this.transform.localPosition;

        OnUpdate = OnShakeUpdate;
        OnExit = OnShakeExit;
    }

    private void OnShakeUpdate()
    {
        this.transform.position = Vector3.Lerp(transform.position, m_heroTarget.position, Time.deltaTime * 3.0f);

        // The jitter radius equals the time left, so it shrinks linearly from 1 unit to 0 over one
        // second.
        Vector3 vShake = Random.insideUnitSphere * m_shakeTime;
        m_shakeTime -= Time.deltaTime;

        if (m_shakeTime > 0)
            transform.localPosition = transform.position + vShake;
        else
            SetState(CAMERA_STATE.NORMAL);
    }
    private void OnShakeExit()
    {

    }

    private void OnTargetViewInit()
    {
        OnUpdate = OnTargetViewUpdate;
        OnExit = OnTargetViewExit;
    }

    private void OnTargetViewUpdate()
    {
        this.transform.position = Vector3.Lerp(transform.position, m_originPos, Time.deltaTime * 3.0f);
        // m_target comes only from SetTargetView.
        m_transformCamera.LookAt(m_target);
    }

    private void OnTargetViewExit()
    {

    }
}
