using UnityEngine;

/// <summary>
/// Walks the character: Move turns it towards the move direction and moves the transform at
/// moveSpeed × m_MoveSpeedMultiplier (Speed skill) × m_DrugSpeed (speed weed), no physics.
/// </summary>
public class ThirdPersonController : MonoBehaviour
{
    public float moveSpeed = 4f;
    [HideInInspector]
    public float m_MoveSpeedMultiplier = 1f;
    [HideInInspector]
    public float m_DrugSpeed = 1f;
    [HideInInspector]
    public bool inWater;

    Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// move is a world direction; its length (at most 1) is the share of full speed.
    /// </summary>
    public void Move(Vector3 move)
    {
        move.y = 0;
        if (move.magnitude > 1f)
        {
            move.Normalize();
        }
        if (move != Vector3.zero)
        {
            transform.LookAt(transform.position + move);
            transform.position += move * (moveSpeed * m_MoveSpeedMultiplier * m_DrugSpeed * Time.deltaTime);
        }
        if (anim != null)
        {
            anim.SetFloat("Forward", move.magnitude);
        }
    }
}
