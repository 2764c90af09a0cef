/*
 * Provides overridable Update, forward, jump and sideways movement hooks, each left empty here for
 * subclasses.
 */
using UnityEngine;

public class PlayerControllerBase : MonoBehaviour
{
    private void Start()
    {

    }

    protected virtual void Update()
    {

    }

    protected virtual void MoveForward()
    {

    }

    protected virtual void Jump()
    {

    }

    protected virtual void MoveLeftOrRight()
    {

    }

}
