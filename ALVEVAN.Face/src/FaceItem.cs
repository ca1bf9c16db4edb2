/*
 * Holds one face-value entry: its code, whether its picture is an embedded resource, and where
 * that picture is.
 */
namespace ALVEVAN.Face
{
    /// <summary>
    /// 面值
    /// </summary>
    public class FaceItem
    {
        /// <summary>
        /// 面值代码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 指示面值图片是否嵌入式资源
        /// </summary>
        public bool IsResource { get; set; }

        /// <summary>
        /// 图片路径
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 构造方法
        /// </summary>
        public FaceItem()
        {
            // Empty strings instead of null let an unfilled item be read without null checks.
            this.Code = string.Empty;
            this.IsResource = true;
            this.Path = string.Empty;
        }
    }
}
