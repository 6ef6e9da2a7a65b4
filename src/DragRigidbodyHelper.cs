/*
 * Makes this object's rigidbody kinematic and moves it onto a transform each physics step after
 * Attach; Release turns physics back on and disables the script.
 */
using UnityEngine;

public class DragRigidbodyHelper : MonoBehaviour
{
    private Transform _attach;
    private Rigidbody _rb;

    public void Attach(Transform t, Rigidbody connectedBody)
    {
        _attach = t;
        InitComponents(connectedBody);
        if (!enabled)
        {
            // script is disabled to not accidentally reset the
            // flag kinematic on every object it's added to
            enabled = true;
        }
    }

    public void Release()
    {
        // When nothing is attached this does nothing, so the rigidbody keeps its kinematic state.
        if (_attach)
        {
            _rb.isKinematic = false;
            _attach = null;
            enabled = false;
        }
    }

    private void InitComponents(Rigidbody connectedBody)
    {
        _rb = GetComponent<Rigidbody>();
        if (_rb == null)
        {
            // With no rigidbody present, one is added together with a CharacterJoint tied to
            // connectedBody; an existing rigidbody gets no joint.
            _rb = gameObject.AddComponent<Rigidbody>();
            CharacterJoint joint = gameObject.AddComponent<CharacterJoint>();
            joint.connectedBody = connectedBody;
        }
        _rb.isKinematic = true;
    }

    void FixedUpdate()
    {
        if (_rb && _attach)
        {
            _rb.MovePosition(_attach.position);
        }
    }
}
