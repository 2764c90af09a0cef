/*
 * Minimal record of an owned character, holding its ID and current level.
 */
namespace Assets.Scripts.Character
{
    public class Character
    {
        public int id;                   //角色唯一ID
        public int currentLevel;         //当前等级
    }    
}
