/*
 * The kind of extension a MessagePackEx carries: its styled text, its pictures or a file.
 */
namespace ALVEVAN.MP.Package
{
    /// <summary>
    /// 消息的扩展类型
    /// </summary>
    public enum EMsgExType
    {
        Text = 0,
        Image = 1,
        File = 2
    }
}
