namespace Vuforia
{
    /// <summary>
    /// Changes made to this file could be overwritten when the Vuforia version
    /// is updated. Consider adding another script to the newly created prefab
    /// for additional handlers.
    /// </summary>
    public class WordBehaviour : WordAbstractBehaviour
    {
    }
}
