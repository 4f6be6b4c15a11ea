[global::System.Serializable]
public partial class FireParticles4 : UnityEngine.MonoBehaviour
{
    public virtual void Update()
    {
        UnityEngine.RaycastHit raycastHit;
        UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
        // Only a left-button press this frame whose ray hits a collider within 200 units spawns
        // anything; holding the button does nothing.
        if (UnityEngine.Input.GetMouseButtonDown(0) && UnityEngine.Physics.Raycast(ray, out raycastHit, 200f))
        {
            UnityEngine.GameObject effect = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(ParticleA, raycastHit.point, UnityEngine.Quaternion.identity);
            // Each copy is destroyed 12 seconds after spawning, so copies do not pile up.
            UnityEngine.Object.Destroy(effect, 12f);
        }
    }
}
