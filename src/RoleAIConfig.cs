/*
 * Holds an avatar's inspector-set references; CreateRoleAI adds ComputerAI for Computer or AIInfo
 * mode, otherwise TruePersonAI, copies the references into it and keeps it in mAI. Each call adds
 * another component.
 */
using UnityEngine;

class RoleAIConfig : MonoBehaviour
{
    public Transform checkJump;
    public Transform checkGround;
    public Transform mesh;
    public GameObject flyEffect;
    [HideInInspector]
    public RoleAI mAI;

    public RoleAI CreateRoleAI()
    {
        if (TSingleton<PVPManager>.Instance.AIMode == PVPAIMode.Computer || TSingleton<PVPManager>.Instance.AIMode == PVPAIMode.AIInfo)
        {
            mAI = this.gameObject.AddComponent<ComputerAI>();
        }
        else
        {
            mAI = this.gameObject.AddComponent<TruePersonAI>();
        }
        mAI.checkJump = checkJump;
        mAI.checkGround = checkGround;
        mAI.mesh = mesh;
        mAI.flyEffect = flyEffect;
        return mAI;
    }
}
