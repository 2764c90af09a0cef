/*
 * PvP sync message for one player: uin, result, position, miles, speed and the list of actions.
 */
using System.Collections.Generic;

internal class PVPTransDataNotify
{
    public ulong uin;
    public int result;
    public int pos;
    public int miles;
    public float speed;
    public List<ActionItem> actionlist = new List<ActionItem>();
}
