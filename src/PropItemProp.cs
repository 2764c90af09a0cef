/*
 * Serializable item ID with NGUI widgets for its focus, name, description and cost.
 */
using System;
[Serializable]
public class PropItemProp
{
    public int			itemID;
    public UISprite		curFocus;
    public UILabel		name;
    public UILabel		desc;
    public UILabel		cost;
    public UISprite		costType;
}
