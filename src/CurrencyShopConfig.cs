/*
 * Two data rows for shop entries with cost, coin amount, cost type and icon; the first also
 * carries more and type.
 */
using System;

public class CurrencyShopConfig
{
    public int		        id;
    public int		        cost;
    public int		        coin;
    public int		        cost_type;
    public String           icon;
    public int              more;
    public int              type;
}

public class CurrencyShopCoinConfig
{
    public int id;
    public int cost;
    public int coin;
    public int cost_type;
    public String icon;
}
