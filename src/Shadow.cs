/*
 * Keeps a shadow under the player each frame by casting a vertical line on the TrackBlockBorder
 * layer and placing this object just above the hit track, hiding the mesh when nothing is hit
 * until a later frame hits again.
 */
using UnityEngine;

public class Shadow : MonoBehaviour 
{	
    public GameObject mesh = null;
    private void Update()
    {
        GamePlayer player = GamePlayer.Instance;
        if (player != null)
        {
            if(mesh.activeSelf != true)
            {
                mesh.SetActive(true);
            }
            Transform playerTransform = player.CacheTransform;
            Vector3 start = playerTransform.position;
            Vector3 rayStart = start;
            rayStart.y = rayStart.y + 10f;
            Vector3 end = start;
            end.y = end.y - 10f;
            RaycastHit hit;
            // The line spans 10 units above to 10 below the player.
            if ( Physics.Linecast( rayStart, end, out hit, (1 << (int) LayerMask.NameToLayer( "TrackBlockBorder" ) ) ) ) 
            {
                Transform generalPath = hit.transform.parent.FindChild("1/general_path");
                // Example: hit object at y 2 with general_path local y 0.5 puts the shadow at y
                // 2.55, at the player's x and z.
                float hitY = hit.transform.position.y + generalPath.localPosition.y;
                Vector3 hitPos = start;
                hitPos.y = hitY + 0.05f;
                transform.position = hitPos;
            }
            else
            {
                mesh.SetActive(false);
            }
        }
    }
}
