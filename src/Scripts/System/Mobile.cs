/*
 * Holds movement fields for an object driven by a CharacterController: hit points, a path list,
 * view and point vectors and walk speed. Start fetches the Router singleton and the
 * CharacterController from the same object, and isMoving and Position expose state.
 */
using UnityEngine;
using System.Collections.Generic;


[AddComponentMenu("Scripts/Mobile")]
public class Mobile : MonoBehaviour
{
    protected int m_HitPoints = 100;
    protected CharacterController m_Controller;

    // base
    protected Router m_Router;

    // pathfinder
    protected bool m_IsMoving;
    protected Vector3 m_MoveSpeed;

    // path
    protected bool m_isHit;
    protected Vector3 m_prevPoint;
    protected List<Vector3> m_Path = new List<Vector3>();
    protected Vector3 m_DstView = new Vector3();
    protected Vector3 m_CurView = new Vector3();
    protected Vector3 m_CurPoint = new Vector3();

    // Move
    protected float m_WalkSpeed = 20f;

    void Start()
    {
        // base
        m_Router = Router.getInstance();

        m_Controller = (CharacterController)gameObject.GetComponent(typeof(CharacterController));
    }

    public bool isMoving
    {
        get
        {
            return m_IsMoving;
        }
    }

    public Vector3 Position
    {
        get
        {
            return transform.position;
        }
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
    }

    void OnControllerController(ControllerColliderHit hit)
    {
    }

    /// <summary>
    /// Virtual hook with an empty body for subclasses to react to a collision point.
    /// </summary>
    public virtual void colliderHit(Vector3 vec)
    {
    }
}
