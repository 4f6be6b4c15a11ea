public partial class SM_destroyThisTimed
{
    /// <summary>
    /// Public, so Unity serializes it and a scene can set the value.
    /// </summary>
    public float destroyTime;
}
