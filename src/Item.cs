/*
 * Plain item record with an id, a count, a config id and a script string.
 */
using UnityEngine;

public class Item
{
    public int id;
    public int num;
    public uint config_id;
    public string script;
}
