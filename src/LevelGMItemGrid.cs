/*
 * Turns the row's two text inputs into a Collection. It returns null and logs if either input is
 * empty; int.Parse throws on non-numeric text.
 */
using UnityEngine;

class LevelGMItemGrid : BaseGrid{
    public UIInput itemID;
    public UIInput itemNUM;
    public Collection getCollection()
    {
        if (itemID.value != string.Empty && itemNUM.value != string.Empty)
        {
            Collection ret = new Collection();
            ret.id = int.Parse(itemID.value);
            ret.num = int.Parse(itemNUM.value);
            return ret;
        }
        else
        {
            Debug.Log("Collection is null");
        }
        return null;
    }

}
