using UnityEngine;

/// <summary>
/// Destroys its object lifeTime seconds after it starts or after the last RestTime.
/// </summary>
public class ObjectDestroy : MonoBehaviour {
    public float lifeTime = 3f;
    private float time;

    void Update() {
        time += Time.deltaTime;
        if (time >= lifeTime)
        {
            Destroy(gameObject);
        }
    }

    public void RestTime() {
        time = 0;
    }
}
