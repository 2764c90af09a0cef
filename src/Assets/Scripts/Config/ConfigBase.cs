/*
 * Base data row holding an ID, name and description.
 */
using System;

namespace Assets.Scripts.Config
{
    public class ConfigBase
    {
        public int id;
        public String name;
        public String describe;       
    }
}
