/*
 * Plain data row with an ID, calculation type and ID, description, factor and value.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Config
{
    class CalculateConfig
    {
	    public int id;
	    public int calType;
	    public int calId;
	    public String description;
	    public Single factor;
	    public int value;
    }
}
