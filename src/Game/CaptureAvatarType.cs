using System.Xml.Serialization;
using Newtonsoft.Json;
using StarkSDKSpace;

namespace Game
{
    /// <summary>
    /// 照片头像类型枚举
	/// 注：数值定义为2的n次方，用于方便多选（用 与 或 非 运算）
    /// </summary>
    public enum CaptureAvatarType
    {
        /// <summary>
        /// Bit flags: BigAvatar | SmallAvatar is 0x5, and membership is tested with bitwise AND.
        /// </summary>
        None = 0x00000000,
        BigAvatar = 0x00000001,
        MiddleAvatar = 0x00000002,
        SmallAvatar = 0x00000004
    }
}
