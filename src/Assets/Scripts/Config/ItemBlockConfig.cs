/*
 * Plain data class of public fields with no behavior of its own.
 */
namespace Assets.Scripts.Config
{
    public class ItemBlockConfig
    {
        public int id;
        public string name;
        public string description;
        public int itemBlockType;
        public int fitTrackBlockType;
    }
}
