[global::System.Serializable]
public partial class SM_destroyThisTimed : UnityEngine.MonoBehaviour
{
    public SM_destroyThisTimed()
    {
        destroyTime = 5;
    }
    
    public virtual void Start()
    {
        // Scheduled once at Start, so later changes to destroyTime do not reschedule the removal.
        UnityEngine.Object.Destroy(this.gameObject, destroyTime);
    }
    
    public virtual void Update()
    {
    }
}
