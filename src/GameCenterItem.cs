/*
 * Describes one game-center item and reads its owned count and level from PropRecord on every
 * access, choosing the lookup by the tag string and passing mapId as the key.
 */
using Assets.Scripts.Record;

public class GameCenterItem
{
    public int itemId;
    public int mapId;
    public string name;
    public string spriteName;
    public string desc;
    public string tag;

    /// <summary>
    /// Pets and roles count as owned (1) once their level is above zero, "hp" reports the "Energy"
    /// prop count whatever mapId is, and any other tag gives 0.
    /// </summary>
    public int Count
    {
        get
        {
            if ("prop" == tag)
            {
                return PropRecord.GetItemCount(mapId);
            }
            else if ("pet" == tag)
            {
                return PropRecord.getPetLevel(mapId) > 0 ? 1 : 0;
            }
            else if ("role" == tag)
            {
                return PropRecord.getRoleLevel(mapId) > 0 ? 1 : 0;
            }
            else if ("hp" == tag)
            {
                return PropRecord.getPropCount("Energy");
            }
            return 0;
        }
    }

    /// <summary>
    /// Only pet and role tags carry a level; all other tags give 0.
    /// </summary>
    public int Level
    {
        get
        {
            if ("pet" == tag)
            {
                return PropRecord.getPetLevel(mapId);
            }
            else if ("role" == tag)
            {
                return PropRecord.getRoleLevel(mapId);
            }
            return 0;
        }
    }
}
