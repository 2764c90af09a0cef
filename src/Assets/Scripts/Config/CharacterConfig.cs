/*
 * Per-character data row: initial and maximum level, two skill IDs, buy cost and its type,
 * description, head sprite names and sound names, looked up by id through ConfigManager.
 */
using System;

namespace Assets.Scripts.Config
{
    public class CharacterConfig
    {
	    public int id;
	    public String avatarid;
	    public String name;
	    public int inital_lvl;
        public int max_lvl;
	    public int skill1;
	    public int skill2;
	    public int cost_type;         
        public int buy_cost;            
        public String discribe;

        public String head_normal;
        public String head_select;

        public String sound_select;
        public String sound_start;
        public String sound_buff;
        public String sound_fly;
        public String sound_death;
    }


}
