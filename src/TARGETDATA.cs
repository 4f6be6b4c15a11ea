/// <summary>
/// How a target gets its content, how it is laid out, and the kinds of content a cloud target loads.
/// </summary>
namespace TARGETDATA
{
    /// <summary>
    /// IMAGE targets carry their content in the scene; CLOUD targets get it from the server.
    /// </summary>
    public enum TargetMode
    {
        IMAGE,
        CLOUD
    }

    public enum TargetPose
    {
    }

    /// <summary>
    /// The order of eTargetPositionManager's overlay lists.
    /// </summary>
    public enum Targer2DMode
    {
        VERTICAL,
        HORIZONTAL,
        FRONT
    }

    public enum TargetLoadType
    {
        TOUCH,
        TEXTURE,
        VIDEO,
        AUDIO,
        BUTTON,
        MODEL
    }
}
