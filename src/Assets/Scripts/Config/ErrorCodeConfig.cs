/*
 * Plain data holder pairing an error name and number with a ZH and an EN description string.
 */
namespace Assets.Scripts.Config
{
    /// <summary>
    /// 错误号表格
    /// </summary>
    public class ErrorCodeConfig
    {
        public string Name;
        public int Value;
        public string Description_ZH;
        public string Description_EN;
    }
}
