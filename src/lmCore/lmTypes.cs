// lmEffector: 模块文件引用此命名空间（Compressor 在 lmCore 中）
namespace lmEffector
{
}

namespace lmCore
{
    /// <summary>
    /// 工作模式：手动 / 自动
    /// </summary>
    public enum lmWorkMode
    {
        Manual = 0,
        Auto = 1,
    }

    /// <summary>
    /// 工作选择：唱歌 / 迪士高
    /// </summary>
    public enum lmWorkSelect
    {
        Sing = 0,
        Disco = 1,
    }

    /// <summary>
    /// 滤波器类型
    /// </summary>
    public enum lmFMode
    {
        USER12dB = 0,
        USER24dB = 1,
        Bessel24dB = 2,
        Butterworth24dB = 3,
        LinkRiley24dB = 4,
    }

    /// <summary>
    /// DEQ 控制模式
    /// </summary>
    public enum lmDEQControlMode
    {
        Manual = 0,
        Auto = 1,
    }

    /// <summary>
    /// DEQ 动态模式
    /// </summary>
    public enum lmDynamicMode
    {
        Compress = 0,
        Expand = 1,
    }

    /// <summary>
    /// 输出通道的处理模式
    /// </summary>
    public enum lmMode
    {
        Stereo = 0,
        Mono = 1,
    }

    /// <summary>
    /// 权限用户：访客 / 管理员
    /// </summary>
    public enum lmUser
    {
        User = 0,
        Administrator = 1,
    }

    public enum lmMusicInputPort
    {
        Port1 = 0,
        Port2 = 1,
    }

    public enum lmMusicInputGain
    {
        Input0dB = 0,
        Input3dB = 1,
        Input6dB = 2,
    }
}
