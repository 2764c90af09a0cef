/*
 * Sky settings: named layer strings, an effect and a scene number, and two '|'-separated
 * foreground lists.
 */
using System.Collections.Generic;

public class SkyConfig
{
    public int id;
    public string name;
    public string description;
    public string supernearest;
    public string nearest;
    public string near;
    public string middle;
    public string far;
    public int effect;
    public string foreground;
    public string foregroundRandom;
    public int useScene;

    //获取前景列表
    public List<int> GetForegroundList()
    {
        // Neither list is cached or null-checked here; each call hands the raw string to
        // CoreUtility.ParseStringToIntList.
        return CoreUtility.ParseStringToIntList(foreground, new char[] { '|' });
    }

    //获取随机前景列表
    public List<int> GetForegroundRandomList()
    {
        return CoreUtility.ParseStringToIntList(foregroundRandom, new char[] { '|' });
    }
}
