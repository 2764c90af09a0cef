/*
 * Moves the player along an iTweenPath when the player enters this object's trigger, optionally
 * only while flying or sprinting. The path points are shifted into world positions around this
 * object, and the player is snapped to the first point. The path then goes to GamePlayer, either
 * as one special move with camera setup or as a split move. Start fills in missing parent
 * references, and the converted path is kept so gizmos can draw it.
 */
using UnityEngine;

/// <summary>
/// path 里面空gameobject 必须和path父物体的中心是同一个轴心。
/// </summary>
class SpecialItem : MonoBehaviour
{
    public Transform RootTran;
    public Transform ParentTran;
    public enum SpecialType
    {
        Default,
        Hamburger,
    }
    public iTween.EaseType easeType = iTween.EaseType.linear;
    public GamePlayer.AnimType animationType = GamePlayer.AnimType.SpecialMoveDown;
    public bool isLookAtTarget = true;
    public bool isFinish = false;
    public bool isSplitMove = false;
    public float moveSpeed = 15f;
    public SpecialType specialItemType;
    public bool isFlyOrSprint;
    public Vector3 moveCameraDirection = Vector3.zero;
    public float moveCameraSpeed = 20f;

    private Vector3[] pathLocalPosition;

    void Start()
    {
        // When unset, RootTran defaults to the grandparent and ParentTran to the parent; a missing
        // one is only logged.
        if (RootTran == null)
        {
            RootTran = transform.parent.parent;
            if (RootTran == null)
            {
                Log.Error("Special Item Root is null !");
            }
        }
        if (ParentTran == null)
        {
            ParentTran = transform.parent;
            if (ParentTran == null)
            {
                Log.Error("Special Item Base Parent is null !");
            }
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // Only colliders on the player's layer react.
        if ((LayerMask)collider.gameObject.layer != GamePlayer.Instance.gameObject.layer)
            return;

        // With isFlyOrSprint set, the move starts only while the player flies or sprints.
        if (isFlyOrSprint)
        {
            if (!GamePlayer.Instance.IsFly &&
                !GamePlayer.Instance.IsSprint)
                return;
        }
        if (specialItemType == SpecialType.Hamburger)
        {
            Animation ani = gameObject.GetComponent<Animation>();
            // Hamburger items replay their tread animation at 1.2 speed and stop other clips.
            ani["tread"].speed = 1.2f;
            ani.Play("tread", PlayMode.StopAll);
        }
        iTweenPath path = gameObject.GetComponent<iTweenPath>();
        pathLocalPosition = iTweenPath.GetPath(path.pathName);
        // Each point becomes this object's world position plus the path point minus its local
        // position, minus the parent's local position too when the parent is named Root and not at
        // the origin. Example: position (10,0,50), local position (0,0,5) and point (0,2,3) under
        // another parent give (10,2,48).
        for (int i = 0; i < pathLocalPosition.Length; i++)
        {
            Vector3 newVector3 = transform.position;
            newVector3 += pathLocalPosition[i];
            Vector3 parentLocalPosition = transform.parent.localPosition;
            if (transform.parent.name == "Root" && parentLocalPosition != Vector3.zero)
            {

                newVector3 -= parentLocalPosition;
            }
            newVector3 -= transform.localPosition;
            pathLocalPosition[i] = newVector3;
        }
        // The player is placed on the first converted point before the move starts.
        GamePlayer.Instance.transform.position = pathLocalPosition[0];
        // Split moves pass fewer options and skip the camera setup.
        if (!isSplitMove)
        {
            GamePlayer.Instance.ActionSpecialPaths(pathLocalPosition, easeType, moveSpeed, isFinish, animationType, path.pathName, isLookAtTarget, isFlyOrSprint);
            GameCameraController.Instance.InitCameraOnSpecialTrack(moveCameraDirection);
        }
        else
        {
            GamePlayer.Instance.ActionSpecialPathsSplit(pathLocalPosition, easeType, moveSpeed, isFinish);
        }
    }

    void OnDrawGizmos()
    {
        if (pathLocalPosition != null)
        {
            // Draws only after the first trigger has filled the converted path.
            iTween.DrawPath(pathLocalPosition);
        }
    }

}
