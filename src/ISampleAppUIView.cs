/// <summary>
/// This interface defines the application UI view that is other classes (such as ISampleAppUIEventHandler) can communicate with.  
/// </summary>
public interface ISampleAppUIView
{
    void LoadView();
    void UnLoadView();
    /// <summary>
    /// The flag's meaning is left to each implementing view.
    /// </summary>
    void UpdateUI(bool tf);
}
